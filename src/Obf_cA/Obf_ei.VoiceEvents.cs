using HappyEngine.Base;
using NetworkLib;

namespace Obf_CA {
    public partial class Obf_ei
    {
        /// <summary>
        /// The voice adapter reports a finished recording (then sent to the target kept by
        /// HandleStartRecord) and a finished playback; both reach the script as responses.
        /// </summary>
        private void Obf_fyC()
        {
            Singleton<VoiceCallAdapter>.Instance.RecordFinished += OnRecordFinished;
            Singleton<VoiceCallAdapter>.Instance.PlayFinished += OnPlayAudioFinished;
            Obf_di.Obf_PXC("Voice.RecordAndPlayCallback", true);
        }
    }
}
