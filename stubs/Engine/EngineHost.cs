// The plain stand-in of the Unity engine (part 0: the host, doing Unity's part for the tests and the example).
//
// EngineHost API (the stand-in's own; used only by tests, the example and the other stand-ins):
//   Reset(string dataFolder = null)  destroys every object (DontDestroyOnLoad ones too), clears the scene and
//                                    prefab registries, the log, input, time (0) and frameCount (0); puts
//                                    Application.persistentDataPath/temporaryCachePath under dataFolder (a fresh
//                                    temp folder when null) and reloads PlayerPrefs from there; raises Resetting.
//   Step(float deltaTime = 1/60)     one frame: Start (behaviours not yet started), Update, coroutines, web
//                                    requests complete, Updating, LateUpdate, WaitForEndOfFrame coroutines,
//                                    deferred Destroy (OnDisable, OnDestroy), scene load finishing.
//   Run(seconds, deltaTime = 1/60)   steps frames for that long (waits ~2 ms per frame while HTTP is pending).
//   RunUntil(cond, maxSeconds = 10, deltaTime = 1/60) -> bool   steps until cond() is true (same waiting).
//   RegisterScene(name, build)       SceneManager.LoadScene/LoadSceneAsync(name) destroys the old scene's objects
//                                    (not DontDestroyOnLoad ones) and calls build.
//   RegisterPrefab(path, asset)      what Resources.Load(path) returns. A GameObject (or a component's object)
//                                    becomes a prefab asset: out of the scene, root active, never updated; its
//                                    Instantiate copies are live. Build prefabs inactive (SetActive(false) before
//                                    AddComponent) so their own Awake/OnEnable never run.
//   SetTouches(params Touch[])       the touches of the next frame (cleared after it).
//   SetMouse(position, down, held, up)  mouse button 0; position and held stay, down/up last the next frame.
//   Log, ClearLog()                  every Debug line (also written to standard output).
//   OpenedUrls                       every Application.OpenURL.
//   UrlMap                           url prefix -> replacement, applied to every UnityWebRequest/WWW before it
//                                    is sent (request.url keeps the original); cleared by Reset.
//   AnimatorClipLength               seconds an Animator state takes to reach normalizedTime 1 (default 1).
//   event Resetting, event Updating  raised by Reset, and in each frame after Update and coroutines.
// Messages are called by reflection (private ones too); AddComponent on an active object runs Awake/OnEnable.
// Debug lines are kept as written, warnings/errors/exceptions prefixed "Warning: ", "Error: ", "Exception: "
// (an exception thrown by a message or coroutine is logged and the frame goes on, as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
        internal static readonly Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<Networking.WebOperation> s_Web = new List<Networking.WebOperation>();
        static readonly List<string> s_Log = new List<string>();
        static readonly List<string> s_OpenedUrls = new List<string>();
        internal static string s_PersistentPath;
        internal static string s_CachePath;

        public static event Action Resetting;
        public static event Action Updating;

        public static float AnimatorClipLength { get; set; } = 1f;

        public static Dictionary<string, string> UrlMap { get; } = new Dictionary<string, string>();

        internal static string MapUrl(string url)
        {
            foreach (var pair in UrlMap)
            {
                if (url.StartsWith(pair.Key, StringComparison.Ordinal)) return pair.Value + url.Substring(pair.Key.Length);
            }
            return url;
        }

        public static IReadOnlyList<string> Log { get { lock (s_Log) return s_Log.ToArray(); } }
        public static IReadOnlyList<string> OpenedUrls { get { return s_OpenedUrls; } }

        static EngineHost() { SetDataFolder(null); }

        public static void ClearLog()
        {
            lock (s_Log) s_Log.Clear();
        }

        internal static void AddLog(string line)
        {
            lock (s_Log) s_Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void AddOpenedUrl(string url) { s_OpenedUrls.Add(url); }

        public static void Reset(string dataFolder = null)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null) go.DestroyTree(true);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_Prefabs.Clear();
            s_Scenes.Clear();
            s_Web.Clear();
            s_OpenedUrls.Clear();
            UrlMap.Clear();
            ClearLog();
            AnimatorClipLength = 1f;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
            EventSystems.EventSystem.current = null;
            SetDataFolder(dataFolder);
            Resetting?.Invoke();
        }

        static void SetDataFolder(string dataFolder)
        {
            string root = dataFolder ?? Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
            s_PersistentPath = Path.Combine(root, "persistent");
            s_CachePath = Path.Combine(root, "cache");
            Directory.CreateDirectory(s_PersistentPath);
            Directory.CreateDirectory(s_CachePath);
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        public static void RegisterPrefab(string path, Object asset)
        {
            s_Prefabs[path] = asset;
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go == null || go.m_IsAsset) return;
            MakeAsset(go);
            go.m_ActiveSelf = true;
        }

        static void MakeAsset(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.m_EnabledActive = false;
                }
            }
            go.m_IsAsset = true;
            s_Objects.Remove(go);
            foreach (Transform child in go.transform) MakeAsset(child.gameObject);
        }

        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

        public static void SetMouse(Vector3 position, bool down = false, bool held = false, bool up = false)
        {
            Input.s_MousePosition = position;
            Input.s_Down = down;
            Input.s_Held = held || down;
            Input.s_Up = up;
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);

            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.m_EnabledActive)
                {
                    b.m_Started = true;
                    b.CallMessage("Start");
                }
            }
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_EnabledActive) b.CallMessage("Update");
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.Ready()) co.Advance();
            }
            foreach (Networking.WebOperation op in s_Web.ToArray())
            {
                if (op.TryFinish()) s_Web.Remove(op);
            }
            if (Updating != null)
            {
                foreach (Action handler in Updating.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.m_EnabledActive) b.CallMessage("LateUpdate");
            }
            foreach (Coroutine co in s_Coroutines.Where(c => c.WaitsForEndOfFrame).ToArray())
            {
                if (co.WaitsForEndOfFrame) co.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            for (int pass = 0; pass < 100; pass++)
            {
                var due = s_PendingDestroy.Where(p => p.due <= Time.time).ToList();
                if (due.Count == 0) break;
                s_PendingDestroy.RemoveAll(p => p.due <= Time.time);
                foreach (var p in due) Object.DestroyNow(p.obj);
            }
            SceneManagement.SceneManager.FinishLoad();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Input.EndFrame();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds - deltaTime / 2f; t += deltaTime)
            {
                WaitForNetwork();
                Step(deltaTime);
            }
        }

        public static bool RunUntil(Func<bool> cond, float maxSeconds = 10f, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; ; t += deltaTime)
            {
                if (cond()) return true;
                if (t >= maxSeconds) return false;
                WaitForNetwork();
                Step(deltaTime);
            }
        }

        // Gives real HTTP a moment to answer while a request is pending.
        static void WaitForNetwork()
        {
            if (s_Web.Count > 0) Task.WaitAny(s_Web.Select(op => op.Task).ToArray(), 2);
        }
    }
}
