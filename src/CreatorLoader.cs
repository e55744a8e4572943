/*
 * On Awake, creates the level-creator and audio-manager objects from prefabs, each only when no
 * instance exists yet, and renames the clones.
 */
using cubo;
using UnityEngine;
using UnityEngine.UI;

public class CreatorLoader : MonoBehaviour
{

    public GameObject levelCreator;
    public GameObject audioManager;

    void Awake()
    {
        if (LevelCreator.instance == null)
        {
            Instantiate(levelCreator).name = "LevelCreator";
        }

        if (cubo.audioManager.instance == null)
        {
            Instantiate(audioManager).name = "AudioManager";
        }
    }

    
}
