// Stand-in for the engine's services: Time, Input (with stand-in-only setters so that the start and
// the tests can press keys and move the mouse as a player would), PlayerPrefs in memory, Application
// (persistentDataPath settable), Debug to the console, Cursor, Screen, Resources (a registry the start
// and tests fill, since prefabs are engine assets), Camera, and the scene manager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool anyDown;

        public static Vector2 mouseScrollDelta { get; set; }

        // Stand-in only: press a key (down this frame, held until released), release it, set an axis for a frame.
        public static void Press(KeyCode key) { if (held.Add(key)) { down.Add(key); anyDown = true; } }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static IEnumerable<Event> GuiEvents()
        {
            foreach (KeyCode k in down.ToList())
                yield return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6
                    ? new Event { type = EventType.MouseDown, button = k - KeyCode.Mouse0 }
                    : new Event { type = EventType.KeyDown, keyCode = k };
            yield return new Event { type = EventType.Repaint };
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); axes.Clear(); anyDown = false; mouseScrollDelta = Vector2.zero; }
        internal static void Reset() { EndFrame(); held.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        /// <summary>
        /// Reads only a value set with SetAxis this frame; held keys never feed it, while Unity's
        /// input axes follow their mapped keys and smooth over time.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => anyDown;

        /// <summary>
        /// Names are matched against KeyCode members, so Unity key names with spaces such as "left
        /// shift" give None and read false here, where Unity throws for an unknown name.
        /// </summary>
        static KeyCode KeyOf(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : name.Length == 1 && Enum.TryParse(name.ToUpperInvariant(), out k) ? k : KeyCode.None;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    /// <summary>The GUI event that OnGUI is called for: one per key or mouse button pressed this frame, then a repaint.</summary>
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Save does nothing, so they are gone when the process
        /// ends, unlike Unity, which keeps them on disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public static class Application
    {
        /// <summary>Settable in the stand-in: the folder that the start or a test gives for the save.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
        public static bool isPlaying => true;
        public static string version { get; set; } = "1.0";
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: registers an asset (a prefab GameObject becomes an asset, out of the scene) under a path.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go && !go.isAsset)
            {
                if (go.activeInHierarchy) go.RunDeactivation();
                go.isAsset = true;
                go.activeSelfValue = true;
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) GameObject.all.Remove(t.gameObject);
            }
            assets[path] = asset;
        }
        internal static void Clear() => assets.Clear();

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Frees nothing and returns a new operation, unlike Unity, which unloads assets that are
        /// no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public partial class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>
        /// Ignores the viewport point and always returns the camera's forward ray, where Unity
        /// casts through the given point of the view.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
        /// <summary>
        /// Ignores the x and y of the screen point and gives the spot position.z ahead along the
        /// camera's forward axis.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.forward * position.z;
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal class Marker { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: the build list of scene names, by build index.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        static Scene active = new Scene { name = "", buildIndex = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// A name not in BuildScenes still loads here, with build index -1, where Unity logs an
        /// error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => Load(new Scene { name = sceneName, buildIndex = BuildScenes.IndexOf(sceneName) });
        /// <summary>
        /// An index past the end of BuildScenes loads a scene named with an empty string, where
        /// Unity reports an error instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Load(new Scene { name = sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : "", buildIndex = sceneBuildIndex });
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }

        /// <summary>As in the engine, the scene changes on the next frame, after the caller's frame has run to its end.</summary>
        static void Load(Scene scene) => EngineLoop.Post(() => LoadNow(scene));

        static void LoadNow(Scene scene)
        {
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) Object.DestroyImmediate(go);
            Scene old = active;
            active = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, scene);
        }

        internal static void Reset()
        {
            active = new Scene { name = "", buildIndex = 0 };
            sceneLoaded = null; activeSceneChanged = null;
        }
    }
}
