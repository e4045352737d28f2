// Stand-in for Unity's engine (part of the UnityEngine stand-in): Object, the base of everything the engine owns.
// `== null` is true once the object is destroyed, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] int m_id = ++s_nextId;
        [NonSerialized] string m_name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o)
        {
            if (o == null) return IsNull(this);
            Object other = o as Object;
            return !ReferenceEquals(other, null) && this == other;
        }
        public override int GetHashCode() { return m_id; }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            copy.m_destroyed = false;
            return copy;
        }

        public static void Destroy(Object obj) { SceneRuntime.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { SceneRuntime.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { SceneRuntime.DestroyNow(obj); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
            if (!IsNull(go)) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        /// <summary>The array is of the type asked for, as Unity's is: callers cast it (BaseShip[]).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = SceneRuntime.FindObjectsOfType(type);
            Object[] array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }
        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = SceneRuntime.FindObjectsOfType(type);
            return found.Count > 0 ? found[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return SceneRuntime.FindObjectsOfType(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
    }
}
