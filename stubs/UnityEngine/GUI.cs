// Part of the stand-in for Unity's engine (not Unity's code): the immediate-mode GUI draws
// nothing. A button reports a click, and a text area an edit, only when the host has queued one
// (Host.ClickGUI and Host.TypeGUI); otherwise buttons stay unclicked and text areas
// hand their text back unchanged. The copy buffer keeps its text in memory and logs what is copied
// (Debug.Log).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> clicks = new List<string>();
        static readonly Queue<string> edits = new Queue<string>();

        public static Color color = Color.white;

        internal static void Click(string text)
        {
            clicks.Add(text);
        }

        internal static void Type(string text)
        {
            edits.Enqueue(text);
        }

        internal static bool Clicked(string text)
        {
            return clicks.Remove(text);
        }

        internal static string Edited(string text)
        {
            return edits.Count > 0 ? edits.Dequeue() : text;
        }

        public static void Label(Rect position, string text) { }

        public static bool Button(Rect position, string text)
        {
            return Clicked(text);
        }
    }

    public sealed class GUILayoutOption
    {
        internal readonly float maxWidth;

        internal GUILayoutOption(float maxWidth)
        {
            this.maxWidth = maxWidth;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Clicked(text);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return GUI.Edited(text);
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption(maxWidth);
        }
    }

    public class TextEditor
    {
        /// <summary>Cursor and selection start, as character indices.</summary>
        public int pos;
        public int selectPos;
    }

    public static class GUIUtility
    {
        static readonly Dictionary<int, object> states = new Dictionary<int, object>();

        /// <summary>The control with keyboard focus; 0 for none.</summary>
        public static int keyboardControl;

        static string copyBuffer = "";

        /// <summary>The clipboard (kept in memory); what is copied is written to the log.</summary>
        internal static string systemCopyBuffer
        {
            get { return copyBuffer; }
            set { copyBuffer = value; Debug.Log("GUIUtility.systemCopyBuffer " + value); }
        }

        /// <summary>The state object of a control, made on first use and kept for its id.</summary>
        public static object GetStateObject(Type t, int controlID)
        {
            object state;
            if (!states.TryGetValue(controlID, out state) || state.GetType() != t)
            {
                state = Activator.CreateInstance(t);
                states[controlID] = state;
            }
            return state;
        }
    }

    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;
        Material m_Material;

        /// <summary>The text's own material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new Material();
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
