// Stand-in for Unity's engine (part of the UnityEngine stand-in): Resources, reading the files under Host.ResourcesFolder.
// A .prefab file (JSON) gives a prefab template, the same object on every load; an empty placeholder file gives
// a blank asset of the type its extension names (a .mat file may name its shader's texture properties); nothing there gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static readonly Dictionary<string, string> s_assetTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".png", "Texture2D" }, { ".mat", "Material" }, { ".wav", "AudioClip" }, { ".cubemap", "Cubemap" },
        };

        static IEnumerable<string> Files(string path)
        {
            string full = Path.Combine(Host.ResourcesFolder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) yield break;
            List<string> matches = new List<string>();
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem) matches.Add(f);
            matches.Sort((a, b) => a.EndsWith(".prefab") == b.EndsWith(".prefab") ? string.CompareOrdinal(a, b) : (a.EndsWith(".prefab") ? -1 : 1));
            foreach (string f in matches) yield return f;
        }

        static Object LoadFile(string file)
        {
            Object o;
            if (s_loaded.TryGetValue(file, out o) && !Object.IsNull(o)) return o;
            string ext = Path.GetExtension(file);
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                o = PrefabReader.Read(file);
            }
            else
            {
                string typeName;
                Type t = s_assetTypes.TryGetValue(ext, out typeName) ? TypeFinder.Find(typeName) : null;
                if (t == null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract) return null;
                o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                // A material file may list the texture properties that its shader declares, as a saved material holds them.
                if (o is Material m && new FileInfo(file).Length > 0)
                    foreach (string property in File.ReadAllText(file).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                        m.SetTexture(property, null);
            }
            s_loaded[file] = o;
            return o;
        }

        static Object Fit(Object o, Type type)
        {
            if (Object.IsNull(o)) return null;
            if (type == null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string f in Files(path))
            {
                Object o = Fit(LoadFile(f), systemTypeInstance);
                if (o != null) return o;
            }
            return null;
        }

        /// <summary>Forgets every loaded asset that no live object's component, nor a prefab that one of them holds,
        /// refers to by a field; the next load reads it afresh. Prefabs stay loaded: each load gives the same one.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            HashSet<object> used = new HashSet<object>(ReferenceEqualityComparer.Instance);
            Stack<GameObject> gameObjects = new Stack<GameObject>(SceneRuntime.Objects());
            foreach (Object o in s_loaded.Values)
                if (o is GameObject prefab) gameObjects.Push(prefab);
            while (gameObjects.Count > 0)
            {
                GameObject go = gameObjects.Pop();
                if (!used.Add(go)) continue;
                foreach (Transform child in go.transform.m_children) gameObjects.Push(child.gameObject);
                foreach (Component c in go.m_components)
                    for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object v = f.GetValue(c);
                            if (v is Object) used.Add(v);
                            else if (v is IEnumerable items && !(v is string))
                                foreach (object item in items) if (item is Object) used.Add(item);
                        }
            }
            int unloaded = 0;
            foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_loaded))
                if (!(p.Value is GameObject) && !used.Contains(p.Value)) { s_loaded.Remove(p.Key); unloaded++; }
            Debug.Log("Resources: unloaded " + unloaded + " unused assets");
            return new AsyncOperation { isDone = true };
        }

        internal static void Reset() { s_loaded.Clear(); }
    }
}
