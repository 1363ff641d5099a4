// Stand-in for the in-house engine's logger: messages go to UnityEngine.Debug.
using System;
using UnityEngine;

namespace HappyEngine
{
    // What a log line records: its text alone.
    public enum Get
    {
        InnerText
    }

    public static class GS_Debug
    {
        // Messages already go to the console; no log file is kept here, so this only says so.
        public static void InitLogging(bool enableLog, bool saveLog, Get content)
        {
            Debug.Log($"GS_Debug: logging on (save {saveLog}, {content})");
        }

        // Where messages from outside C# (the Lua side) go; the program may point it elsewhere.
        public static Action<LogType, string> LogExternal = (type, message) => LogFormat(type, false, message);

        public static void LogError(string message) => Debug.LogError(message);

        public static void LogException(Exception exception) => Debug.LogException(exception);

        public static void LogFormat(string format, params object[] args) => LogFormat(LogType.Log, false, format, args);

        // A line from the Lua side, logged as any other.
        public static void LogFormatLua(LogType type, bool force, string format, params object[] args) => LogFormat(type, force, format, args);

        public static void LogError(Exception e) => Debug.LogError(e.ToString());

        // A notice of success; green in the engine's console, a plain line here.
        public static void AddGreenLog(string message) => Debug.Log(message);

        public static void LogFormat(LogType type, bool force, string format, params object[] args)
        {
            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                Debug.LogError(message);
            else if (type == LogType.Warning)
                Debug.LogWarning(message);
            else
                Debug.Log(message);
        }
    }
}
