// Stand-in for UnityEngine's Debug (Unity cannot be had here): one line per message on the console.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) { write("[Log] ", message); }
        public static void LogWarning(object message) { write("[Warning] ", message); }
        public static void LogError(object message) { write("[Error] ", message); }
        public static void LogException(Exception exception) { Player.logException(exception); }

        static void write(string kind, object message)
        {
            string text = message is Exception ex ? ex.GetType().Name + ": " + ex.Message : message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(kind + text.Replace("\r", "").Replace("\n", " | "));
        }
    }
}
