/*
 * Acts as a colour-gated blocker: outside buildmode its tile is coloured and marked as a blocker,
 * and activebycolor later sets the animator's block flag off and clears the blocker after two more
 * seconds. In buildmode the parent sprite, the animator and the collider are switched off.
 */
using System.Collections;
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class elevator : MonoBehaviour
{
    public bool ColorActivated;


    public SpriteRenderer[] colorObjects;
    public ParticleSystem particleEffect;
    public Light lightEffect;
    public GameObject ActiveState;
    public GameObject InactiveState;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "buildmode")
        {
            transform.parent.GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<Animator>().enabled = false;

            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // Outside buildmode the parent Tile's own graphic is hidden and its colour is applied
            // to this object's parts.
            transform.parent.GetComponent<Tile>().disableTileGraphic();
            Color c = transform.parent.GetComponent<Tile>().TileColor;
            ApplyColor(c);
            if (transform.parent.GetComponent<Tile>())
            {
                transform.parent.GetComponent<Tile>().blocker = true;
            }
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



        // While not activated, using it sends no stop message to the player.
        if (ColorActivated)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
        }




    }

    public void activebycolor()
    {
        if (!ColorActivated) { StartCoroutine(Activeit()); }


    }



    IEnumerator Activeit()
    {
        // ColorActivated is set before the first wait, so repeated activebycolor calls start no
        // second coroutine.
        ColorActivated = true;
        yield return new WaitForSeconds(0.01f);
        // block becomes false since ColorActivated is already true; the tile keeps blocking for
        // two more seconds.
        GetComponent<Animator>().SetBool("block", !ColorActivated);
        yield return new WaitForSeconds(2);
        if (transform.parent.GetComponent<Tile>())
        {
            transform.parent.GetComponent<Tile>().blocker = false;
        }

    }
    public void changeState()
    { }
    void OnTriggerEnter(Collider Other)
    {

    }
}
