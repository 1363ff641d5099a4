/*
 * Plain serializable data classes that the JSON payloads of native events are parsed into, one
 * class per kind of event, so that Unity's JsonUtility can fill their public fields by matching
 * each field name to a JSON key. The field names therefore have to keep their exact snake_case
 * spelling. A renamed field silently stays at its default value (0, false or null), because
 * JsonUtility ignores keys that have no matching field. A few classes nest others, such as the
 * network quality report and the translation result.
 */
using System.Diagnostics.CodeAnalysis;
namespace GME
{
    [System.Serializable]
    public class EventCallbackInfo
    {
        public int result;
        public string error_info;
    }
    [System.Serializable]
    public class UserInfoUpdateCallbackInfo
    {
        public int event_id;
        /// <summary>
        /// Filled from a JSON array of strings under the key user_list.
        /// </summary>
        public string[] user_list;
    }
    [System.Serializable]
    public class AudioRecordCompleteCallbackInfo
    {
        public int event_id;
        public int result;
        public string file_path;
    }
    [System.Serializable]
    public class RoomManagerOperateCallbackInfo
    {
        public int operate_type;
        public string sender_id;
        public string receiver_id;
        public int result;
        public bool operate_value;
    }
    [System.Serializable]
    public class PlayMusicCallbackInfo
    {
        public long sound_id;
    }
    [System.Serializable]
    public class PlayMusicProcessCallbackInfo
    {
        public long sound_id;
        /// <summary>
        /// Both values are milliseconds exactly as sent. Obf_PD hands them to subscribers with
        /// duration_ms first and process_ms second, the reverse of the order declared here.
        /// </summary>
        public long process_ms;
        public long duration_ms;
    }
    [System.Serializable]
    public class PlayMusicFinishCallbackInfo
    {
        public int result;
        public long sound_id;
        public bool is_finished;
        public string file_path;
    }
    [System.Serializable]
    public class PTTRecordCompleteCallbackInfo
    {
        public int result;
        public string file_path;
    }
    [System.Serializable]
    public class PTTUploadCompleteCallbackInfo
    {
        public int result;
        public string file_path;
        public string file_id;
    }
    [System.Serializable]
    public class PTTDownloadCompleteCallbackInfo
    {
        public int result;
        public string file_path;
        public string file_id;
    }
    [System.Serializable]
    public class PTTPlayCompleteCallbackInfo
    {
        public int result;
        public string file_path;
    }
    [System.Serializable]
    public class PTTSpeech2TextCallbackInfo
    {
        public int result;
        public string file_id;
        public string text;
        public string target_text;
        public string audit_result;
    }
    [System.Serializable]
    public class PTTStreamingRecognitionCallbackInfo
    {
        public int result;
        public string file_id;
        public string file_path;
        public string text;
        public int slice_type;
        public int index;
    }
    /// <summary>
    /// Appears only as an array element inside PTTTranslateTextCompleteCallbackInfo. JsonUtility
    /// fills nested objects and arrays only for classes marked Serializable, so this attribute has
    /// to stay.
    /// </summary>
    [System.Serializable]
    public class PTTTranslateTextItem
    {
        public string target_language_code;
        public string translated_text;
    }
    [System.Serializable]
    public class PTTTranslateTextCompleteCallbackInfo
    {
        public int result;
        public string source_language_code;
        public string source_text;
        /// <summary>
        /// Each element pairs one target language code with its translated text, read from a JSON
        /// array of objects.
        /// </summary>
        public PTTTranslateTextItem[] target_text;
    }
    [System.Serializable]
    public class PTTTextToSpeechCompleteCallbackInfo
    {
        public int result;
        public int serial_number;
        public string file_id;
    }
    /// <summary>
    /// Nested inside NetworkQualityCallbackInfo, so it relies on the Serializable attribute to be
    /// filled during parsing.
    /// </summary>
    [System.Serializable]
    public class LocalNetworkQualityCallbackInfo
    {
        public int quality;
        public int rtt;
        public int up_loss;
        public int down_loss;
    }
    [System.Serializable]
    public class RemoteNetworkQualityCallbackInfo
    {
        public string user_id;
        public int quality;
        public int rtt;
        public int up_loss;
        public int down_loss;
    }
    [System.Serializable]
    public class NetworkQualityCallbackInfo
    {
        public LocalNetworkQualityCallbackInfo local;
        /// <summary>
        /// Unlike the single local entry, remote is an array, and each element carries its own
        /// user_id next to the same four quality numbers.
        /// </summary>
        public RemoteNetworkQualityCallbackInfo[] remote;
    }
    [System.Serializable]
    public class CustomDataCallbackInfo
    {
        public int sub_type;
        public string content;
        public string sender_id;
    }
}
