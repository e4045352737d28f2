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
        public static int levelCount { get { return SceneRuntime.s_levelNames.Count; } }
        public static bool isLoadingLevel { get { return SceneRuntime.s_pendingLevel != null; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static string unityVersion { get { return "4.6.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath { get { return PlayerPrefs.Folder; } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        /// <summary>Set by Quit (the host decides what to do with it).</summary>
        public static bool quitRequested { get; internal set; }

        public static void LoadLevel(string name) { SceneRuntime.s_pendingLevel = name; }

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < SceneRuntime.s_levelNames.Count) LoadLevel(SceneRuntime.s_levelNames[index]);
            else Debug.LogError("Level index " + index + " is not registered");
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation { isDone = true };
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }
}
