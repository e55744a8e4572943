// The host plays Unity's part: it starts the game, turns typed commands into input and frames, and
// prints one status line after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using cubo;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds the run's log and drives the engine. Start sets everything up, Run turns one command
    /// into input and frames, and Status reports the result.
    /// </summary>
    public static class Game
    {
        /// <summary>Every log line of this run, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// The Debug sink set up in Start reads this field on every line. Replacing it at any time
        /// redirects both log lines and the host's own messages, while Log keeps collecting
        /// regardless.
        /// </summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>
        /// The engine and log are reset first, so a second Start in the same process begins from
        /// nothing. The data folder exists before any scene loads. Prefabs are registered before
        /// scenes because scene builders such as Loading read the Prefabs fields.
        /// </summary>
        public static void Start(string dataDir)
        {
            Engine.Reset();
            Log.Clear();
            Directory.CreateDirectory(dataDir);
            // Stored as a full path, so a relative folder such as "save" is resolved once against
            // the current directory.
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            UnityEngine.Debug.output = line => { Log.Add(line); Print(line); };
            Prefabs.Register();
            Scenes.Register();
            Engine.LoadScene("loading");
        }

        public static bool Quit => Application.quitRequested;

        /// <summary>
        /// Stops early as soon as a quit is requested. A count of zero or less runs no frame.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++) Engine.Step();
        }

        /// <summary>Runs one command (see README) and returns the status line after it.</summary>
        public static string Run(string line)
        {
            // Splits at the first space only. For example, "mouse 10 20" gives ["mouse", "10 20"],
            // so the argument keeps its own spaces. A blank line or one starting with # runs no
            // frame and just reports.
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return Status();
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                // Press and release fall on separate frames, two frames in all, so scripts that
                // look for a key going down and a key going up each see one frame of it.
                case "key":
                    Input.Press(Key(arg)); Frames(1);
                    Input.Release(Key(arg)); Frames(1);
                    break;
                // "down" and "up" split a key press, so the key can be held across other commands
                // in between.
                case "down": Input.Press(Key(arg)); Frames(1); break;
                case "up": Input.Release(Key(arg)); Frames(1); break;
                case "mouse":
                    // Expects two numbers such as "320 240", parsed with the invariant culture so
                    // "0.5" reads the same everywhere. The z coordinate is always 0.
                    float[] xy = arg.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                    Frames(1);
                    break;
                case "scroll": Input.Scroll(float.Parse(arg, CultureInfo.InvariantCulture)); Frames(1); break;
                case "click": Click(arg); break;
                case "set": Set(arg); break;
                // Seconds are turned into a rounded frame count. With a frame length of 0.02,
                // "wait 0.5" would run 25 frames, and a wait shorter than half a frame runs none.
                case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameLength)); break;
                default: Print("unknown command: " + parts[0]); break;
            }
            return Status();
        }

        /// <summary>
        /// Case-insensitive, so "uparrow" and "UpArrow" both give the same key. A name that is not
        /// a KeyCode throws.
        /// </summary>
        static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

        /// <summary>The active object at PATH: its first part names a root object, the rest a path below it.</summary>
        public static GameObject Find(string path)
        {
            // For example, "Canvas_Screen/DefaultScreen/Play" gives the root name "Canvas_Screen"
            // and the child path "DefaultScreen/Play". The first active root with that name wins,
            // and null comes back if the root, the child or any parent on the way is inactive.
            string[] parts = path.Split('/', 2);
            GameObject root = Engine.Roots.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
            Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        /// <summary>
        /// A Button is invoked directly, and only when it is both interactable and enabled, but one
        /// frame runs either way. Any other object gets OnMouseDown and OnMouseUp with the left
        /// mouse button held over one frame between them, then two frames in all.
        /// </summary>
        static void Click(string path)
        {
            GameObject target = Find(path);
            if (target == null) { Print("nothing active at " + path); return; }
            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable && button.enabled) button.onClick.Invoke();
                Frames(1);
                return;
            }
            Input.Press(KeyCode.Mouse0);
            target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Frames(1);
            target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            Input.Release(KeyCode.Mouse0);
            Frames(1);
        }

        static void Set(string arg)
        {
            // The last space separates the path from the value, so
            // "Canvas_Screen/Options_Screen/Music 0.5" sets that slider to 0.5. With no space at
            // all, the target stays null and the message is printed.
            int space = arg.LastIndexOf(' ');
            GameObject target = space < 0 ? null : Find(arg.Substring(0, space));
            string value = space < 0 ? "" : arg.Substring(space + 1);
            if (target == null) { Print("nothing active at " + arg); return; }
            // A Slider takes a float and a Toggle takes "true" or "false". A target with neither
            // is left as it is, but still gets its frame.
            if (target.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
            Frames(1);
        }

        /// <summary>The scene and open panel; in play lives, colours, the cube's cell and the colour under it;
        /// in the editor the level indicator, the selected cell's attributes and the interaction mode.</summary>
        public static string Status()
        {
            // The panel shows "-" when there is no ScreenManager or nothing is open.
            string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            ScreenManager screens = UnityEngine.Object.FindFirstObjectByType<ScreenManager>();
            string status = "[" + scene + "] panel=" + (screens != null && screens.m_Open != null ? screens.m_Open.name : "-");
            GameManager gm = GameManager.instance;
            // The play details appear only in the game and test scenes. The colour count is shown
            // out of six, the number of cube faces.
            if ((scene == "game" || scene == "testmode") && gm != null)
            {
                Player player = UnityEngine.Object.FindFirstObjectByType<Player>();
                Tile tile = player != null ? player.ActualTile : null;
                status += " lives=" + gm.lifes + " colours=" + gm.ActivedColors.Count + "/6"
                    + " cell=" + (tile != null ? tile.coordinates.x + "," + tile.coordinates.y : "-")
                    + " on=" + (player != null && player.topColor != "" ? player.topColor : "-");
            }
            // The editor details read the selected CTile's attribute list, joined with "|", or "-"
            // when no cell is selected.
            if (scene == "buildmode" && LevelCreator.instance != null)
            {
                LevelCreator lc = LevelCreator.instance;
                CTile sel = lc.selected;
                status += " level=\"" + lc.LevelIndicator.text + "\""
                    + " cell=" + (sel != null ? "[" + string.Join("|", sel.Atributtes) + "]" : "-")
                    + " mode=" + lc.interactingMode;
            }
            return status;
        }
    }
}
