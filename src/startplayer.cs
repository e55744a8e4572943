/*
 * Serves as the level's start and finish pad. ReleaseTheCube switches it off, starts the double's
 * playing animation and gives control to the player; SetCompleted switches it back on and marks
 * the level complete. Using it while both actived and completed ends the level: player data is
 * saved, play stops, the camera closes in, the player moves to target over 3.8 seconds and a
 * finish screen opens; otherwise it only stops the player.
 */
using System.Collections;
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class startplayer : MonoBehaviour
{
    public bool actived = true;
    public bool ColorActivated;
    public bool completed;
    public GameObject ActiveState;
    public GameObject InactiveState;
    public GameObject _playerDouble;
    public GameObject target;


    void Start()
    {

    }

    public void function()
    {
       


        // actived starts true but completed starts false, so the pad ends the level only after
        // SetCompleted.
        if (actived && completed)
        {
            GameObject player = GameObject.FindWithTag("Player");
            GameManager.instance.SavePlayerData();
            GameManager.instance.playing = false;
            audioManager.instance.StopMusic();
            audioManager.instance.PlaySingle(audioManager.instance.clips[2]);
            ActiveState.GetComponent<Animator>().SetBool("over", true);
            FindFirstObjectByType<CameraFollow>().SetCurrentSector(this.transform);
            FindFirstObjectByType<CameraFollow>().Aproximate(2.5f, 3);
            player.GetComponent<Player>().SendMessage("DisableMobileController");
            player.GetComponent<RotateObject>().enabled = true;
            StartCoroutine(finish(player.transform, player.transform.position, target.transform.position, 3.8f));
            //active score menu
            //start animation
            string screenName = "FinishMenuScreen";
            // The screen name depends on whether the playing level is marked favourite; the screen
            // is enabled under the screens object first, since GameObject.Find only returns active
            // objects.
            if (!GameManager.instance.PlayingLevelObj.isFavorite)
            {
                screenName = "FinishMenuScreenN";
            }
            GameObject.FindGameObjectWithTag("screens").transform.Find(screenName).gameObject.SetActive(true);
            Animator panel = GameObject.Find(screenName).GetComponent<Animator>();
            FindFirstObjectByType<ScreenManager>().OpenPanel(panel, 4.5f);

        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
        }
    }

    IEnumerator startRotating()
    {
        yield return new WaitForSeconds(3);
    }
    public void ApplyColor(Color c) { }
    public void activebycolor(bool value) { ColorActivated = value; }
    public void ReleaseTheCube()
    {



        actived = false;
        ActiveState.GetComponent<Animator>().SetBool("starting", false);
        ActiveState.SetActive(false);
        _playerDouble.GetComponent<Animator>().SetBool("playing", true);
        audioManager.instance.PlaySingle(audioManager.instance.clips[7]);
        InactiveState.SetActive(true);
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("ActiveMobileController");
    }
    public void SetCompleted()
    {
        actived = true;
        completed = true;
        _playerDouble.GetComponent<Animator>().SetBool("playing", false);
        ActiveState.SetActive(true);
        InactiveState.SetActive(false);
    }
    IEnumerator finish(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        // With time 3.8 the lerp runs for about 3.8 seconds and leaves the player at endPos.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0);
        }
    }
}
