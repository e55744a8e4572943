/*
 * Moves an enemy back and forth between its tile's position and the tile's Target in the game and
 * testmode scenes, and makes the player explode and respawn on contact during play. Start reads
 * the tile, moves Target's 2D y into world z, picks a particle sorting order and caches the
 * distance that Update uses for timing.
 */
using cubo;
using UnityEngine;
using UnityEngine.SceneManagement;
public class bot : MonoBehaviour
{

    public float speed = 3;
    public Vector3 Target;
    Vector3 Startpoint;

    public ParticleSystemRenderer _ps;
    float dist;
    // Use this for initialization
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "game" || SceneManager.GetActiveScene().name == "testmode")
        {
            if (transform.parent.GetComponent<Tile>())
            {
                Startpoint = transform.position;
                Target = transform.parent.GetComponent<Tile>().Target;
                // Sorting orders are the negated y times ten, so a tile at y = 2.3 gives -23; the
                // larger value, from the smaller y, wins.
                var _sortOriginY = (int)(transform.parent.GetComponent<Tile>().coordinates.y * 10 * -1);
                var _sortTargetY = (int)(Target.y * 10 * -1);

                Target.z = Target.y;//up /down
                Target.y = 0;//situate sortOrder
                //define sort order
                if (_sortTargetY > _sortOriginY)
                {
                    _ps.sortingOrder = _sortTargetY;
                }
                else
                {
                    _ps.sortingOrder = _sortOriginY;
                }
            }
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        dist = Vector3.Distance(Startpoint, Target);
    }
    public void ApplyColor(Color c) { }
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "game" || SceneManager.GetActiveScene().name == "testmode")
        {
            // PingPong over the travel time dist / speed yields a ratio going 0 to 1 and back;
            // with dist 6 and speed 3 the bot reaches Target after 2 seconds and is home after 4.
            var rate = Mathf.PingPong(Time.time / (dist / speed), 1f);
            transform.position = Vector3.Lerp(Startpoint, Target, rate);
        }

    }
    public void function()
    {


        GameObject.FindWithTag("Player").GetComponent<Player>().SendMessage("SetStopedState");
    }
    void OnTriggerEnter(Collider Other)
    {

        if (Other.tag == "Player")
        {

            if (GameManager.instance.playing)
            {
                GameManager.instance.ExplodeAndRespaw();
                GetComponentInChildren<Animator>().SetTrigger("attack");
            }

        }


    }
}
