/*
 * Moves its parent tile, with the player riding on it, between a start point and a target once the
 * carrier has been activated by colour, then reverses the route for the next ride. Start caches
 * the parent Tile, colours it, turns the tile's Target into world coordinates and starts the
 * animator after a random delay. function runs TransportthePlayer or, while inactive, just stops
 * the player; the transport coroutine updates the tile's coordinates and stops the player at the
 * end.
 */
using cubo;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class carrier : MonoBehaviour
{
    public bool ColorActivated;
    public float speed = 0.5f;

    public Vector3 Target;
    public LineRenderer line;
    public Transform Handler;
    public SpriteRenderer[] colorObjects;
    public ParticleSystem particleEffect;
    public Light lightEffect;
    public GameObject ActiveState;
    public GameObject InactiveState;
    Vector3 Startpoint;
    Tile _parentTile;
    public bool AllowRotate()
    {
        return true;
    }
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "game" || SceneManager.GetActiveScene().name == "testmode")
        {
            _parentTile = transform.parent.GetComponent<Tile>();
            if (_parentTile)
            {

                Color c = _parentTile.TileColor;
                ApplyColor(c);
                Startpoint = transform.position;
                Target = _parentTile.Target;

                // The tile's Target is a 2D position, so its y becomes world z and world y is set
                // to 0.
                Target.z = Target.y;
                Target.y = 0;

                transform.parent.GetComponent<Tile>().disableTileGraphic();
                StartCoroutine(init());

            }
        }
    }
    IEnumerator init()
    {
        // The random delay of up to 0.2 seconds makes carriers start their animation at different
        // moments.
        yield return new WaitForSeconds(Random.Range(0, 0.2f));
        GetComponent<Animator>().enabled=true;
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


        if (ColorActivated)
        {
            //move the player
            StartCoroutine(TransportthePlayer(GameObject.FindWithTag("Player").GetComponent<Player>(), Startpoint, Target, speed));
        }
        else
        {

            GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
        }






    }
    IEnumerator TransportthePlayer(Player player, Vector3 startPos, Vector3 endPos, float speed)
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[13]);
        float i = 0.0f;
        float dist = Vector3.Distance(startPos, endPos);
        float rate = 1.0f;
        while (i < rate)
        {
            // i grows by the frame's share of the trip time dist / speed; with dist 4 and speed
            // 0.5 the ride takes 8 seconds. The player is kept 0.5 above this object on each
            // frame.
            i += Time.deltaTime / (dist / speed);
            transform.parent.position = Vector3.Lerp(startPos, endPos, i);
            player.transform.position = transform.position + new Vector3(0, 0.5f, 0);
            yield return new WaitForSeconds(0);
        }

        //rotate the arrow target
        Vector3 rotation = transform.eulerAngles;
        rotation.x = 0;
        rotation.y = 0;
        // Adding 180 and rounding to a multiple of 180 gives a half turn applied on top of the
        // current state: z = 0 gives 180, z = 180 gives 360.
        rotation.z = Mathf.Round((rotation.z + 180) / 180) * 180;
        ActiveState.transform.Rotate(rotation);
        InactiveState.transform.Rotate(rotation);
        //update the tile position
        // Start and target swap so the next ride goes back the other way.
        Target = Startpoint;
        Startpoint = endPos;

        endPos.x = Mathf.Round(endPos.x);
        endPos.z = Mathf.Round(endPos.z);

        // Coordinates take the rounded x and world z, so an end of (3.02, 0, -4.97) becomes (3,
        // -5).
        _parentTile.coordinates = new Vector2(endPos.x, endPos.z);

        player.SendMessage("SetStopedState");
    }
    public void activebycolor()
    {
        // Only the first activation starts the flowing animation; later calls change nothing.
        if (!ColorActivated)
        {
            Active();
            ColorActivated = true;
        }
    }
    public void Active()
    {
        StartCoroutine(Activeit());
    }

    IEnumerator Activeit()
    {
        yield return new WaitForSeconds(0);
        ActiveState.SetActive(true);
        GetComponent<Animator>().SetBool("flowing", true);
        InactiveState.SetActive(false);

    }
}
