// Stand-in for the Unity engine: the console log.
using System;

namespace UnityEngine
{
    /// <summary>Console logging, one line per message.</summary>
    public static class Debug
    {
        /// <summary>Prints "[Log] message".</summary>
        public static void Log(object message)
        {
            Write("Log", message);
        }

        /// <summary>Prints "[Warning] message".</summary>
        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        /// <summary>Prints "[Error] message".</summary>
        public static void LogError(object message)
        {
            Write("Error", message);
        }

        /// <summary>Prints one line with its level.</summary>
        private static void Write(string level, object message)
        {
            Console.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
        }
    }
}
