/*
 * Returns Unity's current managed stack trace by default, or an empty string when
 * UseUnityLogHandler is set.
 */
using System;
using System.Security;
using UnityEngine;
using System.Runtime.ExceptionServices;
using Obf_P;
using Obf_U;

public class CrashSightDebugger
{
	public static bool UseUnityLogHandler = false;
	
    /// <summary>
    /// The body is empty, so this call leaves UseUnityLogHandler unchanged.
    /// </summary>
    public static void SetUnityLogHandlerEnabled(bool enabled)
    {
    }
        
    private static string s_unityLogHandlerStackTrace;
    
    public static string GetStackTrace()
    {
        if (!UseUnityLogHandler)
        {
            return StackTraceUtility.ExtractStackTrace();
        }
        
        s_unityLogHandlerStackTrace = String.Empty;
        return s_unityLogHandlerStackTrace;
    }
}
