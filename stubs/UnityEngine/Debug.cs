// Stand-in for Unity's UnityEngine.Debug: prints to the console with the level and keeps the log in EngineDriver.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static partial class Debug
    {
        /// <summary>
        /// This is fixed at true here; in Unity it is true only in the editor and development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { EngineDriver.Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is ignored here; Unity uses it to link the message to that object
        /// in the Console.
        /// </summary>
        public static void Log(object message, Object context) { EngineDriver.Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { EngineDriver.Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
        public static void LogWarning(object message) { EngineDriver.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { EngineDriver.Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { EngineDriver.Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
        public static void LogError(object message) { EngineDriver.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { EngineDriver.Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { EngineDriver.Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
        public static void LogException(Exception exception) { EngineDriver.Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) EngineDriver.Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) EngineDriver.Write(LogType.Assert, message);
        }
    }
}
