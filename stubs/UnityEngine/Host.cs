// NOT Unity's: the host's part of the UnityEngine stand-in. Unity's player loop, scenes and devices are replaced
// by this class, which the example and the tests call (the game's scripts never do): step frames, run for a time,
// register scene loaders, set input, point Resources at a folder, read the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        static string s_resourcesFolder;

        /// <summary>Every Debug.Log / LogWarning / LogError line, in order.</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>Raised once per fixed step, after FixedUpdate (Physics subscribes).</summary>
        public static event Action FixedStep;

        /// <summary>Raised once per frame after Start and the fixed steps, just before Update: where the host
        /// delivers UI events, as NGUI's camera does from its own Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Where Resources.Load reads; default "Resources" beside the running assembly.</summary>
        public static string ResourcesFolder
        {
            get { return s_resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_resourcesFolder = value; Resources.Reset(); }
        }

        /// <summary>Destroys every object, forgets loaded resources and pending loads, puts time back to 0 and clears
        /// input, screen and the log. Registered scene loaders stay.</summary>
        public static void Reset()
        {
            SceneRuntime.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Screen.width = Screen.DefaultWidth;
            Screen.height = Screen.DefaultHeight;
            Random.seed = Random.DefaultSeed;
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            Application.quitRequested = false;
            Log.Clear();
        }

        /// <summary>Registers the loader Application.LoadLevel(name) runs; the registration order gives level indices.</summary>
        public static void RegisterScene(string name, Action loader)
        {
            if (!SceneRuntime.s_levelNames.Contains(name)) SceneRuntime.s_levelNames.Add(name);
            SceneRuntime.s_loaders[name] = loader;
        }

        /// <summary>One frame: input edges, Start, fixed steps (FixedUpdate, FixedStep), BeforeUpdate, Update, invokes, coroutines,
        /// LateUpdate, then the end of the frame (WaitForEndOfFrame, due destroys, LoadLevel).</summary>
        public static void Step(float deltaTime) { SceneRuntime.Step(deltaTime); }

        /// <summary>Steps frames of deltaTime until seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Activates the given roots as a loaded scene comes alive: all of them are active at once (so each
        /// finds the others), then each wakes - Awake and OnEnable down its hierarchy - in the order given.</summary>
        public static void Wake(params GameObject[] roots)
        {
            foreach (GameObject go in roots) go.m_activeSelf = true;
            foreach (GameObject go in roots) SceneRuntime.SyncTree(go.transform);
        }

        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
        public static void SetTouches(params Touch[] t) { Input.SetTouches(t); }

        /// <summary>The next GUI button drawn with this text reports a click.</summary>
        public static void ClickGUI(string text) { GUI.Click(text); }

        /// <summary>The next GUI text area drawn hands back this text.</summary>
        public static void TypeGUI(string text) { GUI.Type(text); }

        /// <summary>Sends a message to every live object, as Unity sends OnApplicationPause and OnApplicationQuit.</summary>
        public static void SendToAll(string message, object value)
        {
            foreach (GameObject go in new List<GameObject>(SceneRuntime.Objects()))
                SceneRuntime.SendMessage(go, message, value, true, SendMessageOptions.DontRequireReceiver);
        }

        internal static void RaiseBeforeUpdate()
        {
            Action a = BeforeUpdate;
            if (a == null) return;
            try { a(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void RaiseFixedStep()
        {
            Action a = FixedStep;
            if (a == null) return;
            try { a(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}
