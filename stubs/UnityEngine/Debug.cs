// Stand-in for Unity's engine (part of the UnityEngine stand-in): Debug. Every line goes to Console.Out and Host.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        internal static void Write(string line)
        {
            Host.Log.Add(line);
            Console.Out.WriteLine(line);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        public static void Log(object message, Object context) { Write(Text(message)); }
        public static void LogWarning(object message) { Write(Text(message)); }
        public static void LogWarning(object message, Object context) { Write(Text(message)); }
        public static void LogError(object message) { Write(Text(message)); }
        public static void LogError(object message, Object context) { Write(Text(message)); }
        public static void LogException(Exception exception) { Write(exception.ToString()); }
        public static void LogException(Exception exception, Object context) { Write(exception.ToString()); }

        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
