// Stand-in for Unity's engine (part of the UnityEngine stand-in): Input, Touch and TouchPhase.
// Reads what the host sets (Host.SetKey/SetTouches); down and up edges are derived per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_frameHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static List<Touch> s_touches = new List<Touch>();
        static Touch[] s_frameTouches = new Touch[0];
        static Vector3 s_mouse;

        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// s_mouse is written only by Reset, so this always reads zero, unlike Unity, which gives
        /// the pointer's current screen position.
        /// </summary>
        public static Vector3 mousePosition { get { return s_mouse; } }

        public static Touch[] touches { get { return (Touch[])s_frameTouches.Clone(); } }
        public static int touchCount { get { return s_frameTouches.Length; } }
        public static Touch GetTouch(int index) { return s_frameTouches[index]; }

        public static bool GetKey(KeyCode key) { return s_frameHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>No stick is connected: every axis rests at 0.</summary>
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>
        /// Always empty here, whereas Unity lists the names of connected controllers.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }

        // ---- the host's side ----

        internal static void SetKey(KeyCode key, bool held) { if (held) s_held.Add(key); else s_held.Remove(key); }
        internal static void SetTouches(Touch[] touches) { s_touches = new List<Touch>(touches ?? new Touch[0]); }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_held) if (!s_frameHeld.Contains(k)) s_down.Add(k);
            foreach (KeyCode k in s_frameHeld) if (!s_held.Contains(k)) s_up.Add(k);
            s_frameHeld.Clear();
            s_frameHeld.UnionWith(s_held);
            s_frameTouches = s_touches.ToArray();
        }

        /// <summary>After a frame, began and moved touches rest (stationary), ended and canceled ones are gone.</summary>
        internal static void EndFrame()
        {
            List<Touch> next = new List<Touch>();
            foreach (Touch t in s_touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch r = t;
                r.phase = TouchPhase.Stationary;
                r.deltaPosition = Vector2.zero;
                r.tapCount = t.tapCount;
                next.Add(r);
            }
            s_touches = next;
        }

        internal static void Reset()
        {
            s_held.Clear(); s_frameHeld.Clear(); s_down.Clear(); s_up.Clear();
            s_touches.Clear(); s_frameTouches = new Touch[0];
            s_mouse = Vector3.zero;
        }
    }
}
