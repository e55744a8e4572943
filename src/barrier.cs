/*
 * Hides itself while editing and blocks its tile during play; when the player uses it, it stops
 * the player only if its colour has been activated.
 */
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class barrier : MonoBehaviour
{
    public bool ColorActivated;
    public bool isLow;

    void Start()
    {
        // In buildmode the parent sprite and this collider are turned off; in other scenes the
        // parent Tile's graphic is hidden and the tile becomes a blocker.
        if (SceneManager.GetActiveScene().name == "buildmode")
        {
            if (transform.parent.GetComponent<SpriteRenderer>())
            {
                transform.parent.GetComponent<SpriteRenderer>().enabled = false;
            }
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            if (transform.parent.GetComponent<Tile>())
            {
                transform.parent.GetComponent<Tile>().disableTileGraphic();
                transform.parent.GetComponent<Tile>().blocker = true;
            }
        }
    }
    public void ApplyColor(Color c) { }
    public void function()
    {
        if (ColorActivated)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
        }

    }

}
