/*
 * Prepares the casual layer for tests. Boot makes a fresh data folder and server and, when shared,
 * the objects the login flow keeps across scenes. Restart resets EngineHost and clears cached
 * singletons and a static event, so the next run starts like a new process on the same data and
 * server. Native edits the JSON the native side answers with and drops the cached
 * NativeDataManager so it is read again. The prefab builders lay out the child paths and
 * components each view looks up and hand them to Prefab under their resource paths. The small
 * helpers find, click and set fields by name through reflection, including private fields declared
 * on base classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Casual;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Example;
using static Example.LoadingScene;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Builds what the casual layer's scenes and prefabs hold, starts the server stand-in and
    /// clears the layer's static state between tests.
    /// </summary>
    static class CasualHelpers
    {
        /// <summary>
        /// Every instance and static field of any visibility; Field adds DeclaredOnly so it can
        /// walk one type at a time.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Kept across Restart, so a simulated app restart talks to the same server and its users;
        /// only Stop, as run by Boot, clears it.
        /// </summary>
        public static GameServer Server;
        /// <summary>
        /// A temp folder named with a new Guid on each Boot, and reused by Restart as the folder
        /// EngineHost.Reset gets.
        /// </summary>
        public static string Folder;
        /// <summary>
        /// Counts login callbacks; Restart sets it to 0 and Login waits for it to grow.
        /// </summary>
        public static int LoginDone;

        /// <summary>
        /// A fresh engine, native shell and server, the casual canvas and the common popups; with
        /// shared, also the objects CasualLogin keeps across scenes (ActivityEntry held back until
        /// a test enables it).
        /// </summary>
        public static void Boot(bool shared = true)
        {
            // Stop runs first, so each Boot starts a new server instead of reusing the last
            // test's.
            Stop();
            Folder = Path.Combine(Path.GetTempPath(), "casual-" + Guid.NewGuid().ToString("N"));
            Restart();
            if (!shared) return;
            Node(null, "NativeBridge", typeof(NativeBridge));
            Request r = C<Request>(null, "Request");
            // Both Request URLs point at the local server, so either build setting reaches it.
            r.DEBUG_URL = r.RELEASE_URL = Server.BaseUrl;
            Node(null, "NativeDot", typeof(NativeDot));
            GameObject entry = Asset("ActivityEntry");
            entry.AddComponent<ActivityEntry>().enabled = false;
            entry.SetActive(true);
        }

        // The next start of the app: same data folder and server, new process state.
        public static void Restart()
        {
            EngineHost.Reset(Folder);
            // ?? keeps a running server, so its users and data survive a restart.
            Server = Server ?? GameServer.Start();
            EngineHost.UrlMap["http://127.0.0.1/"] = Server.BaseUrl;
            // The singletons and RedData's static onRedChange are cleared, so the restarted app
            // builds them anew instead of carrying the last run's state.
            LoginDataManager.m_LoginDataManager = null;
            Static(typeof(NativeDataManager), "m_NativeDataManager", null);
            Static(typeof(RedData), "_instance", null);
            Static(typeof(RedData), "onRedChange", null);
            Static(typeof(PopCount), "singleton", null);
            PsNoticeReminders.version = 0;
            LoginDone = 0;
            LoadingScene.Popups();
        }

        public static void Stop()
        {
            Server?.Stop();
            Server = null;
        }

        // What the native shell answers from now on (NativeDataManager reads it once).
        public static void Native(string key, string value)
        {
            // A plain text replace of "key":"old" with "key":"new", where old is read from the
            // current JSON. The key must hold a string written with no space around the colon, or
            // nothing changes. Example: Native("a", "2") on {"a":"1"} gives {"a":"2"}.
            NativeInteract.ParamsJson = NativeInteract.ParamsJson.Replace("\"" + key + "\":\"" + Value(key) + "\"", "\"" + key + "\":\"" + value + "\"");
            Static(typeof(NativeDataManager), "m_NativeDataManager", null);
        }

        static string Value(string key)
        {
            return (string)Newtonsoft.Json.Linq.JObject.Parse(NativeInteract.ParamsJson)[key];
        }

        /// <summary>
        /// Guest and account login through CasualLogin on the loading canvas.
        /// </summary>
        public static void Login()
        {
            LoadingScene.Casual(Server.BaseUrl, Asset("psnotice"));
            // The count is taken before starting, so a second Login in the same test waits for its
            // own callback instead of passing on the first.
            int done = LoginDone;
            CasualLogin.StartLogin(() => LoginDone++);
            Assert.True(EngineHost.RunUntil(() => LoginDone > done));
        }

        public static Player User()
        {
            // Single requires exactly one user on the server and throws otherwise.
            return Server.Users.Values.Single();
        }

        /// <summary>
        /// An entry button (ActSignBtn/ActTurnBtn): a "Btn" child with Image and Button, a red dot.
        /// </summary>
        public static T EntryBtn<T>() where T : MonoBehaviour
        {
            // The root is named after the view type. btn and redIcon are set by name through
            // reflection, and the red dot starts hidden.
            GameObject root = Node(null, typeof(T).Name);
            T view = root.AddComponent<T>();
            Set(view, "btn", Node(root, "Btn", typeof(Image), typeof(Button)));
            GameObject red = Node(root, "RedIcon");
            red.SetActive(false);
            Set(view, "redIcon", red);
            return view;
        }

        public static void SevenSignPrefabs()
        {
            GameObject v = Asset("SevenSignView");
            SevenSign s = v.AddComponent<SevenSign>();
            s.spr_bg = Node(v, "Bg");
            s.txtCurrentAward = C<Text>(v, "top/TextAward");
            s.picCurrentAward = C<Image>(v, "top/ImageAward");
            s.txtCurrentProgress = C<Text>(v, "top/Progress/Text");
            s.picCurentProgress = C<Image>(v, "top/Progress");
            Node(v, "top/Button_Close", typeof(Button));
            Node(v, "top/Button_Exchange", typeof(Button));
            s.center = Node(v, "center");
            // Cells 1 to 4 go under up and 5 to 7 under down; for example, i = 5 gives
            // down/Panel_Item5/Image. Each cell gets Text_Day, Text_Chip, Text_HadSign and
            // Image_BuSign children.
            for (int i = 1; i <= 7; i++)
            {
                string cell = (i <= 4 ? "up" : "down") + "/Panel_Item" + i + "/Image";
                Node(s.center, cell, typeof(Image));
                Node(s.center, cell + "/Text_Day", typeof(Text));
                Node(s.center, cell + "/Text_Chip", typeof(Text));
                Node(s.center, cell + "/Text_HadSign");
                Node(s.center, cell + "/Image_BuSign");
            }
            s.btnGet = Node(v, "bottom/Button_Get", typeof(Button), typeof(AdVideoButton));
            Node(s.btnGet, "Text", typeof(Text));
            // The video button's onAdReward is wired to OnVideoReward, as the Inspector would do
            // it.
            On(s.btnGet.GetComponent<AdVideoButton>(), "onAdReward", s.OnVideoReward);
            s.txtHaveGet = Node(v, "bottom/TextHaveGet");
            Prefab("SevenSign/SevenSignView", v);

            GameObject g = Asset("SevenSignGetAward");
            SevenSignGetAward a = g.AddComponent<SevenSignGetAward>();
            a.TextTitle = C<Text>(g, "TextTitle");
            a.TextCurrentAward = C<Text>(g, "TextName");
            a.ImageCurrentAward = C<Image>(g, "ImageAward");
            a.TextAwardNum = C<Text>(g, "TextNum");
            a.txtCurrentProgress = C<Text>(g, "Progress/Text");
            a.picCurentProgress = C<Image>(g, "Progress");
            a.BtnPlay = Node(g, "Button_Play", typeof(Button));
            a.BtnGetAward = Node(g, "Button_Get", typeof(Button));
            a.TextEff = Node(g, "TextEff", typeof(Text));
            Node(g, "Button_Close", typeof(Button));
            Prefab("SevenSign/SevenSignGetAward", g);
        }

        /// <summary>
        /// Path prefixes into the turntable main view, public so tests can Find and Click its wheel
        /// and box children.
        /// </summary>
        public const string Wheel = "ScrollView/Content/TurntableView/PanelTurntable/";
        public const string Box = "ScrollView/Content/TurntableView/PanelBox/";

        public static void TurntablePrefabs()
        {
            GameObject m = Asset("TurntableMainView");
            m.AddComponent<TurntableMainView>();
            Node(m, "ImageMask");
            Node(m, "PanelTitle/ButtonClose", typeof(Button));
            Node(m, Wheel + "ButtonDesc", typeof(Button));
            Node(m, Wheel + "GoBroadcast/Text", typeof(Text));
            Node(m, Wheel + "TurntableRoot/ImageBg/ImageCount/TextCount", typeof(Text));
            Node(m, Wheel + "TurntableRoot/ButtonStart", typeof(Image), typeof(Button));
            Node(m, Wheel + "TurntableRoot/ImageHand");
            // Six reward slots, Reward01 to Reward06; the "0" + i naming gives two-digit names
            // only while i stays below 10.
            for (int i = 1; i <= 6; i++)
            {
                Node(m, Wheel + "TurntableRoot/TurntableReward/Reward0" + i + "/TextName", typeof(Text));
                Node(m, Wheel + "TurntableRoot/TurntableReward/Reward0" + i + "/ImageIcon", typeof(Image), typeof(HttpImageComp));
            }
            Node(m, Box + "ImageProgressBg/ImageProgress", typeof(Image));
            // Two boxes, ImageBox01 and ImageBox02, each a button with a tip text and closed and
            // open images.
            for (int i = 1; i <= 2; i++)
            {
                Node(m, Box + "ImageBox0" + i, typeof(Button));
                Node(m, Box + "ImageBox0" + i + "/ImageTips/Text", typeof(Text));
                Node(m, Box + "ImageBox0" + i + "/ImageBoxClose");
                Node(m, Box + "ImageBox0" + i + "/ImageBoxOpen");
            }
            string bag = "ScrollView/Content/TurntableView/PanelBag/";
            Node(m, bag + "TextActTime", typeof(Text));
            // Six debris items under PanelBag, each with a name, an icon, a progress text and bar,
            // and a ButtonDh button.
            for (int i = 1; i <= 6; i++)
            {
                string d = bag + "GoBags/ItemDebris0" + i + "/";
                Node(m, d + "TextName", typeof(Text));
                Node(m, d + "ImageIcon", typeof(Image), typeof(HttpImageComp));
                Node(m, d + "ImageProgressBg/TextProgress", typeof(Text));
                Node(m, d + "ImageProgressBg/ImageProgress", typeof(Image));
                Node(m, d + "ButtonDh", typeof(Button));
            }
            Prefab("PureMVC/Turntable/TurntableMainView", m);

            GameObject r = Asset("TurntableRewardView");
            TurntableRewardView rv = r.AddComponent<TurntableRewardView>();
            rv.TextTitle = C<Text>(r, "TextTitle");
            rv.TextCurrentAward = C<Text>(r, "TextName");
            // ImageAward carries an HttpImageComp next to its Image, unlike the seven-sign award
            // view.
            rv.ImageCurrentAward = Node(r, "ImageAward", typeof(Image), typeof(HttpImageComp)).GetComponent<Image>();
            rv.TextAwardNum = C<Text>(r, "TextNum");
            rv.txtCurrentProgress = C<Text>(r, "Progress/Text");
            rv.picCurentProgress = C<Image>(r, "Progress");
            rv.BtnPlay = Node(r, "ButtonPlay", typeof(AdVideoButton));
            On(rv.BtnPlay.GetComponent<AdVideoButton>(), "onAdReward", rv.OnVideoReward);
            rv.BtnGetAward = Node(r, "ButtonGet", typeof(Button));
            rv.TextEff = Node(r, "TextEff", typeof(Text));
            Node(r, "Button_Close", typeof(Button));
            Prefab("PureMVC/Turntable/TurntableRewardView", r);

            GameObject v = Asset("TurntableVideoView");
            TurntableVideoView vv = v.AddComponent<TurntableVideoView>();
            Node(v, "Root/ButtonClose", typeof(Button));
            Node(v, "Root/TextTips2", typeof(Text));
            // The video view's button is reached by path and wired to OnVideoReward.
            On(C<AdVideoButton>(v, "Root/ButtonVideo"), "onAdReward", vv.OnVideoReward);
            Prefab("PureMVC/Turntable/TurntableVideoView", v);

            GameObject desc = Asset("TurntableDescView");
            desc.AddComponent<Animator>();
            desc.AddComponent<TurntableDescView>();
            Node(desc, "Root/ButtonClose", typeof(Button));
            Prefab("PureMVC/Turntable/TurntableDescView", desc);
        }

        // ---------- building blocks ----------

        public static T Find<T>(Component root, string path) where T : Component
        {
            // Transform.Find takes a slash path relative to root. A missing path gives null, and
            // the GetComponent call then throws.
            return root.transform.Find(path).GetComponent<T>();
        }

        public static void Click(Component root, string path)
        {
            // Invokes the onClick listeners directly, without going through pointer events.
            root.transform.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        // A left click on a video button.
        public static void Press(AdVideoButton button)
        {
            // Goes through OnPointerClick with the left button set, as a real click would.
            button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        }

        // Hooks a method to one of a video button's events, as the Inspector does.
        public static void On(AdVideoButton button, string evt, UnityAction call)
        {
            ((UnityEvent)Field(button.GetType(), evt).GetValue(button)).AddListener(call);
        }

        public static string[] Toasts()
        {
            // The text of every CommonToast now in the scene, in the order FindObjectsOfType
            // returns them.
            return Object.FindObjectsOfType<CommonToast>().Select(t => t.content.text).ToArray();
        }

        public static void Set(object target, string field, object value)
        {
            // Sets the value by name through Field, so private fields, including those declared on
            // base classes, can be filled.
            Field(target.GetType(), field).SetValue(target, value);
        }

        static void Static(Type type, string field, object value)
        {
            // A static field, so SetValue gets a null target.
            Field(type, field).SetValue(null, value);
        }

        static FieldInfo Field(Type type, string name)
        {
            // GetField does not return private fields declared on base classes. The loop therefore
            // asks each type in the chain with DeclaredOnly, from the most derived up, and the
            // first match wins. MissingFieldException is thrown when no type has the field.
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }
    }
}
