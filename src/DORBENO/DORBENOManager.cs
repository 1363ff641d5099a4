using System;
using System.Collections.Generic;
using HappyEngine.Base;

namespace DORBENO
{
    /// <summary>
    /// Fetches the version notices for VersionNoticeUtil. No notice service answers here, so every
    /// request completes as failed.
    /// </summary>
    public class DORBENOManager : Singleton<DORBENOManager>
    {
        public int Obf_iRequests;

        public void Obf_TCA(string url, Action<bool, byte[]> onComplete, Dictionary<string, string> headers, Dictionary<string, string> body, string callbackKey)
        {
            Obf_iRequests++;
            onComplete?.Invoke(false, null);
        }

        public void Obf_VCA(string dorbenoPath, Action<bool, string> onComplete, Dictionary<string, string> headers, Dictionary<string, string> body, string callbackKey)
        {
            Obf_iRequests++;
            onComplete?.Invoke(false, null);
        }

        // Asks for the notice version; nothing answers, so nothing is polled.
        public void Obf_QCA()
        {
            Obf_iRequests++;
        }

        public void Obf_rCA()
        {
            Obf_iRequests = 0;
        }
    }
}
