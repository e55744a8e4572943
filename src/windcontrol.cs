/*
 * Cycles the Animator's "wind" bool indefinitely while the object is active, turning wind on only
 * when better graphics are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using cubo;
using UnityEngine;

public class windcontrol : MonoBehaviour
{
    public GameObject wind;

    void Start()
    {
        StartCoroutine(SetWind());
    }
    public IEnumerator SetWind()
    {

        // The integer Random.Range excludes its maximum, so the calm lasts 20 to 59 seconds. The
        // gust then lasts 10 to 19 seconds and is always switched off, and a new coroutine starts
        // the next cycle.
        yield return new WaitForSeconds(Random.Range(20, 60));
        if (GameManager.instance.UsingBetterGraphics)//if better graphics only
            GetComponent<Animator>().SetBool("wind", true);
        yield return new WaitForSeconds(Random.Range(10, 20));
        GetComponent<Animator>().SetBool("wind", false);
        StartCoroutine(SetWind());
    }
    void Update()
    {

    }
}
