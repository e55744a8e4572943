/*
 * Enables every Animator in the toinitialize array when Init is called, so animations that were
 * kept off start playing.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class initializemenu : MonoBehaviour
{
   public  Animator[] toinitialize;

    public void Init()
    {
        foreach (Animator a in toinitialize)
        {
            a.enabled = true;
        }
    }
	// Update is called once per frame
	void Update ()
    {
		
	}
}
