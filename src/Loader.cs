/*
 * Bootstraps the game on Awake. It first creates the effects, audio and game managers from
 * prefabs, each only if no instance exists. It then loops the second music track, unpauses and
 * resets the game manager, and loads the menu scene. The managers are created first because the
 * later calls go through their instances.
 */
using cubo;
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{

    public GameObject gameManager;

    public GameObject fxManager;
    public GameObject audioManager;

    void Awake()
    {
        if (FXManager.instance == null)
        {
            Instantiate(fxManager).name = "FXManager";
        }

        if (cubo.audioManager.instance == null)
        {
            Instantiate(audioManager).name = "AudioManager";
        }

        if (GameManager.instance == null)
        {
            Instantiate(gameManager).name = "GameManager";
        }

        cubo.audioManager.instance.PlayMusic(cubo.audioManager.instance.musics[1], 1f, true);
        GameManager.instance.UnPause();
        GameManager.instance.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    
}
