/*
 * Pairs teleporter pads and moves the player between them. In the game and test scenes, Start
 * tints the pad with its parent tile's colour and picks another teleporter with the same tag as
 * the target. function moves the player half a unit above the target, updates its tile index, and
 * plays sound and animation, but only when colour activation has happened and a target exists. It
 * always sends SetStopedState to the player afterwards.
 */
using cubo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class teleporter : MonoBehaviour
{
    public bool ColorActivated = false;

    public SpriteRenderer[] colorObjects;
    public ParticleSystem particleEffect;
    public Light lightEffect;

    public GameObject ActiveState;
    public GameObject InactiveState;
    public Transform Target;

    // Use this for initialization
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "game" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "testmode")
        {
            Color c = transform.parent.GetComponent<Tile>().TileColor;

            ApplyColor(c);

            // When more than two teleporters share a tag, the last one found becomes the target.
            foreach (teleporter t in FindObjectsOfType<teleporter>())
            {
                if (t.gameObject.tag == gameObject.tag && t.gameObject != gameObject)
                {
                    Target = t.transform;
                }
            }
        }
    }

    public void ApplyColor(Color c)
    {
        foreach (SpriteRenderer r in colorObjects)
        {
            r.color = c;
        }

        // The particle system and light are optional; a null reference skips that effect.
        if (particleEffect != null)
        {
            ParticleSystem.MainModule main = particleEffect.main;
            main.startColor = c;
        }

        if (lightEffect != null)
        {
            lightEffect.color = c;
        }
    }

    public void function()
    {
        if (ColorActivated && Target != null)
        {
            // The 0.5 offset on y places the player above the target pad rather than inside it.
            GameObject.FindGameObjectWithTag("Player").transform.position = Target.transform.position + new Vector3(0, 0.5f, 0);
            audioManager.instance.PlaySingle(audioManager.instance.clips[0]);
            // The target's parent must carry a Tile, whose index becomes the player's current
            // tile.
            GameObject.FindWithTag("Player").GetComponent<Player>().usingTile = Target.parent.GetComponent<Tile>().index;
            GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("teleport");
        }

        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }

    public void activebycolor()
    {
        ColorActivated = true;

        Active();
    }

    public void Active()
    {
        StartCoroutine(Activeit());
    }

    /// <summary>
    /// The active visual appears at once and the inactive one is hidden a second later, so both
    /// show during that second.
    /// </summary>
    IEnumerator Activeit()
    {
        ActiveState.SetActive(true);
        yield return new WaitForSeconds(1f);
        InactiveState.SetActive(false);
    }
}
