/*
 * Moves the camera holder smoothly toward a target transform once other updates have run, and
 * animates the main camera's orthographic size through a fixed list of zoom levels.
 * SetCurrentSector and setBorders supply the target and the limits that LateUpdate reads, and
 * those limits clamp the target only while the game is playing. CycleZoom is triggered by F4 in
 * the build-mode scene: it advances the zoom index and starts a coroutine that lerps the size to
 * the new level over half a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class CameraFollow : MonoBehaviour
{
    public float smoothing = 0.2f;
    /// <summary>
    /// Running velocity for SmoothDamp, passed by ref every frame so each frame continues the
    /// previous frame's damping.
    /// </summary>
    Vector3 velocity = Vector3.one;
    public Transform _CurrentSectorPoint;
    public Camera cam;
    int minX, maxX, minY, maxY;
    public int Xfactor = 3;
    public int Yfactor = 2;

    public List<float> zoomfactor = new List<float>() {4.20f, 7.0f, 14.0f};
    /// <summary>
    /// Starts at 0, but the camera size is never set to zoomfactor[0] at start, so the first F4
    /// press goes to 7.0.
    /// </summary>
    int zoomIndex = 0;
    
    // Use this for initialization
    void Awake()
    {
        Setcam();
    }

    public void Setcam()
    {
        cam = Camera.main;
    }

    public void CycleZoom()
    {
        // Wraps around the list: with three entries the index runs 0, 1, 2, 0.
        if (zoomIndex < zoomfactor.Count - 1)
        {
            zoomIndex++;
        }
        else
        {
            zoomIndex = 0;
        }

        Aproximate(zoomfactor[zoomIndex], 0.5f);
    }

    public void setBorders(int _minX, int _maxX, int _minY, int _maxY)
    {
        minX = _minX;
        maxX = _maxX;
        minY = _minY;
        maxY = _maxY;
    }

    void LateUpdate()
    {
if (SceneManager.GetActiveScene().name == "buildmode"){
	    if (Input.GetKeyDown(KeyCode.F4))
	    {
		
		    CycleZoom();

	    }
	
		}
        
        if (_CurrentSectorPoint != null)
        {
            Vector3 TargetPos = _CurrentSectorPoint.position;

            if (GameManager.instance.playing)
            {
                TargetPos.x = Mathf.Clamp(TargetPos.x, minX + 2, maxX - 2);
                // Example: minY 0, maxY 10 and Yfactor 2 clamp z to the range 2 to 10.
                TargetPos.z = Mathf.Clamp(TargetPos.z, minY + Yfactor, maxY + (Yfactor - 2));
            }
            else
            {
                TargetPos = _CurrentSectorPoint.position;
            }
            transform.position = Vector3.SmoothDamp(transform.position, TargetPos, ref velocity, smoothing);
        }
    }

    public void Aproximate(float factor, float seconds)
    {
        StartCoroutine(_Aproximate(factor, seconds));
    }

    IEnumerator _Aproximate(float factor, float seconds)
    {
        
        var i = 0.0f;
        var rate = 1.0f / seconds;
        // The start size is captured once so every step lerps from the same origin; Mathf.Lerp
        // clamps i at 1, so the last step lands exactly on factor even when i overshoots.
        float currentsize = cam.orthographicSize;
        while (i < 1.0f)
        {
            
            
            i += Time.deltaTime * rate;
            cam.orthographicSize = Mathf.Lerp(currentsize, factor, i);
            yield return new WaitForSeconds(0f);
        }

    }

    public void SetCurrentSector(Transform point)
    {
        _CurrentSectorPoint = point;
    }
}
