/*
 * At startup, builds a triangular polygon collider from the screen size and then tests whether the
 * mouse lies inside it. One edge of the triangle runs along the screen side chosen by the top,
 * bottom, left or right flag, and the third point is the centre. If several flags are set, the
 * last one checked wins, in the order top, bottom, left, right. With no flag set, the first two
 * points stay at zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[RequireComponent(typeof(RectTransform),typeof(PolygonCollider2D))]
public class ColliderDetectMouseover : MonoBehaviour
{
    PolygonCollider2D myCollider;

    public bool top;
    public bool bottom;
    public bool left;
    public bool right;
    // Use this for initialization
    void Awake()
    {

        myCollider = GetComponent<PolygonCollider2D>();

        Vector2[] paths = new Vector2[3];

        if (top)
        {
            // Integer division: on a 1920 by 1080 screen this gives the points (-960, 540) and
            // (960, 540).
            paths[0] = new Vector2(-Screen.width / 2, Screen.height / 2);
            paths[1] = new Vector2(Screen.width / 2, Screen.height / 2);
        }
        if (bottom)
        {
            paths[0] = new Vector2(-Screen.width / 2, -Screen.height / 2);
            paths[1] = new Vector2(Screen.width / 2, -Screen.height / 2);
        }
        if (left)
        {
            paths[0] = new Vector2(-Screen.width / 2, Screen.height / 2);
            paths[1] = new Vector2(-Screen.width / 2, -Screen.height / 2);
        }
        if (right)
        {
            paths[0] = new Vector2(Screen.width / 2, Screen.height / 2);
            paths[1] = new Vector2(Screen.width / 2, -Screen.height / 2);
        }

        paths[2] = new Vector2(0f, 0f);

        myCollider.SetPath(0, paths);

    }

    public bool isMouseOver()
    {
        // The mouse position in pixels is passed as the point, with its z dropped.
        return myCollider.OverlapPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
    }
}
