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
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            smoothDeltaTime = deltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = smoothDeltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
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
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", Str(message), LogType.Warning); }
        public static void LogError(object message) { Write("Error: ", Str(message), LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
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
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, LogType type) { logMessageReceived?.Invoke(condition, "", type); }

        public static string persistentDataPath { get { return EngineHost.s_PersistentPath; } }
        public static string temporaryCachePath { get { return EngineHost.s_CachePath; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.archery"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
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

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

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
            Save();
        }

        static string Get(string key, string type)
        {
            return s_Values.TryGetValue(key, out Entry e) && e.Type == type ? e.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        public static void Save() { File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values)); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    // Registered prefabs first; then blank sprites and textures, and ScriptableObjects read from
    // Resources/<path>.json next to the program (filled with JsonConvert.PopulateObject).
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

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
