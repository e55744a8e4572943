/*
 * Sits on a child of the player and reports which face touched a tile. Entering a trigger that has
 * a Tile component stores three things on the parent Player: the tile's index, this object's name
 * as the top colour, and the current tile's requested colour.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class checkcubeSides : MonoBehaviour
{

    private Player player;

    public void OnTriggerEnter(Collider other)
    {
        Tile tile = other.GetComponent<Tile>();

        if (tile)
        {
            player.usingTile = tile.index;
            player.topColor = gameObject.name;
            player.RequestColor = player.ActualTile.RequestColor;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The parent Player is cached here, so triggers that fire before Start have no player to
        // write to.
        player = transform.parent.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
