// Stand-in for the Unity engine's runtime services: Time, Input, Camera, Debug, Application,
// Resources, JsonUtility, PlayerPrefs and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)now; } }

        /// <summary>
        /// Each frame counts one fixed Engine.step however long it really took, where Unity
        /// measures the frame.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = Engine.step;
            deltaTime = Engine.step * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            timeScale = 1;
            deltaTime = 0;
            unscaledDeltaTime = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Set by the host for a frame: Began, Moved and Ended last one frame.</summary>
    public static class Input
    {
        static readonly List<Touch> fingers = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return fingers.ToArray(); } }

        /// <summary>
        /// Keys are cleared at every frame's end, so this is true only in the frame of the press,
        /// while Unity keeps it true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>One finger: a touch there (Began), a drag to there (Moved) or a lift (Ended).</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            fingers.Clear();
            fingers.Add(new Touch { phase = phase, position = position });
            mousePosition = position;
        }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void ClearTouches() { fingers.Clear(); }

        internal static void EndFrame()
        {
            keys.Clear();
            for (int i = fingers.Count - 1; i >= 0; i--)
            {
                Touch t = fingers[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    fingers.RemoveAt(i);
                }
                else
                {
                    t.phase = TouchPhase.Stationary;
                    fingers[i] = t;
                }
            }
        }
    }

    /// <summary>Orthographic, size 10, on a 1080x1920 screen.</summary>
    public class Camera : Behaviour
    {
        public const int screenWidth = 1080;
        public const int screenHeight = 1920;

        public float orthographicSize = 10;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !go.activeInHierarchy)
                        continue;
                    if (go.CompareTag("MainCamera"))
                        return c;
                    // An untagged camera is the fallback here, where Unity gives null when no
                    // enabled camera carries the MainCamera tag.
                    first = first ?? c;
                }
                return first;
            }
        }

        /// <summary>
        /// The camera's rotation is ignored here, where Unity applies it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / screenHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - screenWidth / 2f) * unit, c.y + (p.y - screenHeight / 2f) * unit, c.z + p.z);
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();

        public static void Log(object message)
        {
            if (logger.logEnabled)
                Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>Prints the address instead of opening it.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/&lt;path&gt;.json beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields.</summary>
        public static T FromJson<T>(string json)
        {
            // Only public fields are filled, where Unity also fills private fields marked
            // SerializeField.
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>Kept in a file, so values survive a restart of the program.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, int> values;

        /// <summary>The file the values live in; tests point it at a temp file.</summary>
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every set writes the file at once, where Unity writes on Save or on quitting.
            Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Runs at the start of the next frame; an unknown name throws here.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
