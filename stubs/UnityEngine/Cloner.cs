// Stand-in for Unity's engine (part of the UnityEngine stand-in): Instantiate's copy of a hierarchy.
// Game scripts get their public and [SerializeField] fields copied, stand-in components every instance field
// except [NonSerialized] ones; references into the original hierarchy are remapped to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static bool IsStandIn(Type t)
        {
            return t.Assembly == s_engine || t.Assembly.GetName().Name == "Plugins";
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject;
            if (ReferenceEquals(root, null) && original is Component comp) root = comp.gameObject;
            if (ReferenceEquals(root, null)) { Object asset = original.CloneAsset(); asset.name = original.name + "(Clone)"; return asset; }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject copy = CopyTree(root.transform, null, map, originals);
            copy.name = root.name + "(Clone)";
            foreach (Component src in originals) CopyFields(src, (Component)map[src], map);
            if (position.HasValue) copy.transform.m_localPosition = position.Value;
            if (rotation.HasValue) copy.transform.m_localRotation = rotation.Value;
            if (!position.HasValue && !ReferenceEquals(root.transform.m_parent, null))
            {
                copy.transform.m_localPosition = root.transform.position;
                copy.transform.m_localRotation = root.transform.rotation;
                copy.transform.m_localScale = root.transform.lossyScale;
            }
            if (copy.activeInHierarchy) SceneRuntime.SyncTree(copy.transform);
            return map[original];
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
        {
            GameObject s = src.m_gameObject;
            GameObject d = new GameObject(s.name, false);
            d.tag = s.tag;
            d.layer = s.layer;
            d.m_activeSelf = s.m_activeSelf;
            d.isStatic = s.isStatic;
            Transform t = d.transform;
            t.m_localPosition = src.m_localPosition;
            t.m_localRotation = src.m_localRotation;
            t.m_localScale = src.m_localScale;
            if (!ReferenceEquals(parent, null)) { t.m_parent = parent; parent.m_children.Add(t); }
            map[s] = d;
            map[src] = t;
            foreach (Component c in s.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component cc = SceneRuntime.CreateComponent(d, c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
                map[c] = cc;
                originals.Add(c);
            }
            foreach (Transform child in src.m_children)
                if (!child.m_destroyed) CopyTree(child, t, map, originals);
            return d;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool standIn = IsStandIn(src.GetType());
            for (Type t = src.GetType(); t != null && !SceneRuntime.IsCoreBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, standIn, 0));
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Every value type counts as serializable here, so any struct field is copied whole,
            // while Unity serializes only custom structs marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // The element test recurses, so a List of Lists is copied here, although Unity does
            // not serialize nested lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool standIn, int depth)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, standIn, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map, standIn, depth + 1));
                return list;
            }
            if (!standIn && depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }

    /// <summary>Finds a type by class name in the loaded assemblies (the engine's first).</summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();

        internal static Type Find(string name)
        {
            Type found;
            if (s_cache.TryGetValue(name, out found) && found != null) return found;
            found = typeof(Object).Assembly.GetType("UnityEngine." + name) ?? typeof(Object).Assembly.GetType(name);
            if (found == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && (t.FullName == name || (t.Name == name && !t.IsNested))) { found = t; break; }
                    if (found != null) break;
                }
            }
            s_cache[name] = found;
            return found;
        }
    }
}
