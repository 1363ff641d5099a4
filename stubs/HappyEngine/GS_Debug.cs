// Stand-in for the in-house engine's logger: messages go to UnityEngine.Debug.
using UnityEngine;

namespace HappyEngine
{
    public static class GS_Debug
    {
        public static void LogError(string message) => Debug.LogError(message);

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
