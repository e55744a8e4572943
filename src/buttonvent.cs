/*
 * Works like the bridge button but for ventilador objects: once activated by colour, a press
 * switches it on and calls Active on every ventilador sharing its tag, then stops the player. Its
 * colour comes from the parent tile in game and testmode.
 */
using System.Collections;
using cubo;
using UnityEngine;

public class buttonvent : MonoBehaviour
{
    public bool ColorActivated;

    bool _actived;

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
        // _actived only becomes true after Activeit's one-frame wait, so later presses skip
        // activation but still stop the player.
        if (ColorActivated && !_actived)
        {
            Active();
            var allVent = FindObjectsOfType<ventilador>();
            foreach (ventilador vent in allVent)
            {
                // Vents are matched by GameObject tag, so the button's tag decides which
                // ventilador objects start.
                if (vent.gameObject.CompareTag(this.gameObject.tag))
                {
                    vent.Active();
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
        Debug.Log("pressed");
        audioManager.instance.PlaySingle(audioManager.instance.clips[6]);
        ActiveState.SetActive(true);
        // The inactive state is hidden one frame after the active one is shown.
        yield return new WaitForSeconds(0);
        InactiveState.SetActive(false);
        _actived = true;
    }
}
