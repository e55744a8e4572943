// The host plays Unity's part: the prefabs that the game's scripts instantiate or load from
// Resources, holding just what the scripts look up. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using cubo;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds the prefab objects once, inside the callback handed to Engine.MakeAsset, and keeps
    /// them in static fields for Scenes and for the scripts' settings.
    /// </summary>
    static class Prefabs
    {
        /// <summary>
        /// Each name becomes a resource at "Tiles/&lt;name&gt;/tile" and also fills
        /// GameManager.StandardTilesTypes in this same order. Renaming an entry changes both its
        /// resource path and which branch of MakeTile builds it.
        /// </summary>
        public static readonly string[] TileNames =
        {
            "basic", "carrier", "bot", "push", "rotate", "color", "bridge", "button", "buttonvent",
            "teleporter", "tutorial", "ventilador", "barrier", "startplayer", "elevator", "espinhos"
        };

        /// <summary>
        /// Index i names the cube face pointing along normals[i] in MakeCube: red up, blue down,
        /// green forward, pink back, orange right, yellow left. The same names label the inactive
        /// children of the start tile's twin.
        /// </summary>
        public static readonly string[] ColorNames = { "red", "blue", "green", "pink", "orange", "yellow" };

        /// <summary>In the order of cubo.color: multicolor, red, blue, green, pink, orange, yellow.</summary>
        public static readonly Color[] Colors =
        {
            Color.white, new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.4f, 0.9f), new Color(0.2f, 0.8f, 0.3f),
            new Color(0.95f, 0.5f, 0.8f), new Color(1f, 0.6f, 0.1f), new Color(1f, 0.9f, 0.2f)
        };

        /// <summary>
        /// These stay null until the MakeAsset callback has run. Scenes and the other prefabs read
        /// them afterwards.
        /// </summary>
        public static GameObject GameManager, AudioManager, FXManager, Cube, Cell, LevelButton, EditorLevelButton,
            TileButton, TutorialButton, LevelCreator;

        public static void Register()
        {
            // Order matters: Cube and Cell come first because GridManager takes them, and
            // LevelCreator comes last because it takes Cell as its grid prefab.
            Engine.MakeAsset(() =>
            {
                Cube = MakeCube();
                Cell = MakeCell();
                foreach (string name in TileNames) Engine.RegisterAsset("Tiles/" + name + "/tile", MakeTile(name));
                GameManager = MakeGameManager();
                AudioManager = MakeAudioManager();
                FXManager = MakeFXManager();
                LevelButton = MakeLevelButton(false);
                EditorLevelButton = MakeLevelButton(true);
                TileButton = MakeListButton("TileButton", "SelectTileUI", null);
                TutorialButton = MakeListButton("TutorialButton", "SetAttribute", 4);
                LevelCreator = MakeLevelCreator();
                return 0;
            });
        }

        static GameObject MakeGameManager()
        {
            GameObject g = Obj("GameManager");
            g.Add<GameManager>(m =>
            {
                // Both the testing and the playing level start with an empty tile list rather than
                // null.
                m.StandardTilesTypes = TileNames.ToList();
                m.TestingLevel = new Level { leveldata = new List<TileAttr>() };
                m.PlayingLevelObj = new Level { leveldata = new List<TileAttr>() };
                m.DeepDroper = Obj("DeepDroper", g.transform);
                m.RandoBaseSprites = new List<Sprite> { Blank };
            });
            // GridManager gets its own copy of the colour table. Its GameObjects hold the cube at
            // index 0 and the cell at index 1.
            g.Add<GridManager>(m => { m.Colors = Colors.ToArray(); m.GameObjects = new[] { Cube, Cell }; });
            return g;
        }

        static GameObject MakeAudioManager()
        {
            GameObject g = Obj("AudioManager");
            g.Add<audioManager>(a =>
            {
                a.efxSource = g.Add<AudioSource>();
                a.musicSource = g.Add<AudioSource>();
                // Eighteen effect clips and two music clips, named by index. These counts bound
                // which clip numbers exist, and the click sound in Scenes passes 9.
                a.clips = Enumerable.Range(0, 18).Select(i => new AudioClip { name = "clip" + i }).ToArray();
                a.musics = Enumerable.Range(0, 2).Select(i => new AudioClip { name = "music" + i }).ToArray();
            });
            return g;
        }

        static GameObject MakeFXManager()
        {
            GameObject g = Obj("FXManager");
            // Two effect objects, each a particle system with a one-second lifetime and a
            // Destroyer.
            g.Add<FXManager>(f => f.FX = Enumerable.Range(0, 2).Select(i =>
            {
                GameObject fx = Obj("fx" + i);
                fx.Add<ParticleSystem>(p => p.lifetime = 1f);
                fx.Add<Destroyer>();
                return fx;
            }).ToArray());
            return g;
        }

        /// <summary>The cube: six coloured faces that feel the tile under them, four probes that read the
        /// faces around it, and four arrows for the mouse.</summary>
        static GameObject MakeCube()
        {
            // Tagged "Player", which is the tag the start tile's animator event sends
            // ActiveAutoRotation to.
            GameObject cube = Obj("Cube", tag: "Player");
            Vector3[] normals = { Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward, Vector3.right, -Vector3.right };
            var faces = new List<GameObject>();
            for (int i = 0; i < 6; i++)
            {
                Vector3 n = normals[i];
                // Each face sits half a unit out along its normal, on the surface of the unit
                // cube.
                GameObject face = Obj(ColorNames[i], cube.transform).At(n.x * 0.5f, n.y * 0.5f, n.z * 0.5f);
                face.Add<checkcubeSides>();
                // The trigger box is thin along the normal and wide across it. For up = (0,1,0)
                // the size is (0.6, 0.3, 0.6), so a face reaches past the cube's surface without
                // touching its neighbours.
                face.Box(Vector3.zero, new Vector3(n.x != 0 ? 0.3f : 0.6f, n.y != 0 ? 0.3f : 0.6f, n.z != 0 ? 0.3f : 0.6f), true);
                // Each face has its own inactive "light" sprite child.
                Obj("light", face.transform, active: false).Sprite();
                faces.Add(face);
            }
            // The cube itself gets a solid, non-trigger unit box, unlike its trigger faces.
            cube.Box(Vector3.zero, Vector3.one, false);
            cube.Add<Animator>();
            // Set to spin about Y at speed 90, but disabled until something enables it.
            cube.Add<RotateObject>(r => { r._Y = true; r.speed = 90; r.enabled = false; });

            GameObject target = Obj("TargetPoint", cube.transform);
            target.Add<TargetControl>();
            // The probes sit 0.6 from the centre in the four level directions, just past the
            // cube's half-width of 0.5, as small triggers under TargetPoint.
            GetColor Probe(string name, float x, float z)
            {
                GameObject p = Obj(name, target.transform).At(x, 0, z);
                p.Box(Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f), true);
                return p.Add<GetColor>();
            }
            showCubeColors colors = cube.Add<showCubeColors>(s =>
            {
                s.Color_North = Probe("north", 0, 0.6f);
                s.Color_South = Probe("south", 0, -0.6f);
                s.Color_West = Probe("west", -0.6f, 0);
                s.Color_East = Probe("east", 0.6f, 0);
                s.Holder = target;
            });

            // The arrows start inactive, one unit out in each direction. Each MobileController has
            // exactly one of its four direction flags set.
            GameObject arrows = Obj("MobileController", cube.transform, active: false);
            (string name, float x, float z)[] dirs = { ("north", 0, 1), ("south", 0, -1), ("west", -1, 0), ("east", 1, 0) };
            foreach (var d in dirs)
            {
                GameObject a = Obj(d.name, arrows.transform).At(d.x, 0, d.z);
                a.Box(Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
                a.Add<MobileController>(m => { m.north = d.name == "north"; m.south = d.name == "south"; m.west = d.name == "west"; m.east = d.name == "east"; });
            }

            // Sides follows the ColorNames order. Player starts disabled.
            cube.Add<Player>(p =>
            {
                p.Sides = faces.ToArray();
                p.cubeSpeed = 0.2f;
                p.MobileController = arrows;
                p.TargetPoint = target.transform;
                p.cubecolors = colors;
                p.enabled = false;
            });
            return cube;
        }

        /// <summary>A grid cell: the play-mode Tile and the editor CTile (both disabled), a flat box and a base.</summary>
        static GameObject MakeCell()
        {
            // A cell is a flat 1 × 0.1 × 1 solid box with a sprite, plus a "base" child.
            GameObject cell = Obj("cell");
            cell.Sprite();
            cell.Box(Vector3.zero, new Vector3(1f, 0.1f, 1f), false);
            GameObject baseObj = Obj("base", cell.transform);
            SpriteRenderer baseSprite = baseObj.Sprite();
            // randomizeSprite is pointed at the base child's own renderer, the same one Tile gets
            // as _base.
            baseObj.Add<randomizeSprite>(r => r.obj = baseSprite);
            // Tile and CTile both start disabled on the same cell, so the grid scripts can use one
            // prefab for play and for the editor.
            cell.Add<Tile>(t => { t._base = baseSprite; t.enabled = false; });
            cell.Add<CTile>(t => { t.SpriteOff = Blank; t.SpriteOn = new Sprite { name = "on" }; t.enabled = false; });
            return cell;
        }

        /// <summary>A tile prefab: tileUIconfig, the script of its name and what that script reads.</summary>
        static GameObject MakeTile(string name)
        {
            GameObject t = Obj("tile");
            SpriteRenderer sprite = t.Sprite();
            GameObject active = Obj("active", t.transform);
            GameObject inactive = Obj("inactive", t.transform);
            // A one-element array holding the active child's sprite. It goes to tileUIconfig's
            // order and to each coloured tile script, so all of them share that one renderer.
            SpriteRenderer[] colorObjects = { active.Sprite() };
            inactive.Sprite();
            // Each call adds a new "line" child with a "marker" child whose targetHandler is bound
            // to that line.
            LineRenderer Line()
            {
                LineRenderer line = Obj("line", t.transform).Add<LineRenderer>();
                GameObject marker = Obj("marker", line.transform);
                marker.Sprite();
                marker.Add<targetHandler>(h => h.line = line);
                return line;
            }
            Light LightChild() => Obj("light", t.transform).Add<Light>();
            // It only deactivates the given child. Most coloured tiles start with "active" hidden,
            // while the start tile hides "inactive" instead.
            void States(GameObject on) { on.SetActive(false); }

            // The config's order is the base sprite, then the colour sprite.
            tileUIconfig config = t.Add<tileUIconfig>(c => c.order = new[] { sprite, colorObjects[0] });
            switch (name)
            {
                case "basic": t.Add<basic>(); break;
                case "carrier":
                    t.Add<Animator>(a => a.enabled = false);
                    States(active);
                    t.Add<carrier>(c => { c.line = Line(); c.Handler = t.transform; c.colorObjects = colorObjects; c.ActiveState = active; c.InactiveState = inactive; });
                    // Carrier is both rotatable and takes a target, like bot.
                    config.AllowRotation = config.AllowGetTarget = true;
                    break;
                case "bot":
                    t.Box(Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
                    Obj("body", t.transform).Add<Animator>();
                    Line();
                    t.Add<bot>(b => b._ps = Obj("ps", t.transform).Add<ParticleSystemRenderer>());
                    config.AllowRotation = config.AllowGetTarget = true;
                    break;
                case "push":
                    t.Add<push>();
                    config.AllowRotation = true;
                    break;
                case "rotate":
                    t.Add<Animator>();
                    t.Add<rotate>();
                    break;
                case "color":
                    States(active);
                    t.Add<colortile>(c => { c.ColorActivated = true; c.colorObjects = colorObjects; c.lightEffect = LightChild(); c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "bridge":
                    States(active);
                    t.Add<bridge>(c => { c.colorObjects = colorObjects; c.lightEffect = LightChild(); c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "button":
                    States(active);
                    t.Add<button>(c => { c.colorObjects = colorObjects; c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "buttonvent":
                    States(active);
                    t.Add<buttonvent>(c => { c.colorObjects = colorObjects; c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "teleporter":
                    States(active);
                    t.Add<teleporter>(c => { c.colorObjects = colorObjects; c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "tutorial":
                    States(active);
                    t.Add<tutorial>(c =>
                    {
                        // The three texts a tutorial tile can show. The editor's tutorial buttons
                        // call SetAttribute with 4.
                        c.tutorials = new[] { "Roll the cube with the arrow keys.", "Land on a colour tile with that colour face down.", "Pick up every colour, then roll back to the start." };
                        c._textholder = Label(active.transform, "text");
                        c.ActiveState = active;
                        c.InactiveState = inactive;
                    });
                    config.IsTutorial = true;
                    break;
                case "ventilador":
                    GameObject helix = Obj("helix", t.transform);
                    SpriteRenderer helixSprite = helix.Sprite();
                    RotateObject rot = helix.Add<RotateObject>(r => { r._Z = true; r.speed = 360; });
                    t.Add<ventilador>(v => { v.rot = rot; v.helix = new Renderer[] { helixSprite }; });
                    config.AllowRotation = true;
                    break;
                case "barrier":
                    t.Box(Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f), false);
                    t.Add<barrier>();
                    break;
                case "startplayer":
                    // When "over" is set on the active child's animator, ActiveAutoRotation goes
                    // to objects tagged "Player", which is the cube.
                    active.Add<Animator>(a => a.events.Add(new AnimatorEvent { parameter = "over", method = "ActiveAutoRotation", receiverTag = "Player" }));
                    States(inactive);
                    // The twin sits half a unit behind the tile, with one hidden sprite per face
                    // colour. Its animator calls iniTialize on an empty parameter, and SwitchCube
                    // and ApplyRootMotion on "playing".
                    GameObject twin = Obj("double", t.transform).At(0, 0, -0.5f);
                    foreach (string c in ColorNames) Obj(c, twin.transform, active: false).Sprite();
                    twin.Add<Animator>(a => a.events.AddRange(new[]
                    {
                        new AnimatorEvent { parameter = "", method = "iniTialize" },
                        new AnimatorEvent { parameter = "playing", method = "SwitchCube" },
                        new AnimatorEvent { parameter = "playing", method = "ApplyRootMotion" }
                    }));
                    twin.Add<PlayerDoube>();
                    // The start tile's target point lies three units behind it.
                    t.Add<startplayer>(s => { s.ActiveState = active; s.InactiveState = inactive; s._playerDouble = twin; s.target = Obj("target", t.transform).At(0, 0, -3f); });
                    break;
                case "elevator":
                    States(active);
                    t.Add<Animator>();
                    t.Box(Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f), false);
                    t.Add<elevator>(c => { c.colorObjects = colorObjects; c.ActiveState = active; c.InactiveState = inactive; });
                    break;
                case "espinhos": t.Add<espinhos>(); break;
            }
            return t;
        }

        /// <summary>
        /// The editor variant first loads the created level and then returns to the last screen, in
        /// that order. The play variant calls playLevel on its LevelButton.
        /// </summary>
        static GameObject MakeLevelButton(bool editor)
        {
            GameObject g = Obj(editor ? "EditorLevelButton" : "LevelButton", ui: true);
            g.Add<LevelButton>(b =>
            {
                GameObject text = Obj("text", g.transform);
                text.Add<Renderer>();
                b.text = text.Add<TextMesh>();
                b._base = new[] { Obj("base", g.transform).Sprite() };
                b.ActiveColor = Color.white;
                b.InactiveColor = Color.gray;
                b.isLevelCreator = editor;
            });
            UIButton ui = g.Add<UIButton>();
            Button button = g.Add<Button>();
            if (editor)
            {
                button.onClick.AddCall(ui, "LoadCreatedLevel");
                button.onClick.AddCall(ui, "OpenLasScreen");
            }
            else button.onClick.AddCall(g.GetComponent<LevelButton>(), "playLevel");
            return g;
        }

        /// <summary>A button of the editor's tile bar or tutorial list: UIButton, Image, Button, label and image.</summary>
        static GameObject MakeListButton(string name, string method, object arg)
        {
            // The tile bar's buttons call SelectTileUI with no argument, and the tutorial list's
            // call SetAttribute with 4. Each has a "label" text and an "Image" child.
            GameObject g = Obj(name, ui: true);
            UIButton ui = g.Add<UIButton>(u => { u.ActiveColor = Color.cyan; u.InActiveColor = Color.white; });
            g.Add<Image>();
            g.Add<Button>().onClick.AddCall(ui, method, arg);
            Label(g.transform, "label");
            Obj("Image", g.transform, ui: true).Add<Image>();
            return g;
        }

        static GameObject MakeLevelCreator()
        {
            // The editor's prefab: an empty "grid" child, a quick menu and two labels, with a 15 ×
            // 15 grid of Cell.
            GameObject g = Obj("LevelCreator");
            Obj("grid", g.transform);
            GameObject menu = Obj("QuickMenu", g.transform);
            (string name, string method, object arg)[] calls =
            {
                ("Done", "SetInteractionMode", "adding"), ("Refresh", "ShowQuickMenu", null),
                ("Multicolor", "AplyColor", 0), ("Red", "AplyColor", 1), ("Edit", "SetInteractionMode", "editing"),
                ("Rotate", "RotateTile", null), ("Target", "SetTarget", null), ("Add", "ReplaceSelectedTile", null),
                ("ConfirmTarget", "SetInteractionMode", "adding")
            };
            // Each quick-menu button gets its own UIButton and calls one method with its argument.
            // For example, "Red" calls AplyColor with 1, the index of red in Colors, and
            // "Multicolor" calls it with 0. The array order becomes quickmenu.Buttons.
            var buttons = calls.Select(c =>
            {
                GameObject b = Obj(c.name, menu.transform, ui: true);
                b.Add<Button>().onClick.AddCall(b.Add<UIButton>(), c.method, c.arg);
                return b;
            }).ToArray();
            g.Add<LevelCreator>(c =>
            {
                c.myGridX = 15;
                c.myGridY = 15;
                c.gridPrefab = Cell;
                c.QuickMenu = menu.Add<quickmenu>(q => q.Buttons = buttons);
                // The favourite and level indicators are plain text labels; Game.Status prints the
                // level one.
                c.FavoriteIndicator = Label(g.transform, "FavoriteIndicator");
                c.LevelIndicator = Label(g.transform, "LevelIndicator");
            });
            return g;
        }
    }
}
