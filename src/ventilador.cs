using cubo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// A fan on a tile that pushes the player one step. Start marks the parent tile's requested colour
/// as multicolour and, in the game and test scenes, tints the helix renderers with the tile colour.
/// When function runs on an active fan, it clears the player's tile and colour fields and moves the
/// player one unit against the right direction of the child named active, over 0.1 seconds. It then
/// runs the tile function if the player has a current tile. An inactive fan only stops the player.
/// Active turns the fan off and stops its rotation.
/// </summary>
public class ventilador : MonoBehaviour
{
    public bool ColorActivated = true;
    public float pushSpeed = -0.3f;
    public int range = 1;
    /// <summary>
    /// Starts true, and only DeActiveit sets it to false; once false, function only stops the
    /// player.
    /// </summary>
    bool _active = true;
    public Material mat;
    Material matinstance;
    public RotateObject rot;
    public Renderer[] helix;

    // Use this for initialization
    void Start()
    {
        if (transform.parent.GetComponent<Tile>())
        {
            transform.parent.GetComponent<Tile>().RequestColor = "multicolor";
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "game" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "testmode")
        {
            Shader SpecificShader = Shader.Find("Custom/VColorOpaque");

            matinstance = new Material(SpecificShader);

            Color c = transform.parent.GetComponent<Tile>().TileColor;

            ApplyColor(c);
        }
    }


    public void function()
    {
        if (_active)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().usingTile = null;
            GameObject.FindWithTag("Player").GetComponent<Player>().RequestColor = "";
            GameObject.FindWithTag("Player").GetComponent<Player>().topColor = "";

            // The end point is the player's position minus the unit right vector of the child
            // named active, one world unit away.
            StartCoroutine(PullPush(GameObject.FindWithTag("Player").transform, GameObject.FindWithTag("Player").transform.position, GameObject.FindWithTag("Player").transform.position - transform.Find("active").right, 0.10f));
        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
        }

    }

    public void ApplyColor(Color c)
    {
        foreach (Renderer r in helix)
        {
            r.material.SetColor("_Color", c);
        }
    }


    IEnumerator PullPush(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[4]);
        var i = 0.0f;
        var rate = 1.0f / time;
    
        while (i < 1.0f)
        {
            // With time 0.1 the rate is 10 per second, about six frames at 60 fps; Lerp clamps i,
            // so the player ends exactly on endPos.
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0f);
        }

        // After the push, the function of the tile the player now stands on runs, so tile effects
        // can chain.
        if (GameObject.FindWithTag("Player").GetComponent<Player>().ActualTile != null)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().DoTileFunction();
        }

    }

    public void activebycolor(bool value)
    {
        // Each call flips ColorActivated.
        ColorActivated = !ColorActivated;
    }

    public void Active()
    {
        StartCoroutine(DeActiveit());
    }

    IEnumerator DeActiveit()
    {
        
        _active = false;
        // Rotation stops together with the fan's push.
        rot.isOn = false;
        yield return new WaitForSeconds(0.2f);
       
    }
}
