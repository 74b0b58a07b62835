// Stand-in for Unity's platform services: time, application, screen, input, log, PlayerPrefs, Resources, quality and screenshots.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Stubs;

namespace UnityEngine
{
    public static class Time
    {
        public static int captureFramerate { get; set; }
        /// <summary>
        /// Without a capture frame rate, every frame counts as exactly 1/60 s. Unity measures the
        /// real time between frames.
        /// </summary>
        public static float deltaTime { get { return captureFramerate > 0 ? 1f / captureFramerate : 1f / 60; } }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static bool isEditor { get { return false; } }
        public static string version { get; set; } = "";
        public static string persistentDataPath { get; set; } = ".";
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 720 by 1280, whatever the display. Unity reports the
        /// device's real size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>Set by the player: the phone's tilt and one finger.</summary>
    public static class Input
    {
        public static Vector3 acceleration { get; set; }
        static Touch touch;
        static bool down, fresh, released;

        public static int touchCount { get { return down || released ? 1 : 0; } }
        public static Touch GetTouch(int index) { return touch; }
        /// <summary>
        /// Axes always read 0, and the mouse is never pressed and stays at the origin. Unity reads
        /// the real devices.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return 0; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static void Press(float x, float y)
        {
            touch.position = new Vector2(x, y);
            down = true;
            fresh = true;
            released = false;
        }

        public static void Release()
        {
            if (down) released = true;
            down = false;
        }

        internal static void Clear()
        {
            acceleration = Vector3.zero;
            down = fresh = released = false;
        }

        // A new finger is Began for one frame, then Stationary; a lifted one is Ended for one frame.
        internal static void NextFrame()
        {
            if (released && touch.phase == TouchPhase.Ended) released = false;
            touch.phase = released ? TouchPhase.Ended : fresh ? TouchPhase.Began : TouchPhase.Stationary;
            fresh = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(object message)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + "\n");
        }
    }

    /// <summary>A key/value file in the data folder, written on each set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        internal static void Open()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
            // The whole file is rewritten on every set. Unity writes stored keys only at quit or
            // on PlayerPrefs.Save.
            File.WriteAllLines(FilePath, lines);
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string s) ? s : defaultValue;
        }
    }

    /// <summary>The Resources folder beside the program, plus the prefab templates the player registers.</summary>
    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear()
        {
            prefabs.Clear();
            cache.Clear();
        }

        /// <summary>Makes a template loadable as a prefab; it leaves the scene.</summary>
        public static void Register(string path, GameObject template)
        {
            Engine.roots.Remove(template);
            prefabs[path] = template;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string key = path + ":" + type.Name;
            if (cache.TryGetValue(key, out Object found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (File.Exists(file + ".csv")) asset = new TextAsset { text = File.ReadAllText(file + ".csv") };
            else if (File.Exists(file + ".txt")) asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
            else if (File.Exists(file + ".png")) asset = type == typeof(Sprite) ? new Sprite() : Png(File.ReadAllBytes(file + ".png"));
            else if (File.Exists(file + ".json")) asset = Json(File.ReadAllText(file + ".json"), type);
            if (asset != null) asset.name = Path.GetFileName(path);
            cache[key] = asset;
            return asset;
        }

        static Texture2D Png(byte[] data)
        {
            // Width and height are big-endian ints at bytes 16 and 20 of the IHDR chunk.
            int w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            int h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            // Pixels are not decoded. The texture gets the PNG's width and height, but every pixel
            // stays default(Color), unlike Unity, which holds the image.
            return new Texture2D(w, h);
        }

        // A file with no asked type names its script, as Unity's assets do.
        static Object Json(string text, Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type))
            {
                using JsonDocument doc = JsonDocument.Parse(text);
                string script = doc.RootElement.GetProperty("m_Script").GetString();
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = a.GetType(script) ?? type;
                }
            }
            return (Object)JsonSerializer.Deserialize(text, type, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class QualitySettings
    {
        static int level = 1;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class ScreenCapture
    {
        // A 1x1 blank PNG: there is no renderer to read pixels from.
        static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Blank);
        }
    }
}
