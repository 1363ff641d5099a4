/*
 * Gives the same quit tracking as CrashSightCore, with its own flag and lock, to a base that
 * declares only GetValue.
 */
using System;
using System.Security;
using UnityEngine;
using System.Runtime.ExceptionServices;
using Obf_P;
using Obf_U;

namespace Obf_P
{
    public abstract class CrashSightStatic
    {
        private static volatile bool s_isQuitting = false;
        private static System.Object s_quitLock = new System.Object();

        static CrashSightStatic()
        {
            Application.quitting += OnApplicationQuitting;
        }

        private static void OnApplicationQuitting()
        {
            lock (s_quitLock)
            {
                s_isQuitting = true;
            }
        }

        /// <summary>
        /// Reads the flag under the same lock as the handler, and once the flag is set to true
        /// nothing resets it.
        /// </summary>
        public static bool IsQuitting()
        {
            lock (s_quitLock)
            {
                return s_isQuitting;
            }
        }

        public abstract string GetValue(int arg1, int arg2);
    }
}
