using HappyEngine.Base;
using Obf_CA;

namespace NetworkLib
{
    /// <summary>
    /// Owns the chat service adapter. The script starts it with the app id and signs in through it,
    /// sends its requests to Adapter.Obf_kkD, and the module manager pumps it every two frames
    /// (Obf_kXC). The adapter reports the login state back here (Obf_OXC).
    /// </summary>
    public class NW_ChatNetworkManager : SingletonMonoBehaviour<NW_ChatNetworkManager>
    {
        public Obf_ei Adapter { get; private set; }

        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// A second call keeps the adapter already made.
        /// </summary>
        public Obf_ei Init(long sdkAppId)
        {
            if (Adapter == null)
            {
                Adapter = new Obf_ei(sdkAppId);
            }
            return Adapter;
        }

        public void Obf_OXC(bool loggedIn)
        {
            IsLoggedIn = loggedIn;
        }

        public void Obf_kXC()
        {
            Adapter?.Obf_lkD();
        }

        /// <summary>
        /// Signs out if signed in; the adapter is dropped.
        /// </summary>
        public override void Uninit()
        {
            if (Adapter != null && IsLoggedIn)
            {
                Adapter.Obf_LkD();
            }
            Adapter = null;
            IsLoggedIn = false;
        }
    }
}
