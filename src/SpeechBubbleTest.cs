/*
 * Provides an in-game tool for writing dialogue lines. Awake gathers every public static
 * DialogueCharacter field by reflection, keyed by field name. OnGUI lets the user choose a
 * character, edit text, wrap the selection in a white colour tag or remove the tag around the
 * cursor. It copies the text to the system clipboard as an escaped C# string, either bare or
 * inside a story or in-game call. UpdateBubble rebuilds the preview bubble under bubbleParent
 * whenever the text or character changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using PS.Utils;

public class SpeechBubbleTest : MonoBehaviour {

    public Transform bubbleParent;

    private Dictionary<string, DialogueCharacter> characters;

    private void Awake()
    {
        DialogueCharacter.InitializeCharacters();
        characters = new Dictionary<string, DialogueCharacter>();

        FieldInfo[] members = typeof(DialogueCharacter).GetFields();
        Logger.Log("Fields: " + members.Length);
        foreach (FieldInfo fi in members)
        {
            if (fi.FieldType != typeof(DialogueCharacter))
                continue;

            // GetValue(null) reads the static value, so the field's name is the key used later in
            // the generated DialogueCharacter.<name> code.
            DialogueCharacter c = fi.GetValue(null) as DialogueCharacter;

            Logger.Log("member " + c.name + " " + fi.Name);
            characters.Add(fi.Name, c);
        }

        // The first collected name becomes the default character; with no matching fields this
        // index throws.
        character = new List<string>(characters.Keys)[0];
    }

    private string character;

    private string text = "Hey!";

    void OnGUI() {
        List<string> keys = new List<string>(characters.Keys);

        string previous = character;

        foreach (string key in characters.Keys)
        {
            if (GUILayout.Button("Character: " + key))
                character = key;
        }

        GUILayout.Label("Edit text (use line break!):");

        string previousText = text;
        text = GUILayout.TextArea(text, GUILayout.MaxWidth(200));

        // The bubble is rebuilt only on a change, not on every OnGUI call.
        if (previousText != text || previous != character)
            UpdateBubble();

        // The focused TextEditor supplies the cursor position (pos) and selection anchor
        // (selectPos) used below.
        TextEditor editor = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;

        bool removeButton = false;
        int cursor = editor.pos;
        // Looks for the closing tag "[-]" at or after the cursor.
        int removeCursor = text.IndexOf("[-]", cursor);
        if (removeCursor != -1)
        {
            removeButton = true;

            // Removal is offered only when no opening tag lies between the cursor and that closing
            // tag. For "a[ffffff]b[-]" with the cursor at 9, the first "[" found is the close at
            // 10, so the button appears; with the cursor at 0 the tag at 1 has "]" at 8, so it
            // does not.
            int co = cursor;
            while (true)
            {
                // Opening tags are "[rrggbb]" (8 characters) or "[rrggbbaa]" (10), so their "]" is
                // at offset 7 or 9. Offsets past the end of the text are skipped.
                co = text.IndexOf("[", co);
                if (co == -1 || co == removeCursor)
                    break;

                // check if it's an unclosed one
                if ((co + 7 < text.Length && text.Substring(co + 7, 1) == "]") || (co + 9 < text.Length && text.Substring(co + 9, 1) == "]"))
                {
                    removeButton = false;
                    break;
                }

                co = co + 1;
            }
        }

        if (removeButton)
        {
            if (GUILayout.Button("Remove color at cursor."))
            {
                // Drops the three characters of "[-]" first, then searches backward from that spot
                // for the nearest opening tag of either length.
                text = text.Substring(0, removeCursor) + text.Substring(removeCursor + 3);
                int open = removeCursor;
                while (true)
                {
                    open = text.LastIndexOf("[", open - 1);
                    if (open == -1)
                        break;

                    if (open + 7 < text.Length && text.Substring(open + 7, 1) == "]")
                    {
                        // found it
                        text = text.Substring(0, open) + text.Substring(open + 8);

                        // The removed tag lies before the cursor, so the cursor and anchor move
                        // back by its length.
                        editor.pos -= 8;
                        editor.selectPos -= 8;
                        break;
                    }

                    if (open + 9 < text.Length && text.Substring(open + 9, 1) == "]")
                    {
                        // found it
                        text = text.Substring(0, open) + text.Substring(open + 10);

                        editor.pos -= 10;
                        editor.selectPos -= 10;
                        break;
                    }
                }

                UpdateBubble();
            }
        }
        else
        {
            if (GUILayout.Button("Colorize selection (white)."))
            {
                Logger.Log("pos: " + cursor + " sel: " + editor.selectPos);
                // Min and Max make the result the same whichever way the selection was dragged.
                int start = Mathf.Min(cursor, editor.selectPos);
                int end = Mathf.Max(cursor, editor.selectPos);

                // For "hello" with 1 to 3 selected this gives "h[ffffff]el[-]lo".
                text = text.Substring(0, start) + "[ffffff]" + text.Substring(start, end - start) + "[-]" + text.Substring(end);
                editor.selectPos = editor.pos = editor.pos + 8;

                UpdateBubble();
            }
        }

        // Real newlines become the two characters \n and quotes are backslash-escaped, so the
        // copied text can go inside a C# string literal.
        string copyText = string.Join("\\n", text.Split("\n".ToCharArray()[0]));
        copyText = copyText.Replace("\"", "\\\"");

        if (GUILayout.Button("Text to Clipboard"))
        {
            ClipboardHelper.clipBoard = copyText;
        }

        if (GUILayout.Button("Story line to Clipboard"))
        {
            ClipboardHelper.clipBoard = "yield return StartCoroutine( \"Say\", new object[] {DialogueCharacter." + character + ", \"" + copyText + "\"});";
        }

        if (GUILayout.Button("In-game line to Clipboard"))
        {
            ClipboardHelper.clipBoard = "inGameGUI.ShowMessage(DialogueCharacter." + character + ", \"" + copyText + "\", false, false);";
        }

        if (GUILayout.Button("Replace \\n with new line"))
        {
            // Reverses the escaping, turning pasted \n sequences back into line breaks.
            text = text.Replace("\\n", "\n");
            UpdateBubble();
        }
    }

    /// <summary>
    /// Reads and writes the system clipboard through GUIUtility's non-public static
    /// systemCopyBuffer property, found by reflection once and cached; it throws if the property
    /// cannot be found.
    /// </summary>
    private class ClipboardHelper
    {
        private static PropertyInfo m_systemCopyBufferProperty = null;

        private static PropertyInfo GetSystemCopyBufferProperty()
        {
            if (m_systemCopyBufferProperty == null)
            {
                Type T = typeof(GUIUtility);
                m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);

                if (m_systemCopyBufferProperty == null)
                    throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
            }

            return m_systemCopyBufferProperty;
        }

        public static string clipBoard
        {
            get
            {
                PropertyInfo P = ClipboardHelper.GetSystemCopyBufferProperty();
                return (string)P.GetValue(null, null);
            }
            set
            {
                PropertyInfo P = ClipboardHelper.GetSystemCopyBufferProperty();
                P.SetValue(null, value, null);
            }
        }
    }

    private void UpdateBubble()
    {
        // The previous bubble is destroyed so only one preview remains.
        foreach (Transform t in bubbleParent)
            Destroy(t.gameObject);

        string xtext = text;
        Logger.Log("text: " + xtext);

        var bubble = SpeechBubble.GetBubble(characters[character], xtext, null);

        var bt = bubble.transform;
        bt.parent = bubbleParent;

        bubble.GetComponent<SpeechBubble>().NextState();

        // The new bubble is reset to its parent's origin and then shifted 200 units along x.
        Utils.SetTransformToIdentity(bt);
        bt.localPosition += new Vector3(200, 0, 0);
    }
}
