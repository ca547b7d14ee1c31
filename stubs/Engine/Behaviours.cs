// The plain stand-in of the Unity engine (part 4: Component, Behaviour, MonoBehaviour and their messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.transform; } }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) mb.UpdateEnabledState();
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnabledActive;
        [NonSerialized] bool m_DestroySent;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal void Wake()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                CallMessage("Awake");
            }
            UpdateEnabledState();
        }

        internal void UpdateEnabledState()
        {
            bool should = enabled && m_Awoken && !m_Destroyed && m_GameObject != null
                && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy;
            if (should && !m_EnabledActive)
            {
                m_EnabledActive = true;
                CallMessage("OnEnable");
            }
            else if (!should && m_EnabledActive)
            {
                m_EnabledActive = false;
                CallMessage("OnDisable");
            }
        }

        internal void SendDestroyMessages()
        {
            if (m_DestroySent) return;
            m_DestroySent = true;
            StopAllCoroutines();
            if (m_EnabledActive)
            {
                m_EnabledActive = false;
                CallMessage("OnDisable");
            }
            if (m_Awoken) CallMessage("OnDestroy");
        }

        // Calls the message on the most derived class that declares it (private ones included).
        internal bool CallMessage(string methodName, object value = null, bool hasValue = false)
        {
            MethodInfo m = FindMessage(GetType(), methodName);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                object r = m.Invoke(this, args);
                // Any message returning IEnumerator becomes a coroutine here, Awake included;
                // Unity refuses to run Awake as a coroutine.
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            catch (ArgumentException ex)
            {
                Debug.LogException(ex);
            }
            return true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMessage(Type type, string methodName)
        {
            if (s_Messages.TryGetValue((type, methodName), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Messages[(type, methodName)] = found;
            return found;
        }

        // ---------- coroutines ----------

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            EngineHost.s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
        }
    }
}
