// Stand-in for UnityEngine's services and plain components: Time, Input, Screen, Camera,
// Application, Debug, PlayerPrefs, SystemInfo, Resources, sprites, audio, Animator, Canvas, GUI and
// the Android bridge. Sound, pages and Android calls are printed instead of played or opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, frameClock, fixedClock, fixedPending;
        public static float timeScale = 1;
        public static float deltaTime;
        public const float fixedDeltaTime = 0.02f;
        /// <summary>Scaled game time; inside FixedUpdate and physics messages, the fixed step's time.</summary>
        public static float time { get { return (float)now; } }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        /// <summary>True for the frame of the key press.</summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        /// <summary>
        /// The fullscreen argument is ignored here, while Unity also switches the window mode with
        /// it; width and height change at once.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main { get { return Player.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

        /// <summary>
        /// Unlike Unity, this treats the camera as orthographic and unrotated, and returns p.z as
        /// the world z rather than as a distance from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>Set by Quit; the player stops taking commands.</summary>
        public static bool isQuitting;
        public static void OpenURL(string url) { Console.WriteLine("[browser] " + url); }
        public static void Quit() { isQuitting = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name, not a per-device identifier as Unity does.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>
    /// Serves what example/ registers by path, and the files under root: a file is an asset named
    /// by its file name, a folder a sprite sheet (or clip list) of its files.
    /// </summary>
    public static class Resources
    {
        public static string root = "Resources";
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object registered)) return registered as T;
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            return file == null ? null : Asset<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f.Length).ThenBy(f => f, StringComparer.Ordinal).Select(Asset<T>).ToArray();
        }

        static T Asset<T>(string file) where T : Object
        {
            string key = typeof(T).Name + ":" + file;
            if (!assets.TryGetValue(key, out Object asset))
            {
                // Only the file's name is used: the asset is a bare instance of T and the file's
                // contents are never read, whereas Unity loads the asset's data.
                assets[key] = asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = Path.GetFileNameWithoutExtension(file);
            }
            return (T)asset;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        /// <summary>
        /// The texture and pivot are ignored; only the rect is kept, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { Console.WriteLine("[audio] " + clip.name); }
        public void Stop() { Console.WriteLine("[audio] stop " + clip.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("[audio] " + clip.name); }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools;
        public void SetBool(string name, bool value) { (bools ??= new Dictionary<string, bool>())[name] = value; }
    }

    public class Canvas : Behaviour { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The labels drawn in the last frame's OnGUI.</summary>
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// Only the text is recorded: position and style are ignored, and nothing is drawn, unlike
        /// Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    /// <summary>No Android device: each call is printed, and objects stand for what Java returns.</summary>
    public class AndroidJavaObject
    {
        readonly string name;
        public AndroidJavaObject(string className, params object[] args) : this(className) { Print("new " + className, args); }
        protected internal AndroidJavaObject(string name) { this.name = name; }

        static void Print(string call, object[] args) { Console.WriteLine("[android] " + call + "(" + string.Join(", ", args) + ")"); }

        public void Call(string method, params object[] args) { Print(name + "." + method, args); }
        public T Call<T>(string method, params object[] args) { Print(name + "." + method, args); return Result<T>(name + "." + method + "()"); }
        public T CallStatic<T>(string method, params object[] args) { return Call<T>(method, args); }
        public T GetStatic<T>(string field) { return Result<T>(name + "." + field); }

        static T Result<T>(string value)
        {
            return typeof(T) == typeof(string) ? (T)(object)value : (T)(object)new AndroidJavaObject(value);
        }

        public override string ToString() { return name; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
