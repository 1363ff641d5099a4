/*
 * Logging helpers that write through Unity's Debug.Log with a fixed tag. Each logging method is
 * Conditional on UWA_POCO_DEBUG, so calls to it, together with the evaluation of their arguments,
 * are removed from builds that do not define that symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PocoCore
{
    class PocoDebug
    {
        [System.Diagnostics.Conditional("UWA_POCO_DEBUG")]
        public static void Log(string message)
        {
            Debug.Log("[ UWA_POCO_DEBUG ] " + message);
        }

        [System.Diagnostics.Conditional("UWA_POCO_DEBUG")]
        public static void LogList(string message, List<string> lst)
        {
            Debug.Log("[ UWA_POCO_DEBUG ] " + message);
            // Each element is written as its own log entry after the heading message.
            foreach (var s in lst)
                Debug.Log("[ UWA_POCO_DEBUG ] " + s);
        }

        [System.Diagnostics.Conditional("UWA_POCO_DEBUG")]
        public static void LogSet(string message, HashSet<string> set)
        {
            Debug.Log("[ UWA_POCO_DEBUG ] " + message);
            foreach (var s in set)
                Debug.Log("[ UWA_POCO_DEBUG ] " + s);
        }

        public static void Flush()
        {

        }
    }
}
