// The plain stand-in of the Unity engine (part 6: Time, Debug, Application, Screen, PlayerPrefs, Resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            // Unity smooths this over recent frames; here it is just the raw step.
            smoothDeltaTime = step;
            time += step;
        }

        internal static void Reset()
        {
            deltaTime = smoothDeltaTime = time = 0f;
            frameCount = 0;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    // Every line goes to standard output, EngineHost.Log and Application.logMessageReceived.
    public static class Debug
    {
        public static void Log(object message) { Write("", Str(message), LogType.Log); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", Str(message), LogType.Warning); }
        public static void LogError(object message) { Write("Error: ", Str(message), LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception.ToString(), LogType.Exception); }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(string prefix, string message, LogType type)
        {
            EngineHost.AddLog(prefix + message);
            Application.RaiseLog(message, type);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Listeners always get an empty stack trace here; Unity usually passes one.
        /// </summary>
        internal static void RaiseLog(string condition, LogType type) { logMessageReceived?.Invoke(condition, "", type); }

        public static string persistentDataPath { get { return EngineHost.s_PersistentPath; } }
        public static string temporaryCachePath { get { return EngineHost.s_CachePath; } }
        /// <summary>
        /// Fixed value; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Opens nothing: only records and logs the URL, where Unity hands it to the system.
            EngineHost.AddOpenedUrl(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;

        /// <summary>
        /// Mirrors the window size; Unity's gives the display's resolution.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        /// <summary>
        /// Ignores fullscreen, unlike Unity, which switches the mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        class Entry
        {
            public string Type;
            public string Value;
        }

        static Dictionary<string, Entry> s_Values = new Dictionary<string, Entry>();
        static string s_File;

        internal static void Load()
        {
            s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            s_Values = File.Exists(s_File)
                ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(s_File))
                : new Dictionary<string, Entry>();
        }

        static void Set(string key, string type, string value)
        {
            s_Values[key] = new Entry { Type = type, Value = value };
            // Rewrites the file on every set; Unity writes only on Save or at quit.
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values));
        }

        static string Get(string key, string type)
        {
            return s_Values.TryGetValue(key, out Entry e) && e.Type == type ? e.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }

        // A key missing (or stored as another type) gives 0 and "".
        public static int GetInt(string key)
        {
            string v = Get(key, "int");
            return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Runs only the constructor; Unity's CreateInstance also calls Awake and OnEnable.
        /// </summary>
        internal static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    // Registered prefabs first; then blank sprites and textures, and ScriptableObjects read from
    // Resources/<path>.json next to the program (filled with JsonConvert.PopulateObject).
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (EngineHost.s_Prefabs.TryGetValue(path, out Object asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            Object loaded = null;
            string name = Path.GetFileName(path);
            if (type == typeof(Sprite))
            {
                // Any missing Sprite or Texture2D path gives a blank 100x100 image here; Unity
                // returns null.
                loaded = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D))
            {
                loaded = new Texture2D(100, 100);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    loaded = ScriptableObject.CreateInstance(type);
                    JsonConvert.PopulateObject(File.ReadAllText(file), loaded);
                }
            }
            if (loaded == null) return null;
            loaded.name = name;
            EngineHost.s_Prefabs[path] = loaded;
            return loaded;
        }
    }
}
