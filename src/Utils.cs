/*
 * Static helper that blends two colors channel by channel. Mathf.Lerp clamps t to 0 to 1, so t=0.5
 * gives each channel's midpoint, alpha included.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using cubo;
using System.Linq;

public class Utils : MonoBehaviour
{
    public static Color ColorLerp(Color from, Color to, float t)
    {
        float r = Mathf.Lerp(from.r, to.r, t);
        float g = Mathf.Lerp(from.g, to.g, t);
        float b = Mathf.Lerp(from.b, to.b, t);
        float a = Mathf.Lerp(from.a, to.a, t);
        return new Color(r, g, b, a);
    }
}
