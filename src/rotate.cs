/*
 * Turns the player 90 degrees about the y axis over 0.2 seconds when used, then stops the player;
 * Start pauses its own animator for a random time under half a second before letting it run.
 */
using cubo;
using System.Collections;
using UnityEngine;

public class rotate : MonoBehaviour
{
    public bool ColorActivated;
    public float rotateSpeed = 80f;


    public Vector2 pivot = new Vector2(0.5f, 0.5f);
    // Use this for initialization
   IEnumerator Start()
    {
        GetComponent<Animator>().speed = 0;
        yield return new WaitForSeconds(Random.Range(0, 0.5f));
        GetComponent<Animator>().speed = 1;
    }
    public void ApplyColor(Color c) { }

    public void function()
    {
       
        StartCoroutine(Rotate(GameObject.FindWithTag("Player").transform, new Vector3(0, -90, 0), 0.2f));
    }

    IEnumerator Rotate(Transform thisTransform, Vector3 degrees, float seconds)
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[4]);
        Quaternion startRotation = thisTransform.rotation;
        // Multiplying the Euler rotation on the left applies the -90 degree yaw in world space on
        // top of the current rotation.
        Quaternion endRotation = Quaternion.Euler(degrees) * thisTransform.rotation;
        float t = 0.0f;
        float rate = 1.0f / seconds;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return new WaitForSeconds(0);
        }
        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");


    }
    public void activebycolor(bool value)
    {
        ColorActivated = value;
    }





}
