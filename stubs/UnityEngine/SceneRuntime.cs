// Stand-in for Unity's engine (part of the UnityEngine stand-in): the player loop behind the scene -
// the objects in the scene, the lifecycle messages, coroutines, invokes, messages, destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneRuntime
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_lifecycle = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        static float s_fixedAccumulator;
        static readonly float[] s_recentDeltas = new float[4];
        internal static string s_pendingLevel;
        internal static readonly List<string> s_levelNames = new List<string>();
        internal static readonly Dictionary<string, Action> s_loaders = new Dictionary<string, Action>();

        // ---- registry ----

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed) yield return go;
        }

        internal static List<Object> FindObjectsOfType(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = CreateComponent(go, type);
            if (go.activeInHierarchy) Sync(c);
            return c;
        }

        /// <summary>Makes a component on go without any lifecycle message.</summary>
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (!go.m_template) s_components.Add(c);
            return c;
        }

        // ---- lifecycle ----

        internal static MethodInfo Lifecycle(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo m;
            if (s_lifecycle.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            s_lifecycle[key] = m;
            return m;
        }

        internal static bool IsCoreBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static void Call(Component c, string name)
        {
            MethodInfo m = Lifecycle(c.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        /// <summary>Brings a component in line with its object's activity: Awake and OnEnable, or OnDisable.</summary>
        internal static void Sync(Component c)
        {
            if (c.m_destroyed || c.m_gameObject.m_template) return;
            if (c.m_gameObject.activeInHierarchy)
            {
                if (!c.m_awoken)
                {
                    c.m_awoken = true;
                    Call(c, "Awake");
                }
                if (!c.m_destroyed && c.m_gameObject.activeInHierarchy && c.IsEnabled && !c.m_enableCalled)
                {
                    c.m_enableCalled = true;
                    Call(c, "OnEnable");
                }
            }
            else
            {
                if (c.m_enableCalled)
                {
                    c.m_enableCalled = false;
                    Call(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal static void ActivityChanged(GameObject go, bool nowActive) { SyncTree(go.transform); }

        internal static void SyncTree(Transform t)
        {
            foreach (Component c in t.m_gameObject.LiveComponents()) Sync(c);
            foreach (Transform child in t.m_children.ToArray()) SyncTree(child);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_destroyed || ReferenceEquals(b.m_gameObject, null) || !b.m_awoken || !b.m_gameObject.activeInHierarchy) return;
            if (b.m_enabled && !b.m_enableCalled) { b.m_enableCalled = true; Call(b, "OnEnable"); }
            else if (!b.m_enabled && b.m_enableCalled) { b.m_enableCalled = false; Call(b, "OnDisable"); }
        }

        static bool Runs(Component c) { return !c.m_destroyed && c.m_awoken && c.IsEnabled && c.m_gameObject.activeInHierarchy; }

        static void RunStart(Component c)
        {
            if (c.m_started || !Runs(c)) return;
            c.m_started = true;
            Call(c, "Start");
        }

        /// <summary>
        /// Sends a per-frame message to every running behaviour, the newest first, as Unity orders
        /// behaviours that no execution order sets: a scene's scripts run before the older objects
        /// kept across loads (InputManager adds its keys onto what the HUD set this frame).
        /// </summary>
        static void RunAll(string message)
        {
            Component[] all = s_components.ToArray();
            Array.Reverse(all);
            foreach (Component c in all)
            {
                if (Lifecycle(c.GetType(), message) == null) continue;
                RunStart(c);
                if (Runs(c)) Call(c, message);
            }
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            // Nothing caps delta here. In Unity, Time.maximumDeltaTime caps both deltaTime and the
            // number of fixed steps in one frame. So a stepped dt of 1 second at the default
            // fixedDeltaTime of 0.02 runs 50 FixedUpdate passes in this frame.
            float delta = dt * Time.timeScale;
            Time.deltaTime = delta;
            Time.time += delta;
            s_recentDeltas[Time.frameCount % s_recentDeltas.Length] = delta;
            float sum = 0f;
            int n = Math.Min(Time.frameCount, s_recentDeltas.Length);
            for (int i = 0; i < n; i++) sum += s_recentDeltas[(Time.frameCount - i) % s_recentDeltas.Length];
            Time.smoothDeltaTime = sum / n;
            Input.BeginFrame();

            foreach (Component c in s_components.ToArray()) RunStart(c);

            s_fixedAccumulator += delta;
            while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                // Only deltaTime is switched for the fixed pass. Time.time keeps the frame's
                // already advanced value. In Unity, Time.time read inside FixedUpdate returns
                // Time.fixedTime.
                Time.deltaTime = Time.fixedDeltaTime;
                RunAll("FixedUpdate");
                Host.RaiseFixedStep();
                Time.deltaTime = delta;
            }

            Host.RaiseBeforeUpdate();
            RunAll("Update");
            RunInvokes();
            ResumeCoroutines(ReadyInUpdate);
            RunAll("LateUpdate");
            // OnGUI runs once per frame here. Unity calls it at least twice per frame, once for
            // each GUI event such as layout and repaint.
            RunAll("OnGUI");

            ResumeCoroutines(c => c.waitFor is WaitForEndOfFrame);
            EndOfFrame();
            Input.EndFrame();
        }

        // ---- coroutines ----

        static bool ReadyInUpdate(Coroutine c)
        {
            if (Time.frameCount <= c.yieldFrame) return false;
            object w = c.waitFor;
            if (w is WaitForEndOfFrame) return false;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void ResumeCoroutines(Predicate<Coroutine> ready)
        {
            List<Coroutine> all = new List<Coroutine>();
            foreach (Component c in s_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_coroutines.Count > 0) all.AddRange(mb.m_coroutines);
            foreach (Coroutine c in all)
                if (!c.done && ready(c)) Advance(c);
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested in it.</summary>
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = current;
                c.yieldFrame = Time.frameCount;
                return;
            }
        }

        internal static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.m_coroutines.Remove(c);
        }

        // ---- invoke ----

        static void RunInvokes()
        {
            foreach (Component comp in s_components.ToArray())
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb == null || mb.m_invokes.Count == 0) continue;
                foreach (MonoBehaviour.Invocation inv in mb.m_invokes.ToArray())
                {
                    if (mb.m_destroyed) break;
                    if (inv.time > Time.time || !mb.m_invokes.Contains(inv)) continue;
                    mb.m_invokes.Remove(inv);
                    MethodInfo m = FindMethod(mb.GetType(), inv.method, null, false);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                    Invoke(mb, m, null, false);
                }
            }
        }

        // ---- messages ----

        /// <summary>The method of that name taking no argument or one (preferring one when a value is given).</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
        {
            (Type, string) key = (type, name);
            MethodInfo[] candidates;
            if (!s_methods.TryGetValue(key, out candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                candidates = list.ToArray();
                s_methods[key] = candidates;
            }
            MethodInfo none = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                if (!hasValue) continue;
                Type pt = ps[0].ParameterType;
                if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value) || ps[0].IsDefined(typeof(ParamArrayAttribute), false)) return m;
            }
            if (none != null) return none;
            if (!hasValue)
                foreach (MethodInfo m in candidates)
                    if (m.GetParameters().Length == 1) return m;
            return null;
        }

        /// <summary>The value as the method's one argument: a value for a params array comes wrapped in one.</summary>
        internal static object Argument(ParameterInfo p, object value)
        {
            if (value == null || p.ParameterType.IsInstanceOfType(value) || !p.IsDefined(typeof(ParamArrayAttribute), false)) return value;
            Array array = Array.CreateInstance(p.ParameterType.GetElementType(), 1);
            array.SetValue(value, 0);
            return array;
        }

        static void Invoke(Component c, MethodInfo m, object value, bool hasValue)
        {
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args = new object[] { hasValue || !pt.IsValueType ? Argument(m.GetParameters()[0], value) : Activator.CreateInstance(pt) };
            }
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.LiveComponents())
            {
                if (c is Transform) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value, hasValue);
                if (m == null) continue;
                received = true;
                Invoke(c, m, value, hasValue);
            }
            return received;
        }

        static void NoReceiver(GameObject go, string name, bool received, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>As in Unity, an inactive object gets no message.</summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (go.m_destroyed || !go.ActiveChain) return;
            NoReceiver(go, name, Deliver(go, name, value, hasValue), options);
        }

        internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = Broadcast(go.transform, name, value, hasValue);
            NoReceiver(go, name, received, options);
        }

        static bool Broadcast(Transform t, string name, object value, bool hasValue)
        {
            if (t.m_destroyed || !t.m_gameObject.ActiveChain) return false;
            bool received = Deliver(t.m_gameObject, name, value, hasValue);
            foreach (Transform child in t.m_children.ToArray()) received |= Broadcast(child, name, value, hasValue);
            return received;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                Transform parent = go.transform.m_parent;
                DestroyTree(go.transform);
                if (!ReferenceEquals(parent, null)) parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyTree(Transform t)
        {
            GameObject go = t.m_gameObject;
            foreach (Component c in go.LiveComponents())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in t.m_children.ToArray()) DestroyTree(child);
            t.m_destroyed = true;
            go.m_destroyed = true;
            s_components.Remove(t);
            s_objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c.m_enableCalled) { c.m_enableCalled = false; Call(c, "OnDisable"); }
            if (c.m_awoken) Call(c, "OnDestroy");
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.m_invokes.Clear(); }
            c.m_destroyed = true;
            s_components.Remove(c);
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> p in s_pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                s_pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        static void LoadLevelNow(string level)
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null) && !go.m_dontDestroyOnLoad) DestroyNow(go);
            Application.loadedLevelName = level;
            Application.loadedLevel = s_levelNames.IndexOf(level);
            Time.levelLoadTime = Time.time;
            Action loader;
            // After the loader runs, no OnLevelWasLoaded message goes out. Unity's level load
            // sends that message to the objects of the loaded scene.
            if (s_loaders.TryGetValue(level, out loader))
            {
                try { loader(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        internal static void Reset()
        {
            // An OnDestroy may make a new object (a singleton asked for once more): that one goes too.
            for (int round = 0; round < 4 && s_objects.Exists(go => !go.m_destroyed); round++)
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null)) DestroyNow(go);
            s_objects.Clear();
            s_components.Clear();
            s_pendingDestroy.Clear();
            s_pendingLevel = null;
            s_fixedAccumulator = 0f;
            Array.Clear(s_recentDeltas, 0, s_recentDeltas.Length);
        }
    }
}
