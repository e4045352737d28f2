// Stand-in for Unity's engine (part of the UnityEngine stand-in): Application.
// LoadLevel takes effect at the end of the frame: every root not kept by DontDestroyOnLoad is destroyed,
// loadedLevelName is set and the loader the host registered for that name runs (none: an empty scene).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit (the host decides what to do with it).</summary>
        public static bool quitRequested { get; internal set; }

        public static void LoadLevel(string name) { SceneRuntime.s_pendingLevel = name; }
    }
}
