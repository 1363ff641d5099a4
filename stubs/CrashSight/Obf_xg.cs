// Stand-in for the crash reporter SDK's logger (Obf_xg) and crash agent core (Obf_Wg): log lines at or above the level go to the engine's log; the ANR report finds no crash service, so nothing is uploaded.
using UnityEngine;

namespace Obf_U
{
    public static class Obf_xg
    {
        public enum Level
        {
            Log,
            Error
        }

        static Level s_Level = Level.Log;

        public static void Obf_ygC(Level level) => s_Level = level;

        public static void Obf_YgC(string message)
        {
            if (s_Level <= Level.Log)
                Debug.Log("[CrashSight] " + message);
        }

        public static void Obf_ZgC(string message) => Debug.LogError("[CrashSight] " + message);
    }

    public static class Obf_Wg
    {
        // Called on the main loop when watching starts; without the crash service there is nothing to set up.
        public static void Obf_xgC() { }

        // Reports an ANR (type 1) to the crash service; there is none here.
        public static void Obf_WgC(int type) { }
    }
}
