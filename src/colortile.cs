/*
 * Lets the player pick up a colour: when activated and its tile's RequestColor is not multicolor,
 * the first use switches the tile on, sends activebycolor to every other object tagged with that
 * RequestColor, shows the player's child matching this object's tag and tells the GameManager to
 * activate that colour. Every use ends by stopping the player.
 */
using System.Collections;
using System.Collections.Generic;
using cubo;
using UnityEngine;

public class colortile : MonoBehaviour
{
    public bool ColorActivated;

    public SpriteRenderer[] colorObjects;
    public ParticleSystem particleEffect;
    public Light lightEffect;

    public GameObject ActiveState;
    public GameObject InactiveState;
    public Transform Target;
    bool colorpicked;
    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "game" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "testmode")
        {
            Color c = transform.parent.GetComponent<Tile>().TileColor;
            ApplyColor(c);
        }


    }
    public void ApplyColor(Color c)
    {
        foreach (SpriteRenderer renderer in colorObjects)
        {
            renderer.color = c;
        }
        if (particleEffect != null)
        {
            var main = particleEffect.main;
            main.startColor = c;
        }
        if (lightEffect != null)
        {
            lightEffect.color = c;
        }
    }
    public void function()
    {



        if (ColorActivated && transform.parent.GetComponent<Tile>().RequestColor != "multicolor")
        {

            // colorpicked limits the pick-up to one time; it is set before the other objects are
            // messaged.
            if (!colorpicked)
            {
                Active();

                // Objects are found by the tile's RequestColor used as a tag, while the player
                // child and GameManager use this object's own tag.
                GameObject[] other = GameObject.FindGameObjectsWithTag(transform.parent.GetComponent<Tile>().RequestColor);
                colorpicked = true;
                if (other != null)
                {
                    foreach (GameObject col in other)
                    {
                        if (col != gameObject)
                        {
                            // The message carries true; receivers such as push, rotate and
                            // startplayer take it as the new ColorActivated value.
                            col.SendMessage("activebycolor", true);
                        }
                    }
                }

                GameObject.FindWithTag("Player").GetComponent<Player>().transform.Find(gameObject.tag).GetChild(0).gameObject.SetActive(true);

                GameManager.instance.ActiveCubeColor(gameObject.tag);

            }

        }




        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }
    public void activebycolor()
    { ColorActivated = true; }
    public void Active()
    {
        StartCoroutine(Activeit());
    }

    IEnumerator Activeit()
    {
        ActiveState.SetActive(true);

        // The clip depends on how many colours the GameManager already counts as active: below
        // five one clip, otherwise another.
        if (GameManager.instance.ActivedColors.Count<5)
        {
            audioManager.instance.PlaySingle(audioManager.instance.clips[3]);
        }
        else
        {
            audioManager.instance.PlaySingle(audioManager.instance.clips[1]);

        }
        yield return new WaitForSeconds(0);
        InactiveState.SetActive(false);

    }
}
