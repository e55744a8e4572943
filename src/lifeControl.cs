/*
 * Shows the game manager's life count in this object's Text component. loseLife decrements the
 * count, fires the pop animation trigger, plays clip 11 and refreshes the text.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class lifeControl : MonoBehaviour
{
    public void loseLife()
    {
        GameManager.instance.lifes--;
        GetComponent<Animator>().SetTrigger("pop");
        audioManager.instance.PlaySingle(audioManager.instance.clips[11]);
        GetComponent<Text>().text = GameManager.instance.lifes.ToString();
    }

    void Start()
    {
        GetComponent<Text>().text = GameManager.instance.lifes.ToString();
    }


    void Update()
    {
	
    }
}
