// Stand-in for the Unity engine: time, input, scenes, resources, the application, the screen and
// the log, as the game's scripts call them. The host sets input and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble { get; private set; }
        internal static void Advance(float frame) { deltaTime = frame * timeScale; timeAsDouble += deltaTime; }
        internal static void Reset() { timeScale = 1f; deltaTime = 0; timeAsDouble = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Return, Escape, Menu,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F2, F3, F4, RightControl,
        Mouse0, Mouse1, Mouse2, Joystick1Button0
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static float scroll;
        public static Vector3 mousePosition;
        /// <summary>
        /// No touch input exists here: touchSupported is always false and touchCount is always 0,
        /// unlike Unity on touch devices. As a result, GetTouch throws for every index.
        /// </summary>
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));

        /// <summary>Host side: a key goes down (held from now on) or up, for the coming frame.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void Scroll(float value) => scroll = value;
        internal static void EndFrame() { down.Clear(); up.Clear(); scroll = 0; }
        internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(KeyByName(name));
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// Only the scroll wheel axis reads input here, and every other name gives 0. Unity reads
        /// configured axes such as Horizontal and throws an ArgumentException for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0f;

        static KeyCode KeyByName(string name) => name switch
        {
            "up" => KeyCode.UpArrow,
            "down" => KeyCode.DownArrow,
            "left" => KeyCode.LeftArrow,
            "right" => KeyCode.RightArrow,
            "return" => KeyCode.Return,
            "escape" => KeyCode.Escape,
            _ => Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown")
        };
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer, WebGLPlayer }

    public static class Application
    {
        public static string persistentDataPath = ".";
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine. Unity reports the platform the player
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) => output(message?.ToString() ?? "Null");
        public static void LogError(object message) => output("ERROR: " + message);
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public static class Resources
    {
        /// <summary>The asset the host registered under path, else Resources/path.bytes beside the program as a TextAsset.</summary>
        public static Object Load(string path)
        {
            if (Engine.assets.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
            return File.Exists(file) ? new TextAsset { name = path, bytes = File.ReadAllBytes(file) } : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(Engine.SceneName(sceneBuildIndex));
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
