// Stand-in for the in-house engine's logger: messages go to UnityEngine.Debug; from InitLogging on, the lines logged are kept in
// memory for the log search (no log file is written or uploaded).
using System;
using System.Collections.Generic;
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
            if (!s_Keeping)
            {
                s_Keeping = true;
                Application.logMessageReceived += (text, stackTrace, type) => s_Lines.Add((type, text));
            }
            Debug.Log($"GS_Debug: logging on (save {saveLog}, {content})");
        }

        static bool s_Keeping;
        static readonly List<(LogType type, string text)> s_Lines = new List<(LogType, string)>();

        // The kept lines, oldest first, whose type's bit (1 << (int)type) is in the mask and whose
        // text contains the key (any text for an empty key).
        public static List<string> SearchLogs(int mask, string key)
        {
            var found = new List<string>();
            foreach ((LogType type, string text) in s_Lines)
                if ((mask & (1 << (int)type)) != 0 && (string.IsNullOrEmpty(key) || text.Contains(key)))
                    found.Add(text);
            return found;
        }

        // The logger's switches, set by the program at start.
        public static bool DebugModel;
        public static bool ShowLog;
        public static bool ShowKcpConnect;
        public static bool OnRedundancy;
        public static bool SaveLogToLocal;
        public static string LocalLogDir;

        // Keeps the lines logged from now on (as InitLogging does), until unregistered.
        public static void RegisterLogMessageReceive()
        {
            Application.logMessageReceived -= Keep;
            Application.logMessageReceived += Keep;
        }

        public static void UnregisterLogMessageReceive() => Application.logMessageReceived -= Keep;

        public static void ClearLog() => s_Lines.Clear();

        static void Keep(string text, string stackTrace, LogType type) => s_Lines.Add((type, text));

        public static void WriteAllLog() => Debug.Log("GS_Debug: no log file is kept");

        public static void OpenFile() => Debug.Log("GS_Debug: no log file to open");

        public static void DeleteAllLogFiles() => Debug.Log("GS_Debug: no log files to delete");

        public static void UploadLogFile() => Debug.LogWarning("GS_Debug: log upload is not available");

        // Where messages from outside C# (the Lua side) go; the program may point it elsewhere.
        public static Action<LogType, string> LogExternal = (type, message) => LogFormat(type, false, message);

        public static void LogError(string message) => Debug.LogError(message);
        public static void LogError(string format, params object[] args) => Debug.LogError(args.Length > 0 ? string.Format(format, args) : format);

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
