/*
 * Turns a tile into a hazard: in game and testmode the parent tile is marked destructive and its
 * graphic hidden, while in buildmode the parent sprite is hidden; using it only stops the player.
 */
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class espinhos : MonoBehaviour
{
    public bool ColorActivated;
    bool active;

    void Start()
    {
        if(SceneManager.GetActiveScene().name == "game" || SceneManager.GetActiveScene().name == "testmode")
        {
            transform.parent.GetComponent<Tile>().destructive = true;
        }
        
        if (SceneManager.GetActiveScene().name == "buildmode")
        {
            transform.parent.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        { 
           transform.parent.GetComponent<Tile>().disableTileGraphic(); 
        }

    }
    public void ApplyColor(Color c) { }
    public void function()
    {
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }
}
