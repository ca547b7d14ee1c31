// The plain stand-in of the Unity engine (part 14: scenes, built by the host's registered builders).

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static string s_Pending;
        static AsyncOperation s_PendingOp;

        // The scene is switched at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!Known(sceneName)) return;
            s_Pending = sceneName;
            s_PendingOp = null;
        }

        // Reaches progress 0.9 at the end of the next frame; switches on a later frame once
        // allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName)) return null;
            s_Pending = sceneName;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        static bool Known(string sceneName)
        {
            if (EngineHost.s_Scenes.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        internal static void FinishLoad()
        {
            if (s_Pending == null) return;
            AsyncOperation op = s_PendingOp;
            if (op != null && op.m_Progress < 0.9f)
            {
                op.m_Progress = 0.9f;
                return;
            }
            if (op != null && !op.allowSceneActivation) return;
            string name = s_Pending;
            s_Pending = null;
            s_PendingOp = null;
            foreach (GameObject go in EngineHost.s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) go.DestroyTree(true);
            }
            EngineHost.s_Scenes[name]();
            if (op != null)
            {
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
        }

        internal static void Reset()
        {
            s_Pending = null;
            s_PendingOp = null;
        }
    }
}
