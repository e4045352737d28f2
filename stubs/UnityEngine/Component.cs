// Stand-in for Unity's engine (part of the UnityEngine stand-in): Component and Behaviour.
// Components are made only through GameObject.AddComponent, Instantiate and prefab loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal bool m_enableCalled;

        protected Component() { }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.transform; } }

        internal override string GetName() { return ReferenceEquals(m_gameObject, null) ? base.GetName() : m_gameObject.name; }
        internal override void SetName(string value) { if (ReferenceEquals(m_gameObject, null)) base.SetName(value); else m_gameObject.name = value; }

        /// <summary>Enabled as far as the lifecycle goes (always, for components that are not Behaviours).</summary>
        internal virtual bool IsEnabled { get { return true; } }

        /// <summary>Unity 4's obsolete flag: its object's activeInHierarchy, set through SetActive.</summary>
        public bool active
        {
            get { return m_gameObject.activeInHierarchy; }
            set { m_gameObject.SetActive(value); }
        }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                SceneRuntime.EnabledChanged(this);
            }
        }

        internal override bool IsEnabled { get { return m_enabled; } }
    }
}
