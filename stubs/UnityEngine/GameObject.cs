// Stand-in for Unity's engine (part of the UnityEngine stand-in): GameObject.
// A GameObject is either in the scene or a prefab template kept outside it (inactive-like: no Awake until instantiated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_template;
        [NonSerialized] internal bool m_dontDestroyOnLoad;
        [NonSerialized] Transform m_transform;

        /// <summary>
        /// Any tag string and any layer number are accepted here, whereas Unity reports an error
        /// for a tag that is not defined or a layer outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_template = template;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!template) SceneRuntime.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        /// <summary>Active itself and all its parents (prefab templates are never active in the scene).</summary>
        public bool activeInHierarchy { get { return !m_template && !m_destroyed && ActiveChain; } }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        /// <summary>Unity 4's obsolete flag: reads as activeInHierarchy, writes as SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) SceneRuntime.ActivityChanged(this, !was);
        }

        public void SetActiveRecursively(bool state)
        {
            bool was = activeInHierarchy;
            SetFlagRecursively(m_transform, state);
            bool now = activeInHierarchy;
            if (was != now) SceneRuntime.ActivityChanged(this, now);
            else if (now) SceneRuntime.ActivityChanged(this, true);
        }

        static void SetFlagRecursively(Transform t, bool state)
        {
            t.m_gameObject.m_activeSelf = state;
            foreach (Transform c in t.m_children) SetFlagRecursively(c, state);
        }

        // ---- components ----

        public Component AddComponent(Type componentType) { return SceneRuntime.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)SceneRuntime.AddComponent(this, typeof(T)); }

        internal IEnumerable<Component> LiveComponents()
        {
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed) yield return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            Collect(m_transform, type, includeInactive, r);
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> r)
        {
            GameObject go = t.m_gameObject;
            if (!includeInactive && !go.ActiveChain) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform child in t.m_children) Collect(child, type, includeInactive, r);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SceneRuntime.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SceneRuntime.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SceneRuntime.SendMessage(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { SceneRuntime.SendMessage(this, methodName, value, true, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { SceneRuntime.BroadcastMessage(this, methodName, null, false, options); }

        // ---- finding ----

        /// <summary>An active scene object by name, or by path "a/b" ("/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in SceneRuntime.Objects())
                {
                    if (go.name != rootName || (name.StartsWith("/") && go.m_transform.m_parent != null)) continue;
                    Transform t = slash < 0 ? go.m_transform : go.m_transform.Find(path.Substring(slash + 1));
                    if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                }
                return null;
            }
            foreach (GameObject go in SceneRuntime.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
