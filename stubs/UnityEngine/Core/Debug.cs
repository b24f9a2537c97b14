// Stand-in for Unity's Debug: logs go to the console (errors always, plain logs when OUTSET_VERBOSE is set) and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static readonly bool verbose = Environment.GetEnvironmentVariable("OUTSET_VERBOSE") != null;

        /// <summary>
        /// This stub always gives true, unlike Unity, where a release (non-development) player
        /// build gives false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(message, LogType.Log, null); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, null); }
        public static void LogError(object message) { Write(message, LogType.Error, null); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Error || type == LogType.Exception) Console.Error.WriteLine(type + ": " + text + (stackTrace == null ? "" : "\n" + stackTrace));
            else if (verbose) Console.WriteLine(text);
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }
}
