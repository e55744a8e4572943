/*
 * Records a colour while another collider stays inside this trigger, picking an entry of the
 * level's colour list by the other object's name. The names red through yellow map to indices 1 to
 * 6, and any other name maps to index 0. _GetColor returns the last value stored.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GetColor : MonoBehaviour
{
    public Color CurrentColor;
    /// <summary>
    /// Runs every physics step while objects overlap, so with several overlapping colliders
    /// CurrentColor holds whichever was processed last.
    /// </summary>
    void OnTriggerStay(Collider Other)
    {
        switch (Other.name)
        {
            case "red": CurrentColor = GameManager.instance.levelScript.Colors[1];
                break;
            case "blue": CurrentColor = GameManager.instance.levelScript.Colors[2];
                break;
            case "green": CurrentColor = GameManager.instance.levelScript.Colors[3];
                break;
            case "pink": CurrentColor = GameManager.instance.levelScript.Colors[4];
                break;
            case "orange": CurrentColor = GameManager.instance.levelScript.Colors[5];
                break;
            case "yellow": CurrentColor = GameManager.instance.levelScript.Colors[6];
                break;
            default: CurrentColor = GameManager.instance.levelScript.Colors[0];
                break;
        }
    }

    public Color _GetColor()
    {
        return CurrentColor;
    }
}
