/*
 * Colours a bridge from its tile and, in game or testmode, marks the tile destructive until the
 * bridge is activated. Active, called from a matching button, runs Activeit: it plays a sound,
 * clears destructive, shows the active state, turns off the light after 0.2 seconds and hides the
 * inactive state after a further 0.8 seconds.
 */
using System.Collections;
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class bridge : MonoBehaviour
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
        if (SceneManager.GetActiveScene().name == "game" || SceneManager.GetActiveScene().name == "testmode")
        {
            transform.parent.GetComponent<Tile>().destructive = true;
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
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }

    public void activebycolor()
    { ColorActivated = true; }
    public void Active()
    {
        // The actived flag is only set at the end of Activeit, one second after it starts.
        if (!actived) { StartCoroutine(Activeit()); }
        
    }

    IEnumerator Activeit()
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[12]);
        // The tile stops being destructive as soon as activation begins, not after the delays.
        transform.parent.GetComponent<Tile>().destructive = false;
        ActiveState.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        // A bridge without a light skips it, as ApplyColor does.
        if (lightEffect != null)
        {
            lightEffect.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.8f);

        InactiveState.SetActive(false);
         actived = true;
    }
}
