// Stand-in for Unity's engine (part of the UnityEngine stand-in): MonoBehaviour - coroutines and Invoke.
// The lifecycle messages (Awake, OnEnable, Start, Update, ...) are called by SceneRuntime through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal sealed class Invocation
        {
            public string method;
            public float time;
        }

        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Invocation> m_invokes = new List<Invocation>();

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Starts the coroutine method of that name, passing value when it takes one argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = SceneRuntime.FindMethod(GetType(), methodName, value, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { SceneRuntime.Argument(m.GetParameters()[0], value) } : null;
            IEnumerator routine = (IEnumerator)m.Invoke(this, args);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (ReferenceEquals(m_gameObject, null) || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            m_coroutines.Add(c);
            SceneRuntime.Advance(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) SceneRuntime.Finish(c);
        }

        // ---- invoke ----

        public void Invoke(string methodName, float time)
        {
            m_invokes.Add(new Invocation { method = methodName, time = Time.time + time });
        }

        public void CancelInvoke() { m_invokes.Clear(); }
    }
}
