/*
 * Overrides the Obf_h callback: event id 1012 returns ClientVersion and ClientVersionCode joined
 * by an underscore, e.g. "1.2.0_120", and every other id returns "Test".
 */
using HappyEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.CSharp.Utility
{
    public class CrashSightCallbackHandler : Obf_h
    {
        public override string Obf_WaD(int eventId, int param)
        {
            if (eventId == 1012)
            {
                return $"{CrashSightHelper.ClientVersion}_{CrashSightHelper.ClientVersionCode}";
            }

            return "Test";
        }
    }
}
