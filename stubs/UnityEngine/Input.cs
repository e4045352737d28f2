// Stand-in for Unity's engine (part of the UnityEngine stand-in): Input, Touch and TouchPhase.
// Reads what the host sets (Host.SetKey/SetAxis/SetTouches/SetMouse); down and up edges are derived per frame.
using System;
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

    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_frameHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> s_frameAxes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> s_prevAxes = new Dictionary<string, float>();
        static List<Touch> s_touches = new List<Touch>();
        static Touch[] s_frameTouches = new Touch[0];
        static Vector3 s_mouse;

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
        public static Vector3 mousePosition { get { return s_mouse; } }
        public static bool anyKey { get { return s_frameHeld.Count > 0 || s_frameTouches.Length > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static string inputString { get { return ""; } }

        public static Touch[] touches { get { return (Touch[])s_frameTouches.Clone(); } }
        public static int touchCount { get { return s_frameTouches.Length; } }
        public static Touch GetTouch(int index) { return s_frameTouches[index]; }

        public static bool GetKey(KeyCode key) { return s_frameHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_frameAxes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        /// <summary>A button is an axis the host set to a non-zero value.</summary>
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static bool GetButtonDown(string buttonName)
        {
            float prev;
            return GetButton(buttonName) && (!s_prevAxes.TryGetValue(buttonName, out prev) || prev == 0f);
        }
        public static bool GetButtonUp(string buttonName)
        {
            float prev;
            return !GetButton(buttonName) && s_prevAxes.TryGetValue(buttonName, out prev) && prev != 0f;
        }

        public static string[] GetJoystickNames() { return new string[0]; }
        public static void ResetInputAxes() { s_axes.Clear(); s_frameAxes.Clear(); }

        static KeyCode ToKeyCode(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
            KeyCode k;
            if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // ---- the host's side ----

        internal static void SetKey(KeyCode key, bool held) { if (held) s_held.Add(key); else s_held.Remove(key); }
        internal static void SetAxis(string name, float value) { s_axes[name] = value; }
        internal static void SetTouches(Touch[] touches) { s_touches = new List<Touch>(touches ?? new Touch[0]); }
        internal static void SetMouse(Vector3 position, int button, bool held)
        {
            s_mouse = position;
            if (button >= 0) SetKey(KeyCode.Mouse0 + button, held);
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_held) if (!s_frameHeld.Contains(k)) s_down.Add(k);
            foreach (KeyCode k in s_frameHeld) if (!s_held.Contains(k)) s_up.Add(k);
            s_frameHeld.Clear();
            s_frameHeld.UnionWith(s_held);
            s_prevAxes.Clear();
            foreach (KeyValuePair<string, float> p in s_frameAxes) s_prevAxes[p.Key] = p.Value;
            s_frameAxes.Clear();
            foreach (KeyValuePair<string, float> p in s_axes) s_frameAxes[p.Key] = p.Value;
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
            s_axes.Clear(); s_frameAxes.Clear(); s_prevAxes.Clear();
            s_touches.Clear(); s_frameTouches = new Touch[0];
            s_mouse = Vector3.zero;
        }
    }
}
