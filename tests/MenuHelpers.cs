using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Casual;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Example.LevelScene;

namespace Tests
{
    /// <summary>
    /// The menus' test steps over the example's level scene (Example.LevelScene).
    /// </summary>
    static class MenuLevel
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A fresh engine and casual state, the native bridge of the loading scene and the prefs
        /// first launch writes (LoadingManager's Awake), then prefs set before the level opens.
        /// </summary>
        public static void Boot(Action prefs = null)
        {
            EngineHost.Reset(Path.Combine(Path.GetTempPath(), "menus-" + Guid.NewGuid().ToString("N")));
            LoginDataManager.m_LoginDataManager = null;
            typeof(NativeDataManager).GetField("m_NativeDataManager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            new GameObject("NativeBridge").AddComponent<NativeBridge>();
            Object.DestroyImmediate(new GameObject("Loading").AddComponent<LoadingManager>().gameObject);
            prefs?.Invoke();
        }

        /// <summary>
        /// The swipe shop on a store panel's "Scroll": five pages of six cards under
        /// "Scroll/Content", the page dots, the price button and the spin highlight.
        /// </summary>
        public static SuperScrollUI Shop(GameObject panel, GameObject info, bool isOutfit)
        {
            GameObject go = Child(panel, "Scroll");
            go.SetActive(false);
            SuperScrollUI s = go.AddComponent<SuperScrollUI>();
            s.scroll = go.AddComponent<ScrollRect>();
            Set(s, "infoObj", info);
            Set(s, "isOutfit", isOutfit);
            Set(s, "sizeX", 800);
            Set(s, "contentScroll", (RectTransform)Child(go, "Content").transform);
            Set(s, "scrollHorizontal", new Image[5]);
            s.valueAccessory = new[] { 100, 200, 300, 400, 500 };
            Fill(s);
            foreach (Image dot in Get<Image[]>(s, "scrollHorizontal")) Child(dot.gameObject, "ImageSel");
            GameObject unlock = Get<GameObject>(s, "unlock");
            unlock.AddComponent<Button>();
            unlock.AddComponent<Animator>();
            s.randomSpin.AddComponent<Image>();
            s.randomSpin.AddComponent<TweenUI>();
            go.SetActive(true);
            return s;
        }

        /// <summary>
        /// A tap on a store card (its tagged child) or on the info button, as the pointer and the
        /// mouse release report it.
        /// </summary>
        public static void Tap(SuperScrollUI s, GameObject hit)
        {
            PointerEventData e = new PointerEventData(null) { pointerCurrentRaycast = new RaycastResult { gameObject = hit } };
            s.OnPointerDown(e);
            EngineHost.SetMouse(Vector3.zero, false, false, true);
            EngineHost.Step();
            s.OnPointerUp(e);
        }

        public static GameObject Tagged(Component card, string tag)
        {
            GameObject go = Child(card.gameObject, tag);
            go.tag = tag;
            return go;
        }

        // No message or coroutine has thrown so far.
        public static void NoExceptions()
        {
            string[] thrown = EngineHost.Log.Where(line => line.StartsWith("Exception: ")).ToArray();
            Assert.True(thrown.Length == 0, string.Join("\n", thrown));
        }

        public static void Wire(Component button, string eventName, UnityEngine.Events.UnityAction action)
        {
            ((UnityEngine.Events.UnityEvent)button.GetType().GetField(eventName, All).GetValue(button)).AddListener(action);
        }
    }
}
