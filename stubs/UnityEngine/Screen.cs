// Stand-in for Unity's engine (part of the UnityEngine stand-in): Screen, SleepTimeout and SystemInfo.
// The screen is a fixed 1024 x 768; the device answers are fixed, plain values.
using System;

namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1024, DefaultHeight = 768;

        public static int width { get; internal set; } = DefaultWidth;
        public static int height { get; internal set; } = DefaultHeight;
        public static float dpi { get { return 132f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "StandIn CPU"; } }
        public static int systemMemorySize { get { return 1024; } }
    }
}
