/*
 * Sends errors and warnings to GS_Debug.LogFormat with the matching LogType, and e is a format
 * argument.
 */
using UnityEngine;
using HLQS;
using HappyEngine;

public class DevicesLevelGSLogger : DevicesLevelLogger
{
    public void LogError(string message, string e)
    {
        GS_Debug.LogFormat(LogType.Error, false, message, e);
    }

    public void LogWarning(string message)
    {
        GS_Debug.LogFormat(LogType.Warning, false, message);
    }
}
