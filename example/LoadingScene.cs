using System;
using Casual;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The loading scene as the host builds it: LoadingManager with its bar, Canvas/CasualLoading
    /// with CasualLogin and its prefabs, the psnotice object; and the casual canvas with the
    /// common popups that Resources holds.
    /// </summary>
    public static class LoadingScene
    {
        public static LoadingManager Build(string serverUrl)
        {
            GameObject loading = Asset("LoadingManager");
            LoadingManager manager = loading.AddComponent<LoadingManager>();
            manager.loadingImg = C<Image>(loading, "Bar");
            GameObject notice = Asset("psnotice");
            notice.AddComponent<psnotice>();
            Casual(serverUrl, notice);
            loading.SetActive(true);
            return manager;
        }

        /// <summary>
        /// Canvas/CasualLoading with CasualLogin and the prefabs it creates.
        /// </summary>
        public static CasualLogin Casual(string serverUrl, GameObject psnotice)
        {
            GameObject canvas = Asset("Canvas");
            CasualLogin login = C<CasualLogin>(canvas, "CasualLoading");
            login.nativeBridgeObj = Prefab("Casual/NativeBridge", With<NativeBridge>());
            login.consoleObj = Prefab("Casual/Console", With<Console>());
            GameObject request = Asset("Request");
            Request r = request.AddComponent<Request>();
            r.DEBUG_URL = r.RELEASE_URL = serverUrl;
            login.httpRequest = Prefab("Casual/Request", request);
            login.nativeDotObj = Prefab("Casual/NativeDot", With<NativeDot>());
            login.activityEntryObj = Prefab("Casual/ActivityEntry", With<ActivityEntry>());
            login.psnotice = psnotice;
            canvas.SetActive(true);
            return login;
        }

        /// <summary>
        /// The casual canvas and the toast, notice and super-award popups.
        /// </summary>
        public static void Popups()
        {
            CasualCanvas();

            GameObject toast = Asset("CommonToast");
            toast.AddComponent<Animator>();
            toast.AddComponent<CommonToast>().content = C<Text>(toast, "Text");
            Prefab("CommonPop/CommonToast", toast);

            GameObject notice = Asset("CommonNotice");
            CommonNotice n = notice.AddComponent<CommonNotice>();
            n.content = C<Text>(notice, "Text");
            C<Button>(notice, "ButtonOk").onClick.AddListener(n.OnButtonPressed);
            n.closeButton = Node(notice, "ButtonClose", typeof(Button));
            n.closeButton.GetComponent<Button>().onClick.AddListener(n.OnCloseButtonPressed);
            Prefab("CommonPop/CommonNotice", notice);

            GameObject award = Asset("SuperAwardView");
            SuperAwardView a = award.AddComponent<SuperAwardView>();
            a.content = C<Text>(award, "Text");
            C<Button>(award, "ButtonOk").onClick.AddListener(a.OnButtonPressed);
            Prefab("CommonPop/SuperAwardView", award);
        }

        // CanvasCasual, where CasualOpenPop puts its popups and ScaleSuit reads the reference size.
        public static GameObject CasualCanvas()
        {
            return Node(null, "CanvasCasual", typeof(CanvasScaler));
        }

        // The object at the slash path under root (made when missing), with the components given.
        public static GameObject Node(GameObject root, string path, params Type[] components)
        {
            Transform t = root == null ? null : root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform child = t == null ? null : t.Find(part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    if (t != null) child.SetParent(t, false);
                }
                t = child;
            }
            foreach (Type c in components) t.gameObject.AddComponent(c);
            return t.gameObject;
        }

        public static T C<T>(GameObject root, string path) where T : Component
        {
            GameObject go = Node(root, path);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        // Inactive: its behaviours wake when it is activated or instantiated as a prefab.
        public static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        public static GameObject With<T>() where T : Component
        {
            GameObject go = Asset(typeof(T).Name);
            go.AddComponent<T>();
            return go;
        }

        public static GameObject Prefab(string path, GameObject go)
        {
            EngineHost.RegisterPrefab(path, go);
            return go;
        }
    }
}
