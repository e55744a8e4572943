/*
 * Stops the player each time it is used; colour activation only sets a flag that nothing here
 * reads.
 */
using cubo;
using UnityEngine;

public class basic : MonoBehaviour
{
    public bool ColorActivated;
    // Use this for initialization
    void Start()
    {

    }
    public void function()
    {
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }
    public void activebycolor() { ColorActivated = true; }
    public void ApplyColor(Color c) { }
}
