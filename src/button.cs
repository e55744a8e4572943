/*
 * Colours a button from its tile and, once activated by colour, lets the player press it once to
 * switch it on and activate every bridge carrying the same tag. After any press, activated or not,
 * the player is sent SetStopedState.
 */
using System.Collections;
using cubo;
using UnityEngine;

public class button : MonoBehaviour
{
    public bool ColorActivated;

    bool actived;

    public SpriteRenderer[] colorObjects;
    public ParticleSystem particleEffect;
    public Light lightEffect;

    public GameObject ActiveState;
    public GameObject InactiveState;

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
        // actived is set by Activeit after a one-frame wait, so presses from then on skip
        // activation and only stop the player.
        if (ColorActivated && !actived)
        {
            Active();
            //search for bridges
            var allbridge = FindObjectsOfType<bridge>();
            foreach (bridge b in allbridge)
            {
                // Bridges are matched by GameObject tag, not by tile colour, so a button and its
                // bridges must share a tag.
                if (b.gameObject.CompareTag(this.gameObject.tag))
                {
                    b.Active();
                }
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
        audioManager.instance.PlaySingle(audioManager.instance.clips[6]);
        ActiveState.SetActive(true);
        // A zero-second wait defers hiding the inactive state by one frame.
        yield return new WaitForSeconds(0);
        InactiveState.SetActive(false);
        actived = true;
    }
}
