/*
 * Connects one native context handle to the abstract members of Obf_vD. The constructor reads the
 * handle from the given Obf_RD once. Every overridden int-returning method passes that stored
 * handle, followed by its own arguments, to a matching static Obf_mD call and returns the result
 * unchanged. In the other direction, the On... methods take the parsed callback classes and each
 * raises one overridden event with the fields unpacked. Events are raised with ?.Invoke, so a
 * callback with no subscriber is simply dropped.
 */
using VoiceChat;
using System;
using System.Diagnostics.CodeAnalysis;
using GME;
namespace Obf_l
{
    public class Obf_PD:Obf_vD
    {
        /// <summary>
        /// Set once in the constructor and never reassigned in this class. Every forwarding method
        /// passes it as the first argument to Obf_mD.
        /// </summary>
        private IntPtr contextHandle = IntPtr.Zero;
        /// <summary>
        /// tmgContext must not be null, or the constructor throws a NullReferenceException before
        /// any handle is stored.
        /// </summary>
        public Obf_PD(Obf_RD tmgContext){contextHandle = tmgContext.Obf_bnA();}
        public override event SoundStartedCallback Obf_a;
        public override event SoundProgressCallback Obf_A;
        public override event SoundFinishedCallback Obf_b;
        public override event SoundStoppedCallback Obf_B;
        public override event RecordFinishedCallback Obf_c;
        public override event RecordEventCallback Obf_C;
        public void OnMusicPlayStart(PlayMusicCallbackInfo info)
        {
            Obf_a?.Invoke(info.sound_id);
        }

        public void OnMusicPlayProgress(PlayMusicProcessCallbackInfo info)
        {
            // Subscribers receive the id, then the total duration, then the current position. For
            // a payload with process_ms 1500 and duration_ms 60000, the call is (id, 60000, 1500).
            Obf_A?.Invoke(info.sound_id, info.duration_ms, info.process_ms);
        }

        public void OnMusicPlayPause(PlayMusicCallbackInfo info)
        {
            Obf_b?.Invoke(info.sound_id);
        }

        public void OnMusicPlayResume(PlayMusicCallbackInfo info)
        {
            Obf_B?.Invoke(info.sound_id);
        }

        public void OnMusicPlayFinish(PlayMusicFinishCallbackInfo info)
        {
            Obf_c?.Invoke(info.result, info.sound_id, info.is_finished, info.file_path);
        }

        public void OnAudioRecordComplete(AudioRecordCompleteCallbackInfo info)
        {
            // The result goes first and event_id second, the reverse of their order in
            // AudioRecordCompleteCallbackInfo.
            Obf_C?.Invoke(info.result, info.event_id, info.file_path);
        }
        /// <summary>
        /// The overloads here differ only in the type of value: a float value goes to Obf_XLA and
        /// an int value goes to Obf_VLA.
        /// </summary>
        public override int Obf_xDD(int id, float value){return Obf_mD.Obf_XLA(contextHandle, id, value);}
        public override int Obf_XDD(int id, int value){return Obf_mD.Obf_VLA(contextHandle, id, value);}
        public override int Obf_yDD(int value){return Obf_mD.Obf_wLA(contextHandle, value);}
        public override int Obf_YDD(int id, int value){return Obf_mD.Obf_WLA(contextHandle, id, value);}
        public override int Obf_zDD(int value){return Obf_mD.Obf_xLA(contextHandle, value);}
        public override int Obf_ZDD(int value){return Obf_mD.Obf_yLA(contextHandle, value);}
        public override int Obf_aeD(int value){return Obf_mD.Obf_YLA(contextHandle, value);}
        public override int Obf_AeD(int value){return Obf_mD.Obf_vLA(contextHandle, value);}
        public override int Obf_beD(int id, string filePath, int value){return Obf_mD.Obf_SLA(contextHandle, id, filePath, value);}
        public override int Obf_BeD(int value){return Obf_mD.Obf_TLA(contextHandle, value);}
        public override int Obf_ceD(int value){return Obf_mD.Obf_uLA(contextHandle, value);}
        public override int Obf_CeD(int value){return Obf_mD.Obf_tLA(contextHandle, value);}
        public override int Obf_deD(int id, int value){return Obf_mD.Obf_zLA(contextHandle, id, value);}
        public override int Obf_DeD(int id, bool enabled){return Obf_mD.Obf_ZLA(contextHandle, id, enabled);}
        public override int Obf_eeD(int id, bool enabled){return Obf_mD.Obf_amA(contextHandle, id, enabled);}
        /// <summary>
        /// The recording-content enum is cast to int before it reaches Obf_mD.Obf_BmA, while
        /// Obf_FeD and Obf_geD below pass their enum values as they are.
        /// </summary>
        public override int Obf_EeD(string filePath, ITMG_AUDIO_RECORDING_CONTENT content){return Obf_mD.Obf_BmA(contextHandle, filePath, (int)content);}
        public override int Obf_feD(){return Obf_mD.Obf_cmA(contextHandle);}
        public override int Obf_FeD(ITMG_VOICE_TYPE voiceType){return Obf_mD.Obf_AmA(contextHandle, voiceType);}
        public override int Obf_geD(ITMG_KARAOKE_TYPE karaokeType){return Obf_mD.Obf_bmA(contextHandle, karaokeType);}
        public override int Obf_GeD(int value){return Obf_mD.Obf_ULA(contextHandle, value);}
        public override int Obf_heD(string value){return Obf_mD.Obf_CmA(contextHandle, value);}
        public override int Obf_HeD(){return Obf_mD.Obf_dmA(contextHandle);}
        public override int Obf_ieD(int value){return Obf_mD.Obf_DmA(contextHandle, value);}
    }
}
