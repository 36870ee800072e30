// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, SystemInfo, Screen, Input,
// PlayerPrefs, GUIUtility's clipboard, Gizmos and async operations. Not Unity: a plain stand-in; the
// host (EngineHost) sets the input, the screen and the clipboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed length of a frame in seconds; the host may change it.</summary>
        public static float frameStep = 1f / 60f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Shares frameStep with deltaTime, so setting fixedDeltaTime here also changes the length
        /// of every frame, while in Unity it sets only the physics step.
        /// </summary>
        public static float fixedDeltaTime { get { return frameStep; } set { frameStep = value; } }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance() { deltaTime = frameStep * timeScale; time += deltaTime; frameCount++; }
        internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; timeScale = 1f; frameStep = 1f / 60f; }
    }

    public static class Debug
    {
        static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        /// <summary>
        /// Writes only when UNITY_LOG is "1", unlike Unity, which always logs; LogWarning does the
        /// same, while LogError always writes.
        /// </summary>
        public static void Log(object message) { if (verbose) Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (verbose) Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e)
        {
            EngineHost.Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            string path = string.IsNullOrEmpty(v) ? fallback : v;
            Directory.CreateDirectory(path);
            return path;
        }
        static string Home { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".advent-calendar"); } }
        /// <summary>UNITY_PERSISTENT_DATA_PATH, by default ~/.advent-calendar/data.</summary>
        public static string persistentDataPath { get { return Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Home, "data")); } }
        /// <summary>UNITY_TEMPORARY_CACHE_PATH, by default ~/.advent-calendar/cache.</summary>
        public static string temporaryCachePath { get { return Setting("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Home, "cache")); } }
        public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        /// <summary>
        /// Fixed at LinuxPlayer whatever machine runs it, unlike Unity, which reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static string version = "1.0";
        /// <summary>The URLs the game asked to open, kept for the host to read.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        /// <summary>
        /// Only records the URL for the host and opens nothing, unlike Unity, which hands it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        /// <summary>
        /// Only raises quitRequested, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class SystemInfo
    {
        /// <summary>Desktop; only a test's own call may change it.</summary>
        public static DeviceType deviceType = DeviceType.Desktop;
    }


    [Serializable]
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        static Rect? safe;
        /// <summary>The display's modes, smallest first; the host may set them.</summary>
        public static Resolution[] resolutions = DefaultResolutions();
        public static Rect safeArea { get { return safe ?? new Rect(0f, 0f, width, height); } set { safe = value; } }
        static Resolution[] DefaultResolutions()
        {
            int[,] sizes = { { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1366, 768 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 }, { 1920, 1200 } };
            var list = new List<Resolution>();
            for (int i = 0; i < sizes.GetLength(0); i++) list.Add(new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 });
            return list.ToArray();
        }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        /// <summary>
        /// The refresh rate is ignored here, while Unity asks the display for it.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
        internal static void Reset()
        {
            width = 1920; height = 1080; fullScreen = true; safe = null; resolutions = DefaultResolutions();
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        LeftCommand, RightCommand, Mouse0, Mouse1, Mouse2, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], previousButtons = new bool[3];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;

        internal static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        internal static void SetButton(int button, bool down) { buttons[button] = down; }
        internal static void EndFrame()
        {
            previousKeys.Clear(); previousKeys.UnionWith(keys);
            Array.Copy(buttons, previousButtons, 3);
            axes.Remove("Mouse ScrollWheel");
        }
        internal static void Reset()
        {
            keys.Clear(); previousKeys.Clear(); axes.Clear(); touchList.Clear();
            for (int i = 0; i < 3; i++) { buttons[i] = false; previousButtons[i] = false; }
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !previousKeys.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        /// <summary>
        /// Takes KeyCode member names, case-insensitive, unlike Unity's input names such as "left
        /// shift" or "up", which throw here.
        /// </summary>
        static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        public static bool anyKey { get { return keys.Count > 0 || buttons.Any(b => b); } }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !previousButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && previousButtons[button]; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
    }

    /// <summary>PlayerPrefs, kept in a JSON file in persistentDataPath so they last across a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null;
                    values = values ?? new Dictionary<string, object>();
                }
                return values;
            }
        }
        /// <summary>Drops what is held in memory, so the next read comes from the file, as after a restart.</summary>
        public static void Reload() { values = null; }
        /// <summary>
        /// Writes the whole file on every Set, unlike Unity, which keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class GUIUtility
    {
        /// <summary>The system clipboard; the host sets it.</summary>
        public static string systemCopyBuffer = "";
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Jumps from 0 straight to 1, unlike Unity, which reports intermediate progress while
        /// loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            // Runs only the constructor, unlike Unity, which also calls Awake and OnEnable on the
            // new ScriptableObject.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
