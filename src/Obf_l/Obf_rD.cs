/*
 * Takes each native event as a type number plus a JSON string and routes it into managed code. The
 * static entry point Obf_nMA resolves the Obf_RD context from the native handle, switches on the
 * type and calls one small handler per event kind. Each handler parses the JSON through
 * Obf_QD.ParseJson and drops the event when that returns null. Room, music and custom-data events
 * go to the context or to the object its Obf_dnA returns. Push-to-talk events skip the context and
 * use Obf_sD.Obf_GnA(). Types without their own handler fall back to the context's Obf_gnA.
 */
using VoiceChat;
using System;
using AOT;
using GME;
namespace Obf_l
{
    public class Obf_rD
    {
        /// <summary>
        /// Native code calls this through a function pointer. Under Unity's AOT builds such a
        /// reverse callback has to be a static method carrying MonoPInvokeCallback with its
        /// delegate type, so it must stay static and keep the attribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(NativeEventCallback))]
        public static void Obf_nMA(IntPtr handle, int eventType, string data) {
            // The raw int is still passed on as eventType, because the generic path and the
            // streaming handler need the number rather than the enum.
            ITMG_MAIN_EVENT_TYPE type = (ITMG_MAIN_EVENT_TYPE)eventType;
            // The handlers treat a null context as possible and guard every use with ?. so the
            // event is just skipped. The push-to-talk cases never touch it.
            Obf_RD context = Obf_RD.Obf_BnA(handle);
            switch (type)
            {
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_ENTER_ROOM: HandleEnterRoom(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_EXIT_ROOM: HandleExitRoom(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_ROOM_DISCONNECT: HandleRoomDisconnect(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_USER_UPDATE: HandleUserUpdate(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_RECORD_COMPLETED: HandleRecordCompleted(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_ROOM_MANAGEMENT_OPERATOR: HandleRoomManagementOperator(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_START: HandleMusicPlayStart(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_PROGRESS: HandleMusicPlayProgress(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_PAUSE: HandleMusicPlayPause(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_RESUME: HandleMusicPlayResume(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_MUSIC_PLAY_FINISH: HandleMusicPlayFinish(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_SWITCH_ROOM: HandleSwitchRoom(context, eventType, data); break;
                // Start and stop share one handler, and the eventType passed along keeps them
                // apart for the receiver.
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_ROOM_SHARING_START:
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_ROOM_SHARING_STOP: HandleRoomSharing(context, eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_NETWORK_QUALITY: HandleNetworkQuality(context, eventType, data); break;
                // This is the only case that ignores both the context and the payload, since
                // nothing in the data is read.
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_RECORD_FIRST_FRAME: HandlePttRecordFirstFrame(); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_RECORD_COMPLETE: HandlePttRecordComplete(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_UPLOAD_COMPLETE: HandlePttUploadComplete(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_DOWNLOAD_COMPLETE: HandlePttDownloadComplete(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_PLAY_COMPLETE: HandlePttPlayComplete(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_SPEECH2TEXT_COMPLETE: HandlePttSpeechToText(eventType, data); break;
                // Both streaming cases share one handler, which splits them again by comparing the
                // raw eventType.
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_STREAMINGRECOGNITION_COMPLETE:
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_STREAMINGRECOGNITION_IS_RUNNING: HandlePttStreamingRecognition(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_TEXT2SPEECH_COMPLETE: HandlePttTextToSpeech(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_PTT_TRANSLATE_TEXT_COMPLETE: HandlePttTranslateText(eventType, data); break;
                case ITMG_MAIN_EVENT_TYPE.ITMG_MAIN_EVENT_TYPE_CUSTOMDATA_UPDATE: HandleCustomData(context, eventType, data); break;
                // Unlisted types are forwarded unparsed, with subtype 0 and the raw JSON, so they
                // still reach the context without a dedicated handler.
                default: DispatchGenericEvent(context, eventType, 0, data); break;
            }
        }

        private static void HandleEnterRoom(Obf_RD context, int eventType, string data) {
            EventCallbackInfo info = Obf_QD.ParseJson<EventCallbackInfo>(data);
            if (info != null)
            {
                // Enter-room hands over the whole parsed EventCallbackInfo, so the receiver gets
                // both result and error_info.
                context?.Obf_DnA(info);
            }
        }

        private static void HandleExitRoom(Obf_RD context, int eventType, string data) {
            // Exit-room never reads its payload, so even malformed data still notifies the
            // context.
            context?.Obf_enA();
        }

        private static void HandleRoomDisconnect(Obf_RD context, int eventType, string data) {
            EventCallbackInfo info = Obf_QD.ParseJson<EventCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_EnA(info);
            }
        }

        private static void HandleUserUpdate(Obf_RD context, int eventType, string data) {
            UserInfoUpdateCallbackInfo info = Obf_QD.ParseJson<UserInfoUpdateCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_fnA(info);
            }
        }

        /// <summary>
        /// The payload is parsed only to check that it parses and to take operate_type as the
        /// subtype. The raw JSON, not the parsed object, is what gets dispatched.
        /// </summary>
        private static void HandleRoomManagementOperator(Obf_RD context, int eventType, string data) {
            RoomManagerOperateCallbackInfo info = Obf_QD.ParseJson<RoomManagerOperateCallbackInfo>(data);
            if (info != null)
            {
                DispatchGenericEvent(context, eventType, info.operate_type, data);
            }
        }

        private static void HandleMusicPlayStart(Obf_RD context, int eventType, string data) {
            PlayMusicCallbackInfo info = Obf_QD.ParseJson<PlayMusicCallbackInfo>(data);
            if (info != null)
            {
                // Guarded twice: nothing happens if the context is null or if its Obf_dnA()
                // returns null. The other music handlers below follow the same pattern.
                context?.Obf_dnA()?.OnMusicPlayStart(info);
            }
        }

        private static void HandleMusicPlayProgress(Obf_RD context, int eventType, string data) {
            PlayMusicProcessCallbackInfo info = Obf_QD.ParseJson<PlayMusicProcessCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_dnA()?.OnMusicPlayProgress(info);
            }
        }

        private static void HandleMusicPlayPause(Obf_RD context, int eventType, string data) {
            PlayMusicCallbackInfo info = Obf_QD.ParseJson<PlayMusicCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_dnA()?.OnMusicPlayPause(info);
            }
        }

        private static void HandleMusicPlayResume(Obf_RD context, int eventType, string data) {
            PlayMusicCallbackInfo info = Obf_QD.ParseJson<PlayMusicCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_dnA()?.OnMusicPlayResume(info);
            }
        }

        private static void HandleMusicPlayFinish(Obf_RD context, int eventType, string data) {
            PlayMusicFinishCallbackInfo info = Obf_QD.ParseJson<PlayMusicFinishCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_dnA()?.OnMusicPlayFinish(info);
            }
        }

        private static void HandleRecordCompleted(Obf_RD context, int eventType, string data) {
            AudioRecordCompleteCallbackInfo info = Obf_QD.ParseJson<AudioRecordCompleteCallbackInfo>(data);
            if (info != null)
            {
                // Record completion goes to the same target as the music events rather than to the
                // context itself.
                context?.Obf_dnA()?.OnAudioRecordComplete(info);
            }
        }

        private static void HandleSwitchRoom(Obf_RD context, int eventType, string data) {
            EventCallbackInfo info = Obf_QD.ParseJson<EventCallbackInfo>(data);
            if (info != null)
            {
                // Unlike other generic dispatches, this one sends result as the subtype and
                // error_info as the data string instead of the raw JSON. For example,
                // {"result":7,"error_info":"x"} becomes (eventType, 7, "x").
                DispatchGenericEvent(context, eventType, info.result, info.error_info);
            }
        }

        private static void HandleRoomSharing(Obf_RD context, int eventType, string data) {
            EventCallbackInfo info = Obf_QD.ParseJson<EventCallbackInfo>(data);
            if (info != null)
            {
                // Same shape as switch-room: for both start and stop, result becomes the subtype
                // and error_info becomes the data string.
                DispatchGenericEvent(context, eventType, info.result, info.error_info);
            }
        }

        private static void HandleNetworkQuality(Obf_RD context, int eventType, string data) {
            NetworkQualityCallbackInfo info = Obf_QD.ParseJson<NetworkQualityCallbackInfo>(data);
            if (info != null)
            {
                context?.Obf_FnA(info);
            }
        }

        private static void HandlePttRecordFirstFrame() {
            // Every push-to-talk handler calls members on the object from Obf_sD.Obf_GnA()
            // directly, without the null guard the context paths use.
            Obf_sD.Obf_GnA().Obf_hnA();
        }

        private static void HandlePttRecordComplete(int eventType, string data) {
            PTTRecordCompleteCallbackInfo info = Obf_QD.ParseJson<PTTRecordCompleteCallbackInfo>(data);
            if (info != null)
            {
                Obf_sD.Obf_GnA().Obf_HnA(info);
            }
        }

        private static void HandlePttUploadComplete(int eventType, string data) {
            PTTUploadCompleteCallbackInfo info = Obf_QD.ParseJson<PTTUploadCompleteCallbackInfo>(data);
            if (info != null)
            {
                Obf_sD.Obf_GnA().Obf_inA(info);
            }
        }

        private static void HandlePttDownloadComplete(int eventType, string data) {
            PTTDownloadCompleteCallbackInfo info = Obf_QD.ParseJson<PTTDownloadCompleteCallbackInfo>(data);
            if (info != null)
            {
                Obf_sD.Obf_GnA().Obf_InA(info);
            }
        }

        private static void HandlePttPlayComplete(int eventType, string data) {
            PTTPlayCompleteCallbackInfo info = Obf_QD.ParseJson<PTTPlayCompleteCallbackInfo>(data);
            if (info != null)
            {
                Obf_sD.Obf_GnA().Obf_jnA(info);
            }
        }

        private static void HandlePttSpeechToText(int eventType, string data) {
            PTTSpeech2TextCallbackInfo info = Obf_QD.ParseJson<PTTSpeech2TextCallbackInfo>(data);
            if (info != null)
            {
                Obf_sD.Obf_GnA().Obf_JnA(info);
            }
        }

        private static void HandlePttStreamingRecognition(int eventType, string data) {
            PTTStreamingRecognitionCallbackInfo info = Obf_QD.ParseJson<PTTStreamingRecognitionCallbackInfo>(data);
            if (info != null)
            {
                // 5006 is a literal that is not tied to the enum in code, so it must match by hand
                // one of the two case values that route here. On a match the info goes to Obf_KnA,
                // and otherwise it goes to Obf_knA.
                if (eventType == 5006)
                {
                    Obf_sD.Obf_GnA().Obf_KnA(info);
                }
                else
                {
                    Obf_sD.Obf_GnA().Obf_knA(info);
                }
            }
        }

        private static void HandlePttTranslateText(int eventType, string data) {
            PTTTranslateTextCompleteCallbackInfo info = Obf_QD.ParseJson<PTTTranslateTextCompleteCallbackInfo>(data);
            if (info != null)
            {
                // Only result is taken from the parsed object. It is passed together with the raw
                // JSON, which still holds the source fields and the nested target_text array.
                Obf_sD.Obf_GnA().Obf_lnA(info.result, data);
            }
        }

        private static void HandlePttTextToSpeech(int eventType, string data) {
            PTTTextToSpeechCompleteCallbackInfo info = Obf_QD.ParseJson<PTTTextToSpeechCompleteCallbackInfo>(data);
            if (info != null)
            {
                // The parsed object is unpacked into result, serial number and file id, and the
                // raw JSON is not forwarded.
                Obf_sD.Obf_GnA().Obf_LnA(info.result, info.serial_number, info.file_id);
            }
        }

        private static void HandleCustomData(Obf_RD context, int eventType, string data) {
            CustomDataCallbackInfo info = Obf_QD.ParseJson<CustomDataCallbackInfo>(data);
            if (info != null)
            {
                // sub_type from the payload becomes the subtype, and the raw JSON is passed along,
                // so content and sender_id are only available inside that string.
                context?.Obf_gnA(eventType, info.sub_type, data);
            }
        }

        /// <summary>
        /// A shared fallback used by the default case and by the handlers that reduce their payload
        /// to a subtype and a data string. A null context drops the event silently.
        /// </summary>
        private static void DispatchGenericEvent(Obf_RD context, int eventType, int subType, string data) {
            context?.Obf_gnA(eventType, subType, data);
        }
    }
}
