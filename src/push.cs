/*
 * Pushes the player one unit opposite the right axis of the child named active over 0.1 seconds,
 * after clearing the player's current tile and colour requests, then runs the function of whatever
 * tile the player ends up on.
 */
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class push : MonoBehaviour
{
    public bool ColorActivated=true;
    public float pushSpeed = -0.3f;
    // Use this for initialization
    void Start()
    {
    }
    public void function()
    {
        GameObject.FindWithTag("Player").GetComponent<Player>().usingTile = null;
        GameObject.FindWithTag("Player").GetComponent<Player>().RequestColor ="";
        GameObject.FindWithTag("Player").GetComponent<Player>().topColor ="";
        StartCoroutine(PullPush(GameObject.FindWithTag("Player").transform,GameObject.FindWithTag("Player").transform.position,GameObject.FindWithTag("Player").transform.position - transform.Find("active").right, 0.1f));
    }
    public void ApplyColor(Color c) { }

    IEnumerator PullPush(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[4]);
        float i = 0.0f;
        // rate = 1 / time, so with time 0.1 the lerp reaches 1 after about 0.1 seconds of frames;
        // a last step past 1 is clamped by Vector3.Lerp.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return new WaitForSeconds(0);
        }

        // The push ends by triggering the new tile, so push tiles can chain into further tile
        // actions.
        if (GameObject.FindWithTag("Player").GetComponent<Player>().ActualTile != null)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().DoTileFunction();
        }


    }
    public void activebycolor(bool value) { ColorActivated = value; }
}
