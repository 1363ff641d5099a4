// Stand-in for the Tencent IM SDK's data types (com.tencent.imsdk.unity types, enums and callbacks).
using System.Collections.Generic;

namespace com.tencent.imsdk.unity.enums
{
    public enum TIMResult { TIM_SUCC = 0, TIM_ERR_SDKUNINIT = -1, TIM_ERR_NOTLOGIN = -2, TIM_ERR_JSON = -3, TIM_ERR_PARAM = -4 }

    public enum TIMConvType { kTIMConv_Invalid = 0, kTIMConv_C2C = 1, kTIMConv_Group = 2 }

    /// <summary>
    /// Only text, image and sound elements are listed here; the real enum goes on with further
    /// element kinds, such as custom and file elements.
    /// </summary>
    public enum TIMElemType { kTIMElem_Text = 0, kTIMElem_Image = 1, kTIMElem_Sound = 2 }

    public enum TIMDownloadType { kTIMDownload_VideoThumb = 0, kTIMDownload_Video = 1, kTIMDownload_Sound = 2, kTIMDownload_File = 3 }
}

namespace com.tencent.imsdk.unity.callback
{
    using com.tencent.imsdk.unity.types;

    public delegate void ValueCallback<T>(int code, string desc, T data, string user_data);

    public delegate void NullValueCallback(int code, string desc, string user_data);

    public delegate void RecvNewMsgCallback(List<Message> message, string user_data);
}

namespace com.tencent.imsdk.unity.types
{
    using com.tencent.imsdk.unity.enums;

    public class SdkConfig
    {
        public string sdk_config_config_file_path;
        public string sdk_config_log_file_path;
    }

    public class Elem
    {
        public TIMElemType elem_type;
        public string text_elem_content;
        public string sound_elem_file_path;
        public string sound_elem_url;
        public int sound_elem_file_size;
        public int sound_elem_file_time;
    }

    public class Message
    {
        public string message_conv_id;
        public TIMConvType? message_conv_type;
        public bool? message_is_from_self;
        public string message_msg_id;
        public string message_sender;
        public ulong? message_server_time;
        public string message_cloud_custom_str;
        public List<Elem> message_elem_array;
    }

    public class GroupBaseInfo
    {
        public string group_base_info_group_id;
    }

    public class MsgGetMsgListParam
    {
        public uint msg_getmsglist_param_count;
        public bool msg_getmsglist_param_is_ramble;
    }

    public class DownloadElemParam
    {
        public TIMDownloadType msg_download_elem_param_type;
        public string msg_download_elem_param_url;
    }

    public class MsgDeleteParam
    {
        public bool msg_delete_param_is_ramble;
        public Message msg_delete_param_msg;
    }
}
