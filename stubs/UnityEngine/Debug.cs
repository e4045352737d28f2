// Stand-in for Unity's engine (part of the UnityEngine stand-in): Debug. Every line goes to Console.Out and Host.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        internal static void Write(string line)
        {
            Host.Log.Add(line);
            Console.Out.WriteLine(line);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        /// <summary>
        /// The context argument is ignored, and warnings and errors print exactly like Log, whereas
        /// Unity keeps each message's log type and context object.
        /// </summary>
        public static void Log(object message, Object context) { Write(Text(message)); }
        public static void LogWarning(object message) { Write(Text(message)); }
        public static void LogWarning(object message, Object context) { Write(Text(message)); }
        public static void LogError(object message) { Write(Text(message)); }
        public static void LogError(object message, Object context) { Write(Text(message)); }
        public static void LogException(Exception exception) { Write(exception.ToString()); }
    }
}
