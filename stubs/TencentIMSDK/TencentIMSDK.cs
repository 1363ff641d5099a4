// Stand-in for the Tencent IM SDK (com.tencent.imsdk.unity.TencentIMSDK): a service held in memory for this one user, with no other members and no server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.tencent.imsdk.unity.callback;
using com.tencent.imsdk.unity.enums;
using com.tencent.imsdk.unity.types;

namespace com.tencent.imsdk.unity
{
    // Each call answers at once through the callback it is given: code 0 on success, 6014 when not
    // logged in. Sent messages are kept per conversation as its history; nobody else sends, so the
    // new-message callback is only stored. A download copies the file the url names, if there is one.
    public static class TencentIMSDK
    {
        /// <summary>
        /// The error codes are fixed numbers here, and every call answers through its callback
        /// before it returns, while the real SDK answers later, once the server has replied.
        /// </summary>
        public const int ErrNotLoggedIn = 6014;
        public const int ErrNotFound = 6017;

        static bool s_init;
        static string s_user;
        static int s_nextId;
        static readonly HashSet<string> s_groups = new HashSet<string>();
        static readonly Dictionary<string, List<Message>> s_history = new Dictionary<string, List<Message>>();
        static RecvNewMsgCallback s_recv;

        public static TIMResult Init(long sdk_app_id, SdkConfig config, bool is_test_env)
        {
            s_init = true;
            s_user = null;
            s_groups.Clear();
            s_history.Clear();
            s_recv = null;
            return TIMResult.TIM_SUCC;
        }

        /// <summary>
        /// user_sig is ignored here, so any signature logs in as user_id, whereas the real SDK
        /// checks the signature with the IM server.
        /// </summary>
        public static TIMResult Login(string user_id, string user_sig, ValueCallback<string> callback)
        {
            if (!s_init)
                return TIMResult.TIM_ERR_SDKUNINIT;
            s_user = user_id;
            callback?.Invoke(0, "", "", null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult Logout(ValueCallback<string> callback)
        {
            int code = s_user == null ? ErrNotLoggedIn : 0;
            s_user = null;
            callback?.Invoke(code, "", "", null);
            return TIMResult.TIM_SUCC;
        }

        public static void AddRecvNewMsgCallback(RecvNewMsgCallback callback, string user_data) => s_recv = callback;

        /// <summary>
        /// Any group id is taken and stored here, whereas the real service fails the join for a
        /// group that does not exist.
        /// </summary>
        public static TIMResult GroupJoin(string group_id, string hello_msg, ValueCallback<string> callback)
        {
            if (s_user != null)
                s_groups.Add(group_id);
            callback?.Invoke(s_user == null ? ErrNotLoggedIn : 0, "", "", null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult GroupQuit(string group_id, ValueCallback<string> callback)
        {
            int code = s_user == null ? ErrNotLoggedIn : s_groups.Remove(group_id) ? 0 : ErrNotFound;
            callback?.Invoke(code, "", "", null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult GroupGetJoinedGroupList(ValueCallback<List<GroupBaseInfo>> callback)
        {
            var groups = s_groups.Select(g => new GroupBaseInfo { group_base_info_group_id = g }).ToList();
            callback?.Invoke(s_user == null ? ErrNotLoggedIn : 0, "", groups, null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult MsgSendMessage(string conv_id, TIMConvType conv_type, Message message, StringBuilder message_id, ValueCallback<Message> callback)
        {
            if (s_user == null)
            {
                callback?.Invoke(ErrNotLoggedIn, "", message, null);
                return TIMResult.TIM_SUCC;
            }
            message.message_msg_id = "msg-" + (++s_nextId);
            message.message_sender = s_user;
            message.message_is_from_self = true;
            message.message_server_time = (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            message_id?.Append(message.message_msg_id);
            if (!s_history.TryGetValue(conv_id, out var list))
                s_history[conv_id] = list = new List<Message>();
            list.Add(message);
            callback?.Invoke(0, "", message, null);
            return TIMResult.TIM_SUCC;
        }

        // The newest messages first, as many as asked.
        public static TIMResult MsgGetMsgList(string conv_id, TIMConvType conv_type, MsgGetMsgListParam param, ValueCallback<List<Message>> callback)
        {
            // conv_type is ignored, so a one-to-one and a group conversation with the same id
            // share one history here, while the real SDK keeps them apart.
            s_history.TryGetValue(conv_id, out var list);
            var result = (list ?? new List<Message>()).AsEnumerable().Reverse().Take((int)param.msg_getmsglist_param_count).ToList();
            callback?.Invoke(s_user == null ? ErrNotLoggedIn : 0, "", result, null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult MsgClearHistoryMessage(string conv_id, TIMConvType conv_type, NullValueCallback callback)
        {
            s_history.Remove(conv_id);
            callback?.Invoke(s_user == null ? ErrNotLoggedIn : 0, "", null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult MsgDelete(string conv_id, TIMConvType conv_type, MsgDeleteParam param, NullValueCallback callback)
        {
            if (s_history.TryGetValue(conv_id, out var list))
                list.Remove(param.msg_delete_param_msg);
            callback?.Invoke(0, "", null);
            return TIMResult.TIM_SUCC;
        }

        public static TIMResult MsgDownloadElemToPath(DownloadElemParam param, string path, ValueCallback<string> callback)
        {
            string url = param.msg_download_elem_param_url;
            if (string.IsNullOrEmpty(url) || !File.Exists(url))
            {
                callback?.Invoke(ErrNotFound, "no such file", null, null);
                return TIMResult.TIM_SUCC;
            }
            File.Copy(url, path, true);
            callback?.Invoke(0, "OK", path, null);
            return TIMResult.TIM_SUCC;
        }
    }
}
