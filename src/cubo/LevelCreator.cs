/*
 * Runs a grid-based level editor. Start builds a board of myGridX by myGridY CTile cells, and
 * SelectedTile picks the cell that the editing methods act on through the selected property. Each
 * cell keeps position, tile name, direction, colour index and target in slots 0 to 4 of its
 * Atributtes strings. ApplyTile, ReplaceTile, RotateTile, SetTileColor and SetTarget write those
 * slots, TryLevel, UpdateLevel and SaveNewLevel copy them into TileAttr lists, and the
 * LoadCreatedLevel overloads replay such lists back onto the board. Update turns keyboard input
 * into these calls according to interactingMode, but only while the ScreenManager's open panel is
 * DefaultScreen. The save paths serialize all of GameManager.instance.StandardLevels with
 * BinaryFormatter into leveldata.dat, replacing the previous file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

namespace cubo
{
    /// <summary>
    /// Needs a child named "grid" to hold the generated cells, plus scene references to the
    /// QuickMenu, the grid prefab and the two Text indicators. Awake also needs a ScreenManager in
    /// the scene and a main camera that has a parent object.
    /// </summary>
    public class LevelCreator : MonoBehaviour
    {
        /// <summary>
        /// Board width in cells. Start creates myGridX cells per row, and arrow-key navigation uses
        /// it as the row stride.
        /// </summary>
        public int myGridX;

        /// <summary>
        /// Board height in rows. Start creates this many rows, and target picking keeps y below it.
        /// </summary>
        public int myGridY;

        /// <summary>
        /// Start fills this in row-major order, so the cell at column x and row y sits at index y *
        /// myGridX + x. With myGridX = 10, cell "3,2" is index 23.
        /// </summary>
        public List<CTile> Tiles = new List<CTile>();

        public quickmenu QuickMenu;

        public GameObject gridPrefab;

        /// <summary>
        /// Index into Tiles of the cell being edited, or null when nothing is selected. Every
        /// editing method reaches the cell through selected, so this must hold a valid index before
        /// they run.
        /// </summary>
        public int? SelectedTile;

        /// <summary>
        /// Position of the selected tile's type name in StandardTilesTypes. SelectTileUI sets it,
        /// and SelectTile refreshes it in editing mode; IndexOf gives -1 when the name is not in
        /// the list.
        /// </summary>
        public int SelectedTileUI;

        public Text FavoriteIndicator;

        public Text LevelIndicator;

        private string LevelIndicatortxt = "";

        /// <summary>
        /// Update uses this to decide what each key does. SelectTile uses it to decide whether a
        /// click moves the selection or sets a target.
        /// </summary>
        public interactingType interactingMode = interactingType.editing;

        private ScreenManager sc;

        /// <summary>
        /// Awake makes the first instance the shared one and destroys the game object of any later
        /// copy.
        /// </summary>
        public static LevelCreator instance;

        public CTile selected
        {
		        // Returns null while SelectedTile has no value, so callers that read members of
		        // selected without a check need a selection.
		        get
		        {
                    if(SelectedTile.HasValue){ 
                        return Tiles[SelectedTile.Value];
                    }else{
                        return null;
                    }
	            }
	        }        

        void Awake()
        {
            // Cached for Update, which checks the name of sc.m_Open every frame.
            sc = FindObjectOfType<ScreenManager>();
            GameManager.instance.playing = false;
            if (instance == null)

                instance = this;

            else if (instance != this)

                Destroy(gameObject);

            // Adds a CameraFollow to the main camera's parent. LoadCreatedLevel and selectStart
            // later find it with FindObjectOfType.
            Camera.main.transform.parent.gameObject.AddComponent(typeof(CameraFollow));
        }
        
        void LateUpdate()
        {
			// OpenLevel is 1-based, so level 3 in a list of 10 reads StandardLevels[2] for the
			// favourite flag and shows "LEVEL: 3/10".
			if (GameManager.instance.OpenLevel != null) {
				FavoriteIndicator.text = GameManager.instance.StandardLevels [GameManager.instance.OpenLevel.Value - 1].isFavorite.ToString ();
				LevelIndicatortxt = "LEVEL: " + GameManager.instance.OpenLevel.ToString () + "/" + GameManager.instance.StandardLevels.Count.ToString();
			}else{
				// With no open level, the board has not been stored as a level yet; NewLevel leads
				// here by clearing OpenLevel.
				LevelIndicatortxt = "NON 'SAVED'";
				FavoriteIndicator.text = "---";
			}
			LevelIndicator.text = LevelIndicatortxt;
        }

        public void SetInteractionMode(interactingType mode)
        {
            // The mode changes only when the selected cell holds a tile; on an empty cell the call
            // does nothing.
            if(!selected.Empty)
                {
                interactingMode = mode;
                if (mode == interactingType.adding)
                {
                    // Adding mode makes the same QuickMenu.Open(false, false) call as
                    // HideQuickMenu, and editing mode makes the same call as ShowQuickMenu.
                    QuickMenu.Open(false, false);               
                }
                if (mode == interactingType.editing)
                {
                    QuickMenu.Open(true, false);               
                }
                if (mode == interactingType.waitingforTarget)
                {					
					// Slot 4 holds the target as "x,y". A stored "4,7" is parsed back to (4, 7) so
					// picking resumes at the old target, and an empty slot starts picking at the
					// cell itself. Either way, SetTarget redraws the line and points the QuickMenu
					// at that cell.
					if (selected.Atributtes [4] != "") {
						string[] punto = selected.Atributtes [4].Split (',');
						int x = int.Parse (punto [0]);
						int y = int.Parse (punto [1]);
						Vector2 p = new Vector2 (x, y);
						SetTarget (p, true);
					} else {
						SetTarget (selected.coordinates, true);
					}					
                }
            }
        }
        
        public void SelectTileUI(int type)
        {
            SelectedTileUI = type;
        }
        
        IEnumerator selectTile()
        {
            // Makes the same QuickMenu.Open(false, false) call as HideQuickMenu, after a wait of
            // 0.001 seconds.
            yield return new WaitForSeconds(0.001f);
            QuickMenu.Open(false, false);
        }
        
        /// <summary>
        /// Does not read index. Callers move SelectedTile themselves before calling, so only the
        /// delayed QuickMenu call runs here.
        /// </summary>
        public void SelectTileHorizontal(int index)
        {
            StartCoroutine(selectTile());    
		}
        
        public void SelectTileVertical(int index)
        {
            // Update has already added or subtracted myGridX before calling, so this writes the
            // same index again before the delayed QuickMenu call.
            SelectedTile = index;
            StartCoroutine(selectTile());
        }
        
        public int? SelectTile(int? index)
        {
            // Outside target picking, index is a new selection. In waitingforTarget mode it names
            // the clicked cell instead, which becomes the selected cell's target while
            // SelectedTile stays where it is.
            if (interactingMode != interactingType.waitingforTarget)
            {
                // Choosing the cell that is already selected only schedules the delayed QuickMenu
                // call and returns before any attribute or mode work.
                if (index == SelectedTile)
                {
                    StartCoroutine(selectTile());
                    return SelectedTile;
                }
            
                SelectedTile = index;
            
                if (interactingMode == interactingType.editing)
                {
                    if (!selected.Empty)
                    {
                        // Keeps SelectedTileUI in step with the tile on the newly chosen cell by
                        // looking up its type name in slot 1. An empty cell hides the QuickMenu
                        // instead.
                        SelectedTileUI = GameManager.instance.StandardTilesTypes.IndexOf(selected.Atributtes[1]);
                        StartCoroutine(selectTile());
                    }                
                else
                    {
                        HideQuickMenu();
                    }                
                }            
            else
                {
                    HideQuickMenu();
                }
            
                // In adding mode a null index leaves selected null, and this check catches that
                // before select() is called.
                if (selected != null && !selected.Empty)
                {
                    selected.select();
                }
            }        
            else
            {
                // Needs a non-null index. The clicked cell's coordinates become the target, and
                // the QuickMenu is pointed at it.
                SetTarget(Tiles[index.Value].coordinates, true);
            }
            return SelectedTile;
        }       
        
        public void UnselectTile()
        {
            // Unselect has to run before SelectedTile is cleared, because selected finds the cell
            // through that index.
            selected.Unselect();
            SelectedTile = null;
            HideQuickMenu();
        }
        
        public void ClearTile()
        {
            // Empties the selected cell but leaves SelectedTile and interactingMode as they are.
            selected.SetEmpty();
            QuickMenu.Open(false, false);
        }
        
        public GameObject ApplyTile(string name)
        {
            // SetEmpty runs first so the cell is cleared before the new prefab is added. Later
            // code reaches the placed tile as selected.transform.GetChild(0).
            selected.SetEmpty();
            selected.GetComponent<SpriteRenderer>().sprite = selected.SpriteOn;
            // The prefab is loaded from Resources at "Tiles/<name>/tile", so name has to match a
            // folder there. Resources.Load returns null for a missing path.
            string path = "Tiles/" + name + "/tile";
            Vector3 position = selected.transform.position;
            GameObject tile = Instantiate(Resources.Load(path), position, Quaternion.identity) as GameObject;            
            // The prefab is tilted 90 degrees about x, parented to the cell, and raised 0.14 on
            // world z above the cell's position.
            tile.transform.eulerAngles = new Vector3(90, 0, 0);
            tile.transform.SetParent(selected.transform);
            position.z += 0.14f;
            tile.transform.position = position;

            // Resets the attributes for a fresh tile: slot 1 gets the type name, slot 2 the
            // unrotated direction "O", slot 3 colour index "0", and slot 4 an empty target.
            // LoadCreatedLevel overwrites these afterwards when the stored level says otherwise.
            selected.Atributtes[1] = name;
            selected.Atributtes[2] = "O";
            selected.Atributtes[3] = "0";
            selected.Atributtes[4] = "";
            // The tile's tileUIconfig decides whether the cell can change colour, rotate, take a
            // target, or use a numeric tutorial target. Update and RotateTile read these flags.
            selected.isMulticolor = tile.GetComponent<tileUIconfig>().IsMultiColor;
            selected.AllowRotate = tile.GetComponent<tileUIconfig>().AllowRotation;
            selected.Allowgettarget = tile.GetComponent<tileUIconfig>().AllowGetTarget;
            selected.IsTutorial = tile.GetComponent<tileUIconfig>().IsTutorial;
            // Passes the cell's row to SetOrder, the same row that Start bases each cell's
            // sortingOrder on.
            tile.GetComponent<tileUIconfig>().SetOrder((int)selected.coordinates.y);
            // Set only after SetEmpty, so from here on the cell counts as filled and
            // SetInteractionMode accepts mode changes on it.
            selected.Empty = false;
            QuickMenu.Open(false, false);
            return tile;
        }
        
        public GameObject ReplaceTile(string name)
        {
            // Same placement as ApplyTile. Left and Right in editing mode use it to swap the
            // selected cell's tile type.
            selected.SetEmpty();
            selected.GetComponent<SpriteRenderer>().sprite = selected.SpriteOn;
            string path = "Tiles/" + name + "/tile";
            Vector3 position = selected.transform.position;
            GameObject tile = Instantiate(Resources.Load(path), position, Quaternion.identity) as GameObject;
            tile.transform.eulerAngles = new Vector3(90, 0, 0);
            tile.transform.SetParent(selected.transform);
            position.z += 0.14f;
            tile.transform.position = position;            
            int colorIndex = 0;
            selected.Atributtes[1] = name;
            selected.Atributtes[2] = "O";
            selected.Atributtes[3] = colorIndex.ToString();
            selected.Atributtes[4] = "";
            selected.isMulticolor = tile.GetComponent<tileUIconfig>().IsMultiColor;
            selected.AllowRotate = tile.GetComponent<tileUIconfig>().AllowRotation;
            selected.Allowgettarget = tile.GetComponent<tileUIconfig>().AllowGetTarget;
            selected.IsTutorial = tile.GetComponent<tileUIconfig>().IsTutorial;            
            // Tiles that are not multicolour get colour index 0 applied at once. The TryParse
            // reads back the "0" just written, so colorIndex stays 0 and Colors[0] is sent through
            // ApplyColor.
            if (!selected.isMulticolor)
            {
                int.TryParse(selected.Atributtes[3], out colorIndex);
                Color color = GameManager.instance.levelScript.Colors[colorIndex];
                selected.Atributtes[3] = colorIndex.ToString();
                tile.SendMessage("ApplyColor", color);            
            }
            
            // Tutorial tiles keep a numeric id in slot 4 instead of "x,y" coordinates, so their
            // target starts at "0".
            if (selected.IsTutorial)
            {
                setAttributeValue(4, 0);
            }

            tile.GetComponent<tileUIconfig>().SetOrder((int)selected.coordinates.y);            
            selected.Empty = false;
            // Unlike ApplyTile, this reopens the QuickMenu with the same call ShowQuickMenu makes.
            QuickMenu.Open(true, false);
            return tile;
        }
        
        public void RotateTile()
        {
            float angle = 0;
            // Each call turns the tile a quarter step through the cycle S, E, N, W, S. angle
            // belongs to the new direction: E 0, N -90, W 180, S 90, the same mapping
            // LoadCreatedLevel uses. An unknown direction string keeps angle 0 and is left
            // unchanged.
            switch (selected.Atributtes[2])
            {
                case "S":
                    angle = 0;
                    selected.Atributtes[2] = "E";
                    break;
                case "E":
                    angle = -90;
                    selected.Atributtes[2] = "N";
                    break;
                case "W":
                    angle = 90;
                    selected.Atributtes[2] = "S";
                    break;
                case "N":
                    angle = 180;
                    selected.Atributtes[2] = "W";
                    break;
            }
            // Checked after the switch because no case handles "O", so a fresh tile's first
            // rotation goes to N at -90. The switch never writes "O", so this branch only catches
            // the unrotated state.
            if (selected.Atributtes[2] == "O")
            {
                angle = -90;
                selected.Atributtes[2] = "N";                
            }            
            // For tiles that take a target, rotating resets the target to the cell itself, which
            // shrinks the line to zero length. The QuickMenu is left alone.
            if (selected.Allowgettarget)
            {
                SetTarget(selected.coordinates, false);
            }
            
                // Rotates the placed tile's "active" child, which must exist, and its "inactive"
                // child only when one is present. The tile's own tilt is unchanged.
                selected.transform.GetChild(0).Find("active").eulerAngles = new Vector3(90, 0, angle);
                if (selected.transform.GetChild(0).Find("inactive"))
                    selected.transform.GetChild(0).Find("inactive").eulerAngles = new Vector3(90, 0, angle);
        }
        
        public void setAttributeValue(int attr, int value)
        {
            // Writes the number as a decimal string, so value 12 becomes "12". attr must be a
            // valid slot index.
            selected.Atributtes[attr] = value.ToString();             
        }
        
        public void SetTarget(Vector2 target, bool updateQmenu)
        {
            
            // Stores the target as "x,y", so (3, 5) becomes "3,5". Start gives the cell at those
            // coordinates the same name, which is how GameObject.Find locates it below.
            string msg = target.x.ToString() + "," + target.y.ToString();
            selected.Atributtes[4] = msg;
            // Grid x maps to world x and grid y to world z, as in Start's placement, and both ends
            // of the line sit at height 0.35.
            Vector3 lineStart = new Vector3(selected.coordinates.x, .35f, selected.coordinates.y);
            Vector3 lineEnd = new Vector3(target.x, .35f, target.y);
            Vector3[] positions = new Vector3[]{ lineStart, lineEnd };
            // Only tiles whose prefab has a "line" child draw the link, but the attribute is
            // stored either way.
            if (selected.transform.GetChild(0).Find("line"))
                selected.transform.GetChild(0).Find("line").GetComponent<LineRenderer>().SetPositions(positions);
            if (updateQmenu)
            {
                QuickMenu.SetTarget(GameObject.Find(msg).transform);
            }
        }
        
        public void SetTileColor(int color)
        {
            // color indexes levelScript.Colors. Update keeps it between 0 and 6 by wrapping.
            Color _color = GameManager.instance.levelScript.Colors[color];
            selected.Atributtes[3] = color.ToString();            
            // The colour goes to the placed tile, the cell's first child, through ApplyColor. The
            // QuickMenu is then reopened with the same call ShowQuickMenu makes.
            selected.transform.GetChild(0).SendMessage("ApplyColor", _color);
            QuickMenu.Open(true, false);
        }
        
        public void ClearSelection()
        {
            // Same as UnselectTile, so it needs a current selection.
            UnselectTile();
        }
        
        public void ShowQuickMenu()
        {
            // Without a selection, the menu stays as it is.
            if (SelectedTile == null)
            {
                return;
            }

            QuickMenu.Open(true, false);
        }
        
        public void HideQuickMenu()
        {
            QuickMenu.Open(false, false);    
        }
        
        // Use this for initialization
        void Start()
        {
            Debug.Log("Start");            
            
            // Builds the board row by row. Each cell is placed at (x, 0, y), named "x,y" so
            // GameObject.Find can locate it from a coordinate string, and added to Tiles in the
            // same order.
            for (int y = 0; y < myGridY; y++)
            {
                for (int x = 0; x < myGridX; x++)
                {
                    GameObject tile = Instantiate(gridPrefab);
                    tile.transform.position = new Vector3(x, 0, y);
                    tile.name = x + "," + y;
                    tile.GetComponent<CTile>().enabled = true;
                    tile.GetComponent<CTile>().coordinates = new Vector2(x, y);
                    tile.transform.parent = transform.Find("grid");
                    Tiles.Add(tile.GetComponent<CTile>());
                    // Removes the prefab's Tile component so CTile handles the cell. Unity's
                    // Destroy takes effect after the current frame's update.
                    Destroy(tile.GetComponent<Tile>());
					// Sizes the collider to 2 by 2 by 0.25, with its centre raised 0.3, for hit
					// tests on the cell.
					tile.GetComponent<BoxCollider> ().size = new Vector3 (2, 2, .25f);
					tile.GetComponent<BoxCollider> ().center = new Vector3 (0, .3f, 0);
                    // Lower rows draw in front: row 0 gets order 0 and row 3 gets -30.
                    tile.transform.GetComponent<SpriteRenderer>().sortingOrder = (y * 10) * -1;                    
                }
            }

            // Every cell is emptied before the first selection, so SelectTile sees an empty board.
            foreach (CTile cell in Tiles)
            {
                cell.SetEmpty();
            }
            // Preselects list index 124, so the board needs at least 125 cells. In editing mode on
            // an empty cell, this only hides the QuickMenu.
            SelectTile(124);
        }
        
        public void NewLevel()
        {
            // Empties the board and clears OpenLevel. LateUpdate then shows the unsaved label,
            // UpdateLevel does nothing, and SaveNewLevel appends at the end of the list.
            foreach (CTile cell in Tiles)
            {
                cell.SetEmpty();
            }
            GameManager.instance.OpenLevel = null;
        }
        
        public void TryLevel()
        {
            // Nothing happens without a TestingLevel to fill.
            if(GameManager.instance.TestingLevel == null)
            {
                return;
            }

            GameManager.instance.TestingLevel.leveldata.Clear();
            List<TileAttr> leveldata = new List<TileAttr>();
            foreach (CTile cell in Tiles)
            {
                // Only cells with a tile name in slot 1 are copied. Slots 0 to 4 go into _pos,
                // _name, _direction, _color and _target, the same mapping UpdateLevel and
                // SaveNewLevel use and LoadCreatedLevel reads back.
                if (cell.Atributtes[1] != "")
                {
                    TileAttr tileAttr = new TileAttr();
                    tileAttr._pos = cell.Atributtes[0];
                    tileAttr._name = cell.Atributtes[1];
                    tileAttr._direction = cell.Atributtes[2];
                    tileAttr._color = cell.Atributtes[3];
                    tileAttr._target = cell.Atributtes[4];
                    leveldata.Add(tileAttr);
                }
            }

            GameManager.instance.TestingLevel.leveldata = new List<TileAttr>(leveldata);
            // Hands over to GameManager once the test level holds the current board.
            GameManager.instance.InitTestMode();
        }
        
        public void SetLevelFavorite(int Level)
        {
            // Level is 1-based, so flipping level 1 toggles StandardLevels[0]. The change stays in
            // memory until a save path writes the list.
            GameManager.instance.StandardLevels [Level - 1].isFavorite = !GameManager.instance.StandardLevels [Level - 1].isFavorite;
        }
        
        public void LoadCreatedLevel(int Level)
        {
            foreach (CTile cell in Tiles)
            {
                cell.SetEmpty();
            }
            // For each stored tile: select its cell, place the prefab with ApplyTile, then restore
            // direction, colour and target on top of ApplyTile's defaults. This relies on
            // SelectTile moving the selection, which does not happen while interactingMode is
            // waitingforTarget.
            foreach (TileAttr tileAttr in GameManager.instance.StandardLevels[Level-1].leveldata)
            {                
                // _pos is used as a GameObject name, so it must equal the "x,y" name Start gave
                // the cell.
                GameObject cellObject = GameObject.Find(tileAttr._pos);
                SelectTile(Tiles.IndexOf(cellObject.GetComponent<CTile>()));
                GameObject tile = ApplyTile(tileAttr._name);                
                // "O" means unrotated and keeps ApplyTile's defaults. For other values, the root
                // keeps its 90 degree tilt and the active and inactive children turn to the
                // direction's angle.
                if (tileAttr._direction != "O")
                {
                    float angle = 0f;
                    switch (tileAttr._direction)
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
                    tile.transform.eulerAngles = new Vector3(90, 0, 0);
                    if (tile.transform.Find("active"))
                    {
                        tile.transform.Find("active").eulerAngles = new Vector3(90, 0, angle);
                    }
                    if (tile.transform.Find("inactive"))
                    {
                        tile.transform.Find("inactive").eulerAngles = new Vector3(90, 0, angle);
                    }
                    selected.Atributtes[2] = tileAttr._direction;
                }
                int colorIndex = 0;
                // TryParse leaves colorIndex at 0 when _color does not parse, so Colors[0] is
                // applied while slot 3 still stores the raw string.
                int.TryParse(tileAttr._color, out colorIndex);
                selected.Atributtes[3] = tileAttr._color;
                tile.SendMessage("ApplyColor", GameManager.instance.levelScript.Colors[colorIndex]);
                if (tileAttr._target != "")
                {
                    // Tutorial tiles store a numeric id, such as "2", which is copied back as is.
                    // Other tiles store "x,y", which is parsed and passed to SetTarget so the line
                    // is redrawn.
                    if (tile.GetComponent<tileUIconfig>().IsTutorial)
                    {
                        int targetID = int.Parse(tileAttr._target);
                        setAttributeValue(4, targetID);                    
                    }
                    else
                    {
                        string[] punto = tileAttr._target.Split(',');
                        int x = int.Parse(punto[0]);
                        int y = int.Parse(punto[1]);
                        Vector2 p = new Vector2(x, y);
                        SetTarget(p, true);
                    }                
                }
                // Called once for each placed tile.
                FindObjectOfType<CameraFollow>().SetCurrentSector(null);
            }
            // Set only after every tile is placed, so LateUpdate shows this level from the next
            // frame.
            GameManager.instance.OpenLevel = Level;
            GameManager.instance.UnPause();
            // Started by name. After 0.03 seconds, selectStart selects the cell holding the start
            // player and points the camera at it.
            StartCoroutine("selectStart");
        }

        /// <summary>
        /// Same replay as the numbered overload, but for a Level object passed in, and it leaves
        /// OpenLevel unchanged.
        /// </summary>
        public void LoadCreatedLevel(Level _level)
        {
            foreach (CTile cell in Tiles)
            {
                cell.SetEmpty();
            }
            foreach (TileAttr tileAttr in _level.leveldata)
            {                
                GameObject cellObject = GameObject.Find(tileAttr._pos);
                SelectTile(Tiles.IndexOf(cellObject.GetComponent<CTile>()));
                GameObject tile = ApplyTile(tileAttr._name);                
                if (tileAttr._direction != "O")
                {
                    float angle = 0f;
                    switch (tileAttr._direction)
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
                    tile.transform.eulerAngles = new Vector3(90, 0, 0);
                    if (tile.transform.Find("active"))
                    {
                        tile.transform.Find("active").eulerAngles = new Vector3(90, 0, angle);
                    }
                    if (tile.transform.Find("inactive"))
                    {
                        tile.transform.Find("inactive").eulerAngles = new Vector3(90, 0, angle);
                    }
                    selected.Atributtes[2] = tileAttr._direction;
                }
                int colorIndex = 0;
                int.TryParse(tileAttr._color, out colorIndex);
                selected.Atributtes[3] = tileAttr._color;
                tile.SendMessage("ApplyColor", GameManager.instance.levelScript.Colors[colorIndex]);
                if (tileAttr._target != "")
                {
                    if (tile.GetComponent<tileUIconfig>().IsTutorial)
                    {
                        int targetID = int.Parse(tileAttr._target);
                        setAttributeValue(4, targetID);                    
                    }
                    else
                    {
                        string[] punto = tileAttr._target.Split(',');
                        int x = int.Parse(punto[0]);
                        int y = int.Parse(punto[1]);
                        Vector2 p = new Vector2(x, y);
                        SetTarget(p, true);
                    }                
                }
                FindObjectOfType<CameraFollow>().SetCurrentSector(null);
            }
            GameManager.instance.UnPause();
            StartCoroutine("selectStart");
        }
        
        public void UpdateLevel()
        {
            if(GameManager.instance.OpenLevel == null)
            {
                return;
            }

            // With OpenLevel 2, the board is written into StandardLevels[1], replacing that
            // level's tiles.
            int _level = GameManager.instance.OpenLevel.Value - 1;
            List<TileAttr> leveldata = new List<TileAttr>();
            foreach (CTile cell in Tiles)
            {
                if (cell.Atributtes[1] != "")
                {
                    TileAttr tileAttr = new TileAttr();
                    tileAttr._pos = cell.Atributtes[0];
                    tileAttr._name = cell.Atributtes[1];
                    tileAttr._direction = cell.Atributtes[2];
                    tileAttr._color = cell.Atributtes[3];
                    tileAttr._target = cell.Atributtes[4];
                    leveldata.Add(tileAttr);
                }
            }
            GameManager.instance.StandardLevels[_level].leveldata = new List<TileAttr>(leveldata);
            
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create replaces any existing file, so the saved file always holds the full
            // list, not just the changed level.
            FileStream file = File.Create(Application.persistentDataPath + "/leveldata.dat");            
            LevelData data = new LevelData();
            data.Levels = new List<Level>(GameManager.instance.StandardLevels);            
            bf.Serialize(file, data);
            file.Close();
            GameManager.instance.UnPause();
        }
        
        public void SaveNewLevel()
        {
            List<TileAttr> leveldata = new List<TileAttr>();
            foreach (CTile cell in Tiles)
            {
                if (cell.Atributtes[1] != "")
                {
                    TileAttr tileAttr = new TileAttr();
                    tileAttr._pos = cell.Atributtes[0];
                    tileAttr._name = cell.Atributtes[1];
                    tileAttr._direction = cell.Atributtes[2];
                    tileAttr._color = cell.Atributtes[3];
                    tileAttr._target = cell.Atributtes[4];
                    leveldata.Add(tileAttr);
                }
            }
            Level level = new Level();
            level.leveldata = new List<TileAttr>(leveldata);
            
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/leveldata.dat");            
            LevelData data = new LevelData();
            // By default the new level is appended after the last one.
            int levelIndex = GameManager.instance.StandardLevels.Count;
            if(GameManager.instance.OpenLevel != null)
            {
                // OpenLevel is 1-based, so open level n sits at index n-1, and inserting at n
                // puts the new entry right after it. With level 3 open, the new level goes to
                // index 3 and becomes level 4. With no open level it is appended.
                levelIndex = GameManager.instance.OpenLevel.Value;
            }
            // The new level is inserted before serializing, so the written file already includes
            // it.
            GameManager.instance.StandardLevels.Insert(levelIndex, level);
            data.Levels = new List<Level>(GameManager.instance.StandardLevels);            
            bf.Serialize(file, data);
            file.Close();
            // Points OpenLevel at the new entry: index 3 becomes level 4, and with 10 levels and
            // none open, index 10 becomes level 11.
            GameManager.instance.OpenLevel = levelIndex + 1;
            GameManager.instance.UnPause();
        }
        
        /// <summary>
        /// Waits 0.03 seconds after a load, then looks for the startplayer, selects its parent cell
        /// and hands its transform to CameraFollow. Without a startplayer, nothing changes.
        /// </summary>
        IEnumerator selectStart()
        {
            yield return new WaitForSeconds(0.03f);
            startplayer start = FindObjectOfType<startplayer>();
            if (start != null)
            {
                SelectTile(Tiles.IndexOf(start.transform.parent.GetComponent<CTile>()));
                FindObjectOfType<CameraFollow>().SetCurrentSector(start.transform);
            }
        }

        public void MoveLevel(int pos)
        {
            if(GameManager.instance.OpenLevel == null)
            {
                return;
            }

            // pos is an offset from the open level. With level 3 open and pos -1, the entry at
            // index 2 is removed and reinserted at index 1, and LoadCreatedLevel(2) reopens it as
            // level 2. The insert index must stay between 0 and the list length after removal.
            Level level = GameManager.instance.StandardLevels [GameManager.instance.OpenLevel.Value - 1];
            GameManager.instance.StandardLevels.RemoveAt (GameManager.instance.OpenLevel.Value - 1);
			GameManager.instance.StandardLevels.Insert (GameManager.instance.OpenLevel.Value - 1 + pos, level);
			LoadCreatedLevel (GameManager.instance.OpenLevel.Value + pos);
			// LoadCreatedLevel has already set OpenLevel to the moved level's new number. Next the
			// DefaultScreen panel is opened and the reordered list is saved.
			Animator anim = GameObject.Find ("Canvas_Screen").transform.Find ("DefaultScreen").GetComponent<Animator> ();
			FindObjectOfType<ScreenManager> ().OpenPanel (anim);
            
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/leveldata.dat");            
            LevelData data = new LevelData();
            data.Levels = new List<Level>(GameManager.instance.StandardLevels);            
            bf.Serialize(file, data);
            file.Close();
        }
        
        public void DeleteLevel(int level)
        {
            if(GameManager.instance.OpenLevel == null)
            {
                return;
            }
            // RemoveAt takes level as a 0-based index, while LoadCreatedLevel reads it as a
            // 1-based number. With level = 2, the third entry is removed and the entry now at
            // index 1 is opened; with level = 0 the new first level is opened.
            GameManager.instance.StandardLevels.RemoveAt(level);
            LoadCreatedLevel(level > 0 ? level : 1);
            // Reopens the DefaultScreen panel, then writes the shortened list over the save file.
            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("DefaultScreen").GetComponent<Animator>();
            FindObjectOfType<ScreenManager>().OpenPanel(anim);
            
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/leveldata.dat");            
            LevelData data = new LevelData();
            data.Levels = new List<Level>(GameManager.instance.StandardLevels);            
            bf.Serialize(file, data);
            file.Close();
        }
        
        void Update()
        {
            // Keyboard editing works only while the ScreenManager's open panel is DefaultScreen.
            if (sc.m_Open.gameObject.name == "DefaultScreen")
			{
            // Letter hotkeys place fixed entries of StandardTilesTypes by index in any mode, so
            // the list needs at least 16 entries for key E.
            if (Input.GetKeyDown(KeyCode.A))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[2]);
            }
            
            if (Input.GetKeyDown(KeyCode.B))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[12]);
            }
            
            if (Input.GetKeyDown(KeyCode.S))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[13]);
            }
            
            if (Input.GetKeyDown(KeyCode.E))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[15]);
            }
            
            if (Input.GetKeyDown(KeyCode.P))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[3]);
            }
            
            if (Input.GetKeyDown(KeyCode.R))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[4]);
            }
            
            if (Input.GetKeyDown(KeyCode.T))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[9]);
            }
            
            if (Input.GetKeyDown(KeyCode.V))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[11]);
            }
            
            if (Input.GetKeyDown(KeyCode.G))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[6]);
            }
            
            if (Input.GetKeyDown(KeyCode.N))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[7]);
            }
            
            if (Input.GetKeyDown(KeyCode.C))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[5]);
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                ApplyTile(GameManager.instance.StandardTilesTypes[10]);
            }
            
            // A return inside these mode branches leaves Update for this frame and skips any later
            // key checks.
            if (interactingMode == interactingType.adding)
            {
                if (Input.GetKeyDown(KeyCode.Backspace))
                {
                    ClearTile();
                }
                
                // The keypad and main Enter keys behave alike: an empty cell gets
                // StandardTilesTypes[0], and a filled one switches to editing.
                if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    if (selected.Empty)
                    {
                        ApplyTile(GameManager.instance.StandardTilesTypes[0]);
                    }                
                else
                    {
                        SetInteractionMode(interactingType.editing);
                    }
                }
                
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    if (selected.Empty)
                    {
                        ApplyTile(GameManager.instance.StandardTilesTypes[0]);
                    }                
                else
                    {
                        SetInteractionMode(interactingType.editing);
                    }
                }
                
                // The row is SelectedTile / myGridX and the column is SelectedTile % myGridX. With
                // myGridX 10 and myGridY 8, index 57 is row 5, column 7; Up moves it to 67, while
                // any index from 70 to 79 stays put.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    if (SelectedTile / myGridX >= myGridY - 1)
                        return;
                    SelectedTile = SelectedTile + myGridX;
                    SelectTileVertical((int)SelectedTile);
                }
                
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    // Row 0, which holds indices 0 to myGridX - 1, cannot move down.
                    if (SelectedTile / myGridX <= 0)
                        return;
                    SelectedTile = SelectedTile - myGridX;
                    SelectTileVertical((int)SelectedTile);
                }
                
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    // Column 0 cannot move left and the last column cannot move right, so the
                    // selection never wraps into a neighbouring row.
                    if (SelectedTile % myGridX <= 0)
                        return;
                    SelectedTile = SelectedTile - 1;
                    SelectTileHorizontal((int)SelectedTile - 1);

                }
                
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (SelectedTile % myGridX >= myGridX - 1)
                        return;
                    SelectedTile = SelectedTile + 1;
                    SelectTileHorizontal((int)SelectedTile + 1);

                }
                
                // Rotation and target picking are refused for tiles whose flags forbid them.
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    if (!selected.AllowRotate)
                        return;
                    RotateTile();
                }
                
                if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    if (!selected.Allowgettarget)
                        return;
                    SetInteractionMode(interactingType.waitingforTarget);
                }   
            }            
            else if (interactingMode == interactingType.editing && selected != null)
            {
                // Up and Down cycle the colour index through 0 to 6 with wrap-around: 6 goes up to
                // 0, and 0 goes down to 6.
                if (selected.isMulticolor)
                {
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        int colorIndex = int.Parse(selected.Atributtes[3]);
                        colorIndex++;
                        if (colorIndex > 6)
                        {
                            colorIndex = 0;
                        }
                        SetTileColor(colorIndex);
                    }
                    
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        int colorIndex = int.Parse(selected.Atributtes[3]);
                        colorIndex--;
                        if (colorIndex < 0)
                        {
                            colorIndex = 6;
                        }
                        SetTileColor(colorIndex);
                    }
                }
                
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    
                    // Left and Right cycle the tile through StandardTilesTypes with wrap-around,
                    // using ReplaceTile. An unknown name gives IndexOf -1, so Left jumps to the
                    // last type and Right to the first.
                    int typeIndex = GameManager.instance.StandardTilesTypes.IndexOf(selected.Atributtes[1]);
                    if (typeIndex > 0)
                    {
                        typeIndex--;
                    }                
                    else
                        typeIndex = GameManager.instance.StandardTilesTypes.Count - 1;
                    ReplaceTile(GameManager.instance.StandardTilesTypes[typeIndex]);

                }
                
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    int typeIndex = GameManager.instance.StandardTilesTypes.IndexOf(selected.Atributtes[1]);
                    typeIndex++;
                    if (typeIndex == GameManager.instance.StandardTilesTypes.Count)
                    {
                        typeIndex = 0;
                    }
                    ReplaceTile(GameManager.instance.StandardTilesTypes[typeIndex]);

                }
                
                if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    if (!selected.AllowRotate)
                        return;
                    RotateTile();
                }
                if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    if (!selected.Allowgettarget)
                        return;
                    SetInteractionMode(interactingType.waitingforTarget);
                }
                
                // Enter switches from editing to adding mode.
                if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
                {
                    SetInteractionMode(interactingType.adding);
                }
            }            
            else if (interactingMode == interactingType.waitingforTarget)
            {
                // Enter ends target picking and returns at once, so the target is not read again
                // this frame.
                if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
                {
                    SetInteractionMode(interactingType.adding);
                    return;
                }
                
				// Slot 4 holds "x,y", written by SetTarget when picking began.
				string[] punto = selected.Atributtes [4].Split (',');
				int x = int.Parse(punto [0]);
				int y = int.Parse(punto [1]);
                string direction = selected.Atributtes[2];
                // Because && binds tighter than ||, this is true for every direction except W and
                // E. N, S and an unrotated "O" tile move the target up and down, while W and E
                // move it left and right.
                if (direction == "N" || direction == "S" || direction != "W" && direction != "E")
                {
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        // Targets stay on the board: y stays within 0 to myGridY - 1, and x within
                        // 0 to myGridX - 1.
                        if (y < myGridY - 1)
                            y += 1;
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        if (y > 0)
                            y -= 1;
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        if (x < myGridX - 1)
                            x += 1;
                    }
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        if (x > 0)
                            x -= 1;
                    }
                }
                
                
                // Runs every frame in this mode, even without a key press, rewriting the same
                // target and re-pointing the QuickMenu.
                Vector2 target = new Vector2(x, y);
                SetTarget(target, true);
            }    
		}
        }
    }
}
