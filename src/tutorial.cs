/*
 * Shows tutorial text and switches between an active and an inactive visual. SetUpTutorial puts
 * the string at the given index into the text field. function activates the visual with a sound
 * and stops the player; Exitfunction deactivates it.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class tutorial : MonoBehaviour
{
    public string[] tutorials;
    public Text _textholder;
    bool actived = true;
    
    public GameObject ActiveState;
    public GameObject InactiveState;

    public void ApplyColor(Color c)
    {
   
    }

    public void SetUpTutorial(int index)
    {
        _textholder.text = tutorials[index];
    }

    public void function()
    {
        Active();
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
     }

    public void Exitfunction()
    {
        DeActive();
    }

    public void Active()
    {
        // Plays clip 16 on each activation, including repeated ones.
        audioManager.instance.PlaySingle(audioManager.instance.clips[16]);

        ActiveState.SetActive(true);
        InactiveState.SetActive(false);

        actived = true;
    }

    public void DeActive()
    {
        ActiveState.SetActive(false);
        InactiveState.SetActive(true);

        actived = false;
    }
}
