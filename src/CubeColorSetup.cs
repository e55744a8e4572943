/*
 * When enabled, copies the first four colours from the first showCubeColors found into the north,
 * south, west and east images, in that order. An empty colour array leaves the images as they
 * were.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CubeColorSetup : MonoBehaviour
{

    public Image north;
    public Image south;
    public Image west;
    public Image east;

    void OnEnable()
    {
        Color[] ColorsHolder = FindObjectOfType<showCubeColors>().GetColors();
        if (ColorsHolder.Length != 0)
        {
            north.color = ColorsHolder[0];
            south.color = ColorsHolder[1];
            west.color = ColorsHolder[2];
            east.color = ColorsHolder[3];
        }
    }
}
