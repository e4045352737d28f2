// Stand-in for Unity's engine (part of the UnityEngine stand-in): Time. Time moves only when the host steps a frame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Here this only adds up the stepped dt values. In Unity it reads the real clock, so it
        /// moves even within a frame and between calls.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        internal static float levelLoadTime;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = smoothDeltaTime = fixedTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
