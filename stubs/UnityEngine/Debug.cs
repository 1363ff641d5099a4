// Stand-in for UnityEngine.Debug: messages go to the console and to Application.logMessageReceived; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context argument is ignored here and in the overloads below; Unity uses it to link
        /// the message to that object in the Console.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);

        /// <summary>
        /// These bodies are empty in this stub; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }

        static void Write(LogType type, object message)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
            string stackTrace = message is Exception ex ? ex.StackTrace ?? "" : "";
            if (type == LogType.Log)
                Console.Out.WriteLine(text);
            else
                Console.Error.WriteLine(type + ": " + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

}
