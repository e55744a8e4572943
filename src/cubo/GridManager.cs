/*
 * Builds a playable level from a list of TileAttr records, one per cell. Each record's "x,y" text
 * becomes a base object copied from GameObjects[1], with its editor CTile removed. A prefab loaded
 * from Resources under the record's name becomes its child, and the record's direction, colour
 * code and target are then applied. Every Tile is added to Tiles in record order. Bounds of the
 * non-barrier cells are passed to CameraFollow, and GameManager.loadingDone stays false until the
 * whole list is built.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

/// <summary>
/// grid 管理者
/// </summary>
namespace cubo
{
    public class GridManager : MonoBehaviour
    {
        public Color[] Colors;

        public colors CurrentTileColor = colors.blue;

        public GameObject[] GameObjects;

        public List<Tile> Tiles = new List<Tile>();

        public List<Transform> SectorPoints = new List<Transform>();

        public int Level;

        [HideInInspector]
        public int Minx = 1000;

        [HideInInspector]
        public int Miny = 1000;

        [HideInInspector]
        public int Maxx = 0;

        [HideInInspector]
        public int Maxy = 0;

        /// <summary>
        /// Linear scan that returns the first Tile whose coordinates match, or null if none does.
        /// Unity's Vector2 == tolerates tiny float differences.
        /// </summary>
        public Tile GetTilebyCoordinate(Vector2 coord)
        {
            foreach (Tile t in Tiles)
            {
                if (t.coordinates == coord)
                {
                    return t;
                }
            }
            return null;
        }
        public void LoadLevel(int number)
        {
            // Other code can check this flag to tell that Tiles and the scene are being rebuilt.
            GameManager.loadingDone = false;

            Tiles.Clear();
            // Sentinels that the first counted cell replaces. Because Maxx and Maxy start at 0, a
            // level whose counted cells all have negative x keeps Maxx at 0. A level with no
            // counted cells passes 1000, 0, 1000, 0 to setBorders.
            Minx = 1000;
            Miny = 1000;
            Maxx = 0;
            Maxy = 0;

            // number is 1-based, so level 1 reads StandardLevels[0].
            Level = number - 1;

            GameManager.instance.ActivedColors.Clear();


            // Every colour starts active. Each "color" cell later removes its own colour, so the
            // list ends up holding only the colours that have no such cell.
            GameManager.instance.ActivedColors.AddRange(new string[] { "blue", "green", "red", "orange", "yellow", "pink" });

            int Index = 0;

            foreach (TileAttr ta in GameManager.instance.StandardLevels[Level].leveldata)
            {
                string[] atributes = ta._pos.Split(',');

                int x = int.Parse(atributes[0]);
                int y = int.Parse(atributes[1]);

                // Cells named "barrier" or with an empty name still get built but do not widen the
                // camera bounds.
                if (ta._name != "barrier" && ta._name != "")
                {
                    if (x < Minx)
                    {
                        Minx = x;
                    }

                    if (x > Maxx)
                    {
                        Maxx = x;
                    }

                    if (y < Miny)
                    {
                        Miny = y;
                    }

                    if (y > Maxy)
                    {
                        Maxy = y;
                    }
                }

                // The shared base prefab carries both CTile and Tile. Tile is switched on and
                // CTile is destroyed, which takes effect at the end of the frame.
                GameObject NewTile = Instantiate(GameObjects[1]);
                NewTile.GetComponent<Tile>().enabled = true;
                Destroy(NewTile.GetComponent<CTile>());
                // index equals the position in Tiles, because each record adds exactly one Tile
                // and Index then grows by one.
                NewTile.GetComponent<Tile>().index = Index;
                NewTile.GetComponent<Tile>().coordinates = new Vector2(x, y);

                // For example, a record named "startplayer" loads "Tiles/startplayer/tile".
                string NtileName = "Tiles/" + ta._name + "/tile";
                // The child is placed relative to where the new base object sits now. NewTile is
                // only moved to (x,0,y) later on, and the child moves with it. If the base starts
                // at the origin, the child ends up 0.06 ahead in z and 0.008 back in x, e.g.
                // (2.992, 0, 2.06) for cell 3,2.
                Vector3 tilepos = NewTile.transform.position;

                GameObject Ntile = Instantiate(Resources.Load(NtileName), tilepos, Quaternion.identity) as GameObject;
                Ntile.transform.parent = NewTile.transform;
                tilepos.z += 0.06f;
                tilepos.x -= 0.008f;
                Ntile.transform.position = tilepos;


                NewTile.GetComponent<Tile>().function = Ntile;
                string color = "";

                if (ta._direction != "O")
                {
                    float angle = 0;
                    // E 0, W 180, N -90 and S 90 degrees about z. Any other letter leaves 0, the
                    // same as E. Only the "active" and "inactive" children are turned; the prefab
                    // root always lies at 90 degrees about x.
                    switch (ta._direction)
                    {
                        case "E":
                            angle = 0;
                            break;
                        case "W":
                            angle = 180;
                            break;
                        case "N":
                            angle = -90;
                            break;
                        case "S":
                            angle = 90;
                            break;

                    }
                    Ntile.transform.eulerAngles = new Vector3(90, 0, 0);
                    if (Ntile.transform.Find("active"))
                    {
                        Ntile.transform.Find("active").eulerAngles = new Vector3(90, 0, angle);
                    }
                    if (Ntile.transform.Find("inactive"))
                    {
                        Ntile.transform.Find("inactive").eulerAngles = new Vector3(90, 0, angle);
                    }
                }
                else
                {
                    Ntile.transform.eulerAngles = new Vector3(90, 0, 0f);
                }


                // A colour that isn't a number leaves colorIndex at 0; it indexes Colors, so Colors
                // must hold at least 7 entries for codes 0-6.
                int colorIndex = 0;
                Int32.TryParse(ta._color, out colorIndex);

                // The code text maps to a colour word, e.g. "2" to "blue". A code outside "0"-"6"
                // leaves color as "" and RequestColor untouched.
                switch (ta._color)
                {
                    case "0": NewTile.GetComponent<Tile>().RequestColor = color = "multicolor"; break;
                    case "1": NewTile.GetComponent<Tile>().RequestColor = color = "red"; break;
                    case "2": NewTile.GetComponent<Tile>().RequestColor = color = "blue"; break;
                    case "3": NewTile.GetComponent<Tile>().RequestColor = color = "green"; break;
                    case "4": NewTile.GetComponent<Tile>().RequestColor = color = "pink"; break;
                    case "5": NewTile.GetComponent<Tile>().RequestColor = color = "orange"; break;
                    case "6": NewTile.GetComponent<Tile>().RequestColor = color = "yellow"; break;
                }

                NewTile.GetComponent<Tile>().TileColor = Colors[colorIndex];
                // The prefab is named and tagged with the colour word. Unity requires each such
                // word to be a defined tag.
                Ntile.name = color;
                Ntile.tag = color;
                // Rows further up draw behind lower ones: row 3 gets order -30 and row 0 gets 0.
                NewTile.transform.GetComponent<SpriteRenderer>().sortingOrder = y * 10 * -1;//sorting by y
                Ntile.GetComponent<tileUIconfig>().SetOrder(y);

                // An empty target skips this step. A tutorial prefab reads it as a single integer.
                // Any other prefab needs "x,y", e.g. "4,1" gives Target (4,1); text without a
                // comma fails at Target[1].
                if (ta._target != "")
                {
                    if (Ntile.GetComponent<tileUIconfig>().IsTutorial)
                    {
                        int TutNumber = int.Parse(ta._target);

                        Ntile.GetComponent<tutorial>().SetUpTutorial(TutNumber);

                    }
                    else
                    {
                        string[] Target = ta._target.Split(',');
                        int xT = int.Parse(Target[0]);
                        int yT = int.Parse(Target[1]);
                        NewTile.GetComponent<Tile>().Target = new Vector2(xT, yT);
                    }

                }

                // Level y is laid out along world z, at height 0, and the object is named "x,y".
                NewTile.transform.position = new Vector3(x, 0, y);
                NewTile.name = x.ToString() + "," + y.ToString();
                Tiles.Add(NewTile.GetComponent<Tile>());

                if (ta._name == "color")
                {
                    // Remove drops only the first match. "multicolor" is not in the list, so a
                    // multicolor "color" cell changes nothing.
                    GameManager.instance.ActivedColors.Remove(color);
                }


                if (ta._name == "startplayer")
                {
                    Vector3 pos = NewTile.transform.position;
                    pos.z += 0.5f;
                    // The object named "cam" is put half a unit beyond the start cell in z.
                    GameObject.Find("cam").transform.position = pos;
                }
                Index += 1;
            }

            // Called after the loop so the bounds cover every counted cell.
            FindObjectOfType<CameraFollow>().setBorders(Minx, Maxx, Miny, Maxy);

            // The fade is started and loadingDone set before UpdateLevelGraphics runs.
            GameObject.Find("fadeScreen").GetComponent<Animator>().SetTrigger("out");
            GameManager.loadingDone = true;
            FindObjectOfType<ScreenManager>().UpdateLevelGraphics();


        }


        //TEST LEVEL
        public void TestLevel()
        {
            // Same build as LoadLevel, but it reads GameManager.TestingLevel. It leaves Level
            // unchanged and starts no fade. Here UpdateLevelGraphics runs before loadingDone turns
            // true.
            GameManager.loadingDone = false;

            Tiles.Clear();
            Minx = 1000;
            Miny = 1000;
            Maxx = 0;
            Maxy = 0;

            GameManager.instance.ActivedColors.Clear();


            GameManager.instance.ActivedColors.AddRange(new string[] { "blue", "green", "red", "orange", "yellow", "pink" });

            int Index = 0;

            foreach (TileAttr ta in GameManager.instance.TestingLevel.leveldata)
            {
                string[] atributes = ta._pos.Split(',');

                int x = int.Parse(atributes[0]);
                int y = int.Parse(atributes[1]);



                // Here cells named "barrier" or "barrier01" are left out of the bounds, while
                // cells with an empty name count.
                if (ta._name != "barrier" && ta._name != "barrier01")
                {
                    if (x < Minx)
                    {
                        Minx = x;
                    }

                    if (x > Maxx)
                    {
                        Maxx = x;
                    }

                    if (y < Miny)
                    {
                        Miny = y;
                    }

                    if (y > Maxy)
                    {
                        Maxy = y;
                    }
                }

                GameObject NewTile = Instantiate(GameObjects[1]);
                NewTile.GetComponent<Tile>().enabled = true;
                Destroy(NewTile.GetComponent<CTile>());
                NewTile.GetComponent<Tile>().index = Index;
                NewTile.GetComponent<Tile>().coordinates = new Vector2(x, y);

                string NtileName = "Tiles/" + ta._name + "/tile";
                Vector3 tilepos = NewTile.transform.position;

                GameObject Ntile = Instantiate(Resources.Load(NtileName), tilepos, Quaternion.identity) as GameObject;
                Ntile.transform.parent = NewTile.transform;
                tilepos.z += 0.06f;
                tilepos.x -= 0.008f;
                Ntile.transform.position = tilepos;


                NewTile.GetComponent<Tile>().function = Ntile;
                string color = "";

                if (ta._direction != "O")
                {
                    float angle = 0;
                    switch (ta._direction)
                    {
                        case "E":
                            angle = 0;
                            break;
                        case "W":
                            angle = 180;
                            break;
                        case "N":
                            angle = -90;
                            break;
                        case "S":
                            angle = 90;
                            break;

                    }
                    Ntile.transform.eulerAngles = new Vector3(90, 0, 0);
                    if (Ntile.transform.Find("active"))
                    {
                        Ntile.transform.Find("active").eulerAngles = new Vector3(90, 0, angle);
                    }
                    if (Ntile.transform.Find("inactive"))
                    {
                        Ntile.transform.Find("inactive").eulerAngles = new Vector3(90, 0, angle);
                    }
                }
                else
                {
                    Ntile.transform.eulerAngles = new Vector3(90, 0, 0f);
                }


                // colorIndex picks the TileColor from Colors, while the switch below picks the
                // RequestColor word and the prefab's name and tag.
                int colorIndex = 0;
                Int32.TryParse(ta._color, out colorIndex);

                switch (ta._color)
                {
                    case "0": NewTile.GetComponent<Tile>().RequestColor = color = "multicolor"; break;
                    case "1": NewTile.GetComponent<Tile>().RequestColor = color = "red"; break;
                    case "2": NewTile.GetComponent<Tile>().RequestColor = color = "blue"; break;
                    case "3": NewTile.GetComponent<Tile>().RequestColor = color = "green"; break;
                    case "4": NewTile.GetComponent<Tile>().RequestColor = color = "pink"; break;
                    case "5": NewTile.GetComponent<Tile>().RequestColor = color = "orange"; break;
                    case "6": NewTile.GetComponent<Tile>().RequestColor = color = "yellow"; break;
                }

                NewTile.GetComponent<Tile>().TileColor = Colors[colorIndex];
                Ntile.name = color;
                Ntile.tag = color;
                NewTile.transform.GetComponent<SpriteRenderer>().sortingOrder = y * 10 * -1;//sorting by y
                Ntile.GetComponent<tileUIconfig>().SetOrder(y);

                if (ta._target != "")
                {
                    if (Ntile.GetComponent<tileUIconfig>().IsTutorial)
                    {
                        int TutNumber = int.Parse(ta._target);

                        Ntile.GetComponent<tutorial>().SetUpTutorial(TutNumber);

                    }
                    else
                    {
                        string[] Target = ta._target.Split(',');
                        int xT = int.Parse(Target[0]);
                        int yT = int.Parse(Target[1]);
                        NewTile.GetComponent<Tile>().Target = new Vector2(xT, yT);
                    }

                }

                NewTile.transform.position = new Vector3(x, 0, y);
                NewTile.name = x.ToString() + "," + y.ToString();
                Tiles.Add(NewTile.GetComponent<Tile>());

                if (ta._name == "color")
                {
                    GameManager.instance.ActivedColors.Remove(color);
                }


                if (ta._name == "startplayer")
                {
                    Vector3 pos = NewTile.transform.position;
                    pos.z += 0.5f;
                    GameObject.Find("cam").transform.position = pos;
                }
                Index += 1;
            }

            // The bounds are complete only once every record has been read.
            FindObjectOfType<CameraFollow>().setBorders(Minx, Maxx, Miny, Maxy);
            FindObjectOfType<ScreenManager>().UpdateLevelGraphics();
            GameManager.loadingDone = true;

        }


    }
}
