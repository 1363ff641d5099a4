/*
 * Bridges a Lua chat layer and the IM SDK through numbered request and response messages. Lua
 * calls Obf_kkD with a message id and serialized bytes, and the id picks a handler registered at
 * init, which deserializes the request and calls the SDK. SDK callbacks only push onto concurrent
 * queues: responses, received messages, status codes and history results. Obf_lkD, called
 * repeatedly from the caller's loop, drains a few items of each queue per call and hands each
 * response to the stored Lua callback through a pinned pointer. History replies are converted over
 * several calls and wait for their audio downloads before the single response is queued.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using com.tencent.imsdk.unity;
using com.tencent.imsdk.unity.callback;
using com.tencent.imsdk.unity.enums;
using com.tencent.imsdk.unity.types;
using HappyEngine;
using HappyEngine.Base;
using NetworkLib;
using Obf_cA;
using XLua;
using UnityEngine;

namespace Obf_CA {
    public partial class Obf_ei : Obf_ci
    {
        /// <summary>
        /// Status codes carried by _statusQueue. Obf_lkD maps LoginSucc (9) to connected and
        /// LoginFailed (2) or LogoutSucc (11) to disconnected, then runs any callback registered
        /// for that number. SensitiveTextSendFailed matches the send result on which OnSendText
        /// deletes the local copy.
        /// </summary>
        public enum TIMErrorCode
        {
            Success = 0,
            EngineNotInit = 1,
            LoginFailed = 2,
            ParamInvalid = 3,
            TimeOut = 4,
            StatusError = 5,
            SDKInvalid = 8,
            LoginSucc = 9,
            AlreadyInGroup = 10,
            LogoutSucc = 11,
            AudioTooShort = 4100,
            SensitiveTextSendFailed = 80001
        }

        /// <summary>
        /// Ids shared by requests and responses: each request id below has a registered handler,
        /// and a response carries the id of the request it answers. NotifyNewTextMessage (4) and
        /// NotifyNewAudioMessage (10) have no handler and are only sent outward for incoming
        /// messages.
        /// </summary>
        public enum TIMMsgId
        {
            JoinChannelRequest = 0,
            QuitChannelRequest = 1,
            GetJoinedChannelRequest = 2,
            SendTextMessageRequest = 3,
            NotifyNewTextMessage = 4,
            StartRecordAudioRequest = 5,
            StopRecordAndSendAudioRequest = 6,
            CancelRecordAudioRequest = 7,
            PlayAudioRequest = 8,
            StopAudioRequest = 9,
            NotifyNewAudioMessage = 10,
            GetHistoryMessageRequest = 11,
            DeleteHistoryMessageRequest = 12,
            SendAudioMessageRequest = 13
        }

        /// <summary>
        /// One queued response for Lua: Obf_keb is the message id, Obf_Keb a result code and
        /// Obf_leb the serialized payload. Record and stop-record replies leave the payload as a
        /// default segment.
        /// </summary>
        public class Obf_Ei
        {
            public uint Obf_keb;
            public int Obf_Keb;
            public ArraySegment<byte> Obf_leb;
        }

        /// <summary>
        /// State of one history reply while it is converted: conversation id and type, the fetched
        /// messages (null when the fetch failed), the index of the next message to convert, a count
        /// of audio downloads still running, the response being filled and the paths of downloads
        /// that failed.
        /// </summary>
        public class Obf_fi
        {
            public string Obf_Leb;
            public uint Obf_meb;
            public List<Message> Obf_Meb;
            public int Obf_neb;
            /// <summary>
            /// Raised and lowered through Interlocked because download callbacks change it while
            /// ProcessHistoryResults reads it.
            /// </summary>
            public int Obf_Neb;
            public Obf_ZH Obf_oeb;
            public HashSet<string> Obf_Oeb = new HashSet<string>();
        }

        /// <summary>
        /// History reply now being converted; the next one is taken from _historyResults only after
        /// this one is finished and set back to null.
        /// </summary>
        private Obf_fi _currentHistory;

        /// <summary>
        /// Callback and argument accessor from the latest Obf_kkD call; DispatchResponse fills the
        /// accessor and invokes the callback for each response.
        /// </summary>
        private Action _luaCallback;

        private LuaArrAccess _luaArgs;

        private XLua.LuaTable _reserved;

        private const string LogTag = "Chat:TencentImAdapter";

        /// <summary>
        /// Counts failed login results; once it reaches MaxLoginRetries, later failures queue no
        /// status at all.
        /// </summary>
        private int _loginRetryCount;

        private const int MaxLoginRetries = 3;

        /// <summary>
        /// Upper bound for _receivedMessages; OnReceiveNewMessages drops the oldest entries to stay
        /// below it.
        /// </summary>
        private const int MaxReceivedQueueSize = 150;

        /// <summary>
        /// Request saved by HandleStartRecord so OnRecordFinished knows which conversation the
        /// recording goes to.
        /// </summary>
        private Obf_sH _pendingAudioSend;

        private bool _callbacksRegistered;

        private readonly long _sdkAppId;

        private string _configPath = Application.persistentDataPath + "/TIM-Config";

        private string _logPath = Application.persistentDataPath + "/TIM-Log";

        private string _audioCacheDir = Application.temporaryCachePath + "/IMAudioCache/";

        private string _audioDownloadDir = Application.temporaryCachePath + "/IMAudioDownloadDir/";

        /// <summary>
        /// Written from SDK callbacks and drained by Obf_lkD, hence concurrent queues rather than
        /// plain lists.
        /// </summary>
        private ConcurrentQueue<Obf_Ei> _outgoingQueue = new ConcurrentQueue<Obf_Ei>();

        private ConcurrentQueue<Message> _receivedMessages = new ConcurrentQueue<Message>();

        private ConcurrentQueue<uint> _statusQueue = new ConcurrentQueue<uint>();

        private ConcurrentQueue<Obf_fi> _historyResults = new ConcurrentQueue<Obf_fi>();

        /// <summary>
        /// Request handlers keyed by TIMMsgId value, filled once by RegisterRequestHandlers after a
        /// successful init.
        /// </summary>
        private Dictionary<uint, Action<byte[]>> _requestHandlers = new Dictionary<uint, Action<byte[]>>();

        /// <summary>
        /// Per-status callbacks set by Obf_KkD; a later registration for the same code replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<uint, Action> _statusCallbacks = new Dictionary<uint, Action>();

        private string _userId = "";

        /// <summary>
        /// Limits used by Obf_OyC: files older than seven days are deleted, then the oldest files
        /// go until the directory holds at most 524288000 bytes (500 MiB).
        /// </summary>
        private TimeSpan _cacheMaxAge = TimeSpan.FromDays(7.0);

        private long _cacheMaxBytes = 524288000L;

        /// <summary>
        /// Count used when a history request asks for zero messages.
        /// </summary>
        private uint _defaultHistoryCount = 20u;

        public Obf_ei(long sdkAppId)
        {
            _sdkAppId = sdkAppId;
            // Init runs inside the constructor; if it fails no handlers are registered, so every
            // later request is ignored.
            InitSdk();
        }

        private void InitSdk()
        {
            SdkConfig val = new SdkConfig();
            val.sdk_config_config_file_path = _configPath;
            val.sdk_config_log_file_path = _logPath;
            Debug.Log($"[Chat:SdkInitStarting] sdkAppId={_sdkAppId} logPath={_logPath}");
            TIMResult val2 = TencentIMSDK.Init(_sdkAppId, val, false);
            if (val2 == TIMResult.TIM_SUCC)
            {
                Debug.Log($"[Chat:SdkInitSucceeded] sdkAppId={_sdkAppId}");
                GS_Debug.AddGreenLog("Chat:TencentImAdapter TencentImAdapter Init Success");
                // Callbacks and handlers are registered only after a successful init; the audio
                // directories are then created and trimmed to the cache limits.
                RegisterCallbacks();
                RegisterRequestHandlers();
                EnsureCacheDirectories();
                Obf_OyC(_audioCacheDir);
                Obf_OyC(_audioDownloadDir);
            }
            else
            {
                GS_Debug.LogError($"[Chat:SdkInitFailed] sdkAppId={_sdkAppId} result={val2}");
                GS_Debug.LogError($"{LogTag} TencentImAdapter Init fail, errorcode: {val2}");
            }
        }

        private void EnsureCacheDirectories()
        {
            if (!Directory.Exists(_audioCacheDir))
            {
                Directory.CreateDirectory(_audioCacheDir);
            }
            if (!Directory.Exists(_audioDownloadDir))
            {
                Directory.CreateDirectory(_audioDownloadDir);
            }
        }

        /// <summary>
        /// Starts a login. The user id is stored even when the signature is empty, since
        /// GetConversationPeer and BuildAudioFileName read it. The outcome arrives later in
        /// OnLoginResult; a synchronous failure is only logged.
        /// </summary>
        public void Obf_JkD(string userId, string userSig)
        {
            _userId = userId;
            if (userSig.IsNullOrEmpty())
            {
                GS_Debug.LogError("Chat:TencentImAdapter UserSig is empty!");
            }
            else
            {
                Debug.Log($"[Chat:LoginRequested] sdkAppId={_sdkAppId} userId={userId}");
                TIMResult val = TencentIMSDK.Login(userId, userSig, new ValueCallback<string>(OnLoginResult));
                if (val != TIMResult.TIM_SUCC)
                {
                    GS_Debug.LogError($"{LogTag} Tencent IM Login call failed: {val}");
                }
                else
                {
                    Obf_di.Obf_PXC("TIM.Login", true);
                }
            }
        }

        /// <summary>
        /// Runs the handler for msgId at once and swallows any exception it throws, so a bad
        /// payload drops just that request. The callback and args are stored afterwards and then
        /// serve every response dispatched later, including ones queued by earlier requests; an
        /// unknown id still replaces them.
        /// </summary>
        public void Obf_kkD(uint msgId, byte[] data, Action callback, LuaArrAccess args)
        {
            if (_requestHandlers.TryGetValue(msgId, out var value))
            {
                try
                {
                    value?.Invoke(data);
                }
                catch (Exception)
                {
                }
            }
            _luaCallback = callback;
            _luaArgs = args;
        }

        /// <summary>
        /// Only the callback is kept; the args are not stored.
        /// </summary>
        public void Obf_KkD(uint code, Action callback, LuaArrAccess args)
        {
            _statusCallbacks[code] = callback;
        }

        /// <summary>
        /// Each call drains at most five items from each of the three queues, then converts up to
        /// five messages of the current history reply. With twelve queued responses, three calls
        /// dispatch them as 5, 5 and 2. Items left over wait for the next call.
        /// </summary>
        public void Obf_lkD()
        {
            int num = 5;
            int num2 = 0;
            while (num2 < num && _outgoingQueue.TryDequeue(out var result))
            {
                DispatchResponse(result);
                num2++;
            }
            num2 = 0;
            while (num2 < num && _receivedMessages.TryDequeue(out var val))
            {
                ProcessReceivedMessage(val);
                num2++;
            }
            num2 = 0;
            while (num2 < num && _statusQueue.TryDequeue(out var result2))
            {
                // Codes other than these, such as recording errors queued by OnRecordFinished,
                // only reach their registered callbacks.
                switch ((TIMErrorCode)result2)
                {
                    case TIMErrorCode.LoginSucc:
                        SingletonMonoBehaviour<NW_ChatNetworkManager>.Instance.Obf_OXC(true);
                        break;
                    case TIMErrorCode.LoginFailed:
                    case TIMErrorCode.LogoutSucc:
                        SingletonMonoBehaviour<NW_ChatNetworkManager>.Instance.Obf_OXC(false);
                        break;
                }
                if (_statusCallbacks.TryGetValue(result2, out var value) && value != null)
                {
                    value();
                }
                num2++;
            }
            ProcessHistoryResults(num);
        }

        /// <summary>
        /// The SDK answer lands in OnLogout, which queues LogoutSucc whatever the result code is.
        /// </summary>
        public void Obf_LkD()
        {
            Obf_di.Obf_qXC("TIM.Login");
            TencentIMSDK.Logout(new ValueCallback<string>(OnLogout));
        }

        private void RegisterCallbacks()
        {
            // Incoming messages reach OnReceiveNewMessages and are buffered there rather than
            // handled on the SDK's callback.
            TencentIMSDK.AddRecvNewMsgCallback(OnReceiveNewMessages, null);
            Obf_di.Obf_PXC("TIM.RecvNewMsgCallback", true);
            Obf_fyC();
            _callbacksRegistered = true;
        }

        private void RegisterRequestHandlers()
        {
            // Ids 4 and 10 get no handler because they are only outgoing notifications.
            RegisterHandler(0u, HandleJoinChannel);
            RegisterHandler(1u, HandleQuitChannel);
            RegisterHandler(2u, HandleGetJoinedChannels);
            RegisterHandler(3u, HandleSendText);
            RegisterHandler(5u, HandleStartRecord);
            RegisterHandler(6u, HandleStopRecord);
            RegisterHandler(7u, HandleCancelRecord);
            RegisterHandler(8u, HandlePlayAudio);
            RegisterHandler(9u, HandleStopAudio);
            RegisterHandler(11u, HandleGetHistory);
            RegisterHandler(12u, HandleDeleteHistory);
            RegisterHandler(13u, HandleSendAudio);
        }

        private void RegisterHandler(uint msgId, Action<byte[]> handler)
        {
            _requestHandlers[msgId] = handler;
        }

        /// <summary>
        /// Only queues a status code; the network manager learns of it later in Obf_lkD. Failures
        /// queue LoginFailed only while the counter is below three, so the first three failures
        /// each queue 2 and the fourth queues nothing. No new login call is made here.
        /// </summary>
        private void OnLoginResult(int a, string b, string c, string d)
        {
            if (a == 0)
            {
                Debug.Log($"[Chat:LoginResult] sdkAppId={_sdkAppId} userId={_userId} errorCode={a} desc={b}");
            }
            else
            {
                GS_Debug.LogError($"[Chat:LoginResult] sdkAppId={_sdkAppId} userId={_userId} errorCode={a} desc={b}");
            }
            if (a == 0)
            {
                GS_Debug.AddGreenLog("Chat:TencentImAdapter Login success, userId: " + _userId);
                _statusQueue.Enqueue(9u);
            }
            else if (_loginRetryCount < MaxLoginRetries)
            {
                _loginRetryCount++;
                _statusQueue.Enqueue(2u);
            }
        }

        /// <summary>
        /// Returns the id handed to Lua as the conversation peer. Non-C2C messages and messages
        /// sent by this user keep their conversation id (empty if missing); a one-to-one message
        /// received from someone else returns the local user id. A null message gives an empty
        /// string.
        /// </summary>
        private string GetConversationPeer(Message a)
        {
            if (a == null)
            {
                return "";
            }
            TIMConvType message_conv_type = a.message_conv_type.GetValueOrDefault();
            bool message_is_from_self = a.message_is_from_self.GetValueOrDefault();
            if (message_conv_type != TIMConvType.kTIMConv_C2C || message_is_from_self)
            {
                return a.message_conv_id ?? "";
            }
            return _userId;
        }

        /// <summary>
        /// Buffers each message of the batch; when 150 are already waiting the oldest are dropped
        /// first, so a flood keeps the newest. Null or empty batches are ignored.
        /// </summary>
        private void OnReceiveNewMessages(List<Message> a, string b)
        {
            if (a == null || a.Count == 0)
            {
                return;
            }
            foreach (Message item in a)
            {
                while (_receivedMessages.Count >= MaxReceivedQueueSize)
                {
                    _receivedMessages.TryDequeue(out var _);
                }
                _receivedMessages.Enqueue(item);
            }
        }

        /// <summary>
        /// Text and sound elements each produce their own notification in element order; other
        /// element types are skipped. Exceptions from one message are logged so the pump keeps
        /// going.
        /// </summary>
        private void ProcessReceivedMessage(Message a)
        {
            try
            {
                if (a.message_elem_array == null || a.message_elem_array.Count == 0)
                {
                    return;
                }
                foreach (Elem item in a.message_elem_array)
                {
                    switch (item.elem_type)
                    {
                        case TIMElemType.kTIMElem_Text:
                            NotifyTextMessage(a, item.text_elem_content);
                            break;
                        case TIMElemType.kTIMElem_Sound:
                            HandleAudioElem(a, item);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GS_Debug.LogError($"{LogTag} ProcessReceivedMessage error: {ex}");
            }
        }

        /// <summary>
        /// Queues a NotifyNewTextMessage (4) response with result code 0, using empty strings for a
        /// missing id, sender, text or custom data.
        /// </summary>
        private void NotifyTextMessage(Message a, string b)
        {
            Obf_kH innerProto = new Obf_kH
            {
                Obf_B = new Obf_iH
                {
                    Obf_B = a.message_msg_id ?? "",
                    Obf_c = a.message_sender ?? "",
                    Obf_C = GetConversationPeer(a),
                    Obf_D = (b ?? ""),
                    Obf_d = a.message_server_time.Value,
                    Obf_e = (a.message_cloud_custom_str ?? "")
                }
            };
            Obf_Ei val = new Obf_Ei();
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            val.Obf_keb = 4u;
            EnqueueResponse(val);
        }

        /// <summary>
        /// Notifies at once when the sound file is already on disk. Otherwise the file is
        /// downloaded into the download directory under the message id, and the notification is
        /// sent only when the download reports code 0 with "OK"; any other answer sends nothing for
        /// that element.
        /// </summary>
        private void HandleAudioElem(Message a, Elem b)
        {
            if (HasLocalAudio(b))
            {
                NotifyAudioMessage(a, b, b.sound_elem_file_path);
                return;
            }
            string downloadPath = _audioDownloadDir + BuildAudioFileName(a);
            TencentIMSDK.MsgDownloadElemToPath(new DownloadElemParam
            {
                msg_download_elem_param_type = (TIMDownloadType)3,
                msg_download_elem_param_url = b.sound_elem_url
            }, downloadPath, (code, desc, data, userData) =>
            {
                if (code == 0 && desc == "OK")
                {
                    NotifyAudioMessage(a, b, downloadPath);
                }
            });
        }

        /// <summary>
        /// True only for a non-empty path that exists on disk.
        /// </summary>
        private bool HasLocalAudio(Elem a)
        {
            string sound_elem_file_path = a.sound_elem_file_path;
            if (!sound_elem_file_path.IsNullOrEmpty())
            {
                return File.Exists(sound_elem_file_path);
            }
            return false;
        }

        /// <summary>
        /// c is the path Lua should use; Obf_F is true when the element had no local path of its
        /// own, so the file came from a download.
        /// </summary>
        private void NotifyAudioMessage(Message a, Elem b, string c)
        {
            Obf_KH innerProto = new Obf_KH
            {
                Obf_B = new Obf_IH
                {
                    Obf_B = a.message_msg_id ?? "",
                    Obf_c = a.message_sender ?? "",
                    Obf_C = GetConversationPeer(a),
                    Obf_D = c,
                    Obf_E = (uint)b.sound_elem_file_time,
                    Obf_d = a.message_server_time.Value,
                    Obf_e = (a.message_cloud_custom_str ?? ""),
                    Obf_f = "",
                    Obf_F = b.sound_elem_file_path.IsNullOrEmpty()
                }
            };
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 10u;
            val.Obf_Keb = 0;
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            EnqueueResponse(val);
        }

        /// <summary>
        /// Sole entry point into _outgoingQueue, used from SDK callbacks and from handlers alike.
        /// </summary>
        private void EnqueueResponse(Obf_Ei a)
        {
            _outgoingQueue.Enqueue(a);
        }

        /// <summary>
        /// Pins the payload array and passes Lua four values: slot 1 the message id, slot 2 the
        /// byte count, slot 3 the address of the first payload byte (array start plus segment
        /// offset), slot 4 the result code. The address is valid only inside the fixed block, so
        /// Lua must read the bytes before the callback returns. Without a stored callback the
        /// response is dropped.
        /// </summary>
        private unsafe void DispatchResponse(Obf_Ei a)
        {
            uint keb = a.Obf_keb;
            fixed (byte* ptr = a.Obf_leb.Array)
            {
                IntPtr intPtr = new IntPtr(ptr);
                intPtr = IntPtr.Add(intPtr, a.Obf_leb.Offset);
                if (_luaCallback != null)
                {
                    _luaArgs.Obf_PAD(1, keb);
                    _luaArgs.Obf_OAD(2, a.Obf_leb.Count);
                    _luaArgs.Obf_PAD(3, intPtr.ToInt64());
                    _luaArgs.Obf_OAD(4, a.Obf_Keb);
                    _luaCallback();
                }
            }
        }

        /// <summary>
        /// Joins the requested group; only a successful join queues a JoinChannelRequest response,
        /// so Lua hears nothing on failure.
        /// </summary>
        private void HandleJoinChannel(byte[] a)
        {
            Obf_nH request = Obf_Di.Obf_SXC<Obf_nH>(a);
            TencentIMSDK.GroupJoin(request.Obf_B, "", (code, desc, data, userData) => OnJoinChannel(request.Obf_B, code));
        }

        private void OnJoinChannel(string a, int b)
        {
            if (b == 0)
            {
                Obf_NH innerProto = new Obf_NH
                {
                    Obf_B = true,
                    Obf_c = a
                };
                Obf_Ei val = new Obf_Ei();
                val.Obf_keb = 0u;
                val.Obf_Keb = b;
                val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
                EnqueueResponse(val);
            }
        }

        /// <summary>
        /// Leaves the requested group; as with joining, only success queues a QuitChannelRequest
        /// response.
        /// </summary>
        private void HandleQuitChannel(byte[] a)
        {
            Obf_oH request = Obf_Di.Obf_SXC<Obf_oH>(a);
            TencentIMSDK.GroupQuit(request.Obf_B, (code, desc, data, userData) => OnQuitChannel(request.Obf_B, code));
        }

        private void OnQuitChannel(string a, int b)
        {
            if (b == 0)
            {
                Obf_OH innerProto = new Obf_OH
                {
                    Obf_B = true,
                    Obf_c = a
                };
                Obf_Ei val = new Obf_Ei();
                val.Obf_keb = 1u;
                val.Obf_Keb = b;
                val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
                EnqueueResponse(val);
            }
        }

        /// <summary>
        /// The request bytes are not read; the reply lists every joined group.
        /// </summary>
        private void HandleGetJoinedChannels(byte[] a)
        {
            TencentIMSDK.GroupGetJoinedGroupList(OnJoinedGroupList);
        }

        /// <summary>
        /// Failure queues nothing; on success every group id is added in the order the SDK returned
        /// them.
        /// </summary>
        private void OnGetJoinedChannels(List<GroupBaseInfo> a, int b)
        {
            if (b != 0)
            {
                return;
            }
            Obf_PH innerProto = new Obf_PH();
            innerProto.Obf_B = true;
            foreach (GroupBaseInfo item in a)
            {
                innerProto.Obf_c.Add(item.group_base_info_group_id);
            }
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 2u;
            val.Obf_Keb = b;
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            EnqueueResponse(val);
        }

        /// <summary>
        /// Builds a message with one text element; the conversation type is cast from the request's
        /// number and custom data is set only when non-empty.
        /// </summary>
        private void HandleSendText(byte[] a)
        {
            Obf_qH obf_qH = Obf_Di.Obf_SXC<Obf_qH>(a);
            Message val = new Message();
            val.message_conv_id = obf_qH.Obf_B;
            val.message_conv_type = (TIMConvType)(int)obf_qH.Obf_c;
            Elem val2 = new Elem();
            val2.elem_type = TIMElemType.kTIMElem_Text;
            val2.text_elem_content = obf_qH.Obf_C;
            val.message_elem_array = new List<Elem> { val2 };
            if (!string.IsNullOrEmpty(obf_qH.Obf_d))
            {
                val.message_cloud_custom_str = obf_qH.Obf_d;
            }
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(128);
            TencentIMSDK.MsgSendMessage(obf_qH.Obf_B, val.message_conv_type.GetValueOrDefault(), val, stringBuilder, OnSendTextResult);
        }

        /// <summary>
        /// Always queues a SendTextMessageRequest response with the SDK code, adding the sent
        /// message when the SDK returns one. On success the message is also pushed onto
        /// _receivedMessages, so the sender gets the same NotifyNewTextMessage as other members. On
        /// 80001 the rejected message's local copy is deleted and the outcome logged.
        /// </summary>
        private void OnSendText(int a, Message b)
        {
            bool isOk = a == 0;
            Obf_QH innerProto = new Obf_QH
            {
                Obf_B = isOk
            };
            if (b != null)
            {
                innerProto.Obf_c = new Obf_iH
                {
                    Obf_B = (b.message_msg_id ?? ""),
                    Obf_c = b.message_sender,
                    Obf_C = GetConversationPeer(b),
                    Obf_d = b.message_server_time.Value,
                    Obf_D = (b.message_elem_array?[0]?.text_elem_content ?? ""),
                    Obf_e = (b.message_cloud_custom_str ?? "")
                };
            }
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 3u;
            val.Obf_Keb = a;
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            EnqueueResponse(val);
            if (isOk && b != null)
            {
                _receivedMessages.Enqueue(b);
            }
            else if (a == 80001 && b != null)
            {
                MsgDeleteParam val2 = new MsgDeleteParam();
                val2.msg_delete_param_is_ramble = false;
                val2.msg_delete_param_msg = b;
                TencentIMSDK.MsgDelete(b.message_conv_id, b.message_conv_type.GetValueOrDefault(), val2, new NullValueCallback((code, desc, userData) => GS_Debug.LogError($"本地消息已删除，errorCode:{code}")));
            }
        }

        /// <summary>
        /// Keeps the request for OnRecordFinished, starts recording into a new cache file and
        /// replies StartRecordAudioRequest (5) at once with the recorder's result and no payload.
        /// </summary>
        private void HandleStartRecord(byte[] a)
        {
            Obf_sH obf_sH = Obf_Di.Obf_SXC<Obf_sH>(a);
            _pendingAudioSend = obf_sH;
            string path = _audioCacheDir + BuildAudioFileName();
            int num = Singleton<VoiceCallAdapter>.Instance.Obf_TYC(path);
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 5u;
            val.Obf_Keb = num;
            EnqueueResponse(val);
        }

        /// <summary>
        /// Without a message the name is the user id, an underscore and the current Unix
        /// milliseconds: user "u1" at 123 ms gives "u1_123.ogg". With a message it is the message
        /// id, so a repeated download of one message reuses the same file.
        /// </summary>
        private string BuildAudioFileName(Message a = null)
        {
            if (a == null)
            {
                return _userId + "_" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() + ".ogg";
            }
            return a.message_msg_id + ".ogg";
        }

        /// <summary>
        /// Replies StopRecordAndSendAudioRequest (6) at once with the recorder's result for
        /// stopping.
        /// </summary>
        private void HandleStopRecord(byte[] a)
        {
            int num = Singleton<VoiceCallAdapter>.Instance.Obf_uYC();
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 6u;
            val.Obf_Keb = num;
            EnqueueResponse(val);
        }

        /// <summary>
        /// On code 0 sends the recording to the conversation saved at start; any other code also
        /// goes onto the status queue. The saved request is cleared either way, and a reply with id
        /// 6 and the same code is queued.
        /// </summary>
        private void OnRecordFinished(int a, string b)
        {
            if (a == 0)
            {
                if (_pendingAudioSend != null)
                {
                    SendAudioMessage(b, _pendingAudioSend);
                }
            }
            else
            {
                _statusQueue.Enqueue((uint)a);
            }
            _pendingAudioSend = null;
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 6u;
            val.Obf_Keb = a;
            EnqueueResponse(val);
        }

        private void HandleCancelRecord(byte[] a)
        {
            Singleton<VoiceCallAdapter>.Instance.Obf_UYC();
        }

        /// <summary>
        /// Plays the path taken from the request; no response is queued here.
        /// </summary>
        private void HandlePlayAudio(byte[] a)
        {
            string b = Obf_Di.Obf_SXC<Obf_vH>(a).Obf_B;
            Singleton<VoiceCallAdapter>.Instance.Obf_zYC(b);
        }

        /// <summary>
        /// Replies PlayAudioRequest (8) with the code, and a flag that is true only for code 0.
        /// </summary>
        private void OnPlayAudioFinished(int a, string b)
        {
            bool isOk = a == 0;
            Obf_VH innerProto = new Obf_VH
            {
                IsSync = isOk
            };
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 8u;
            val.Obf_Keb = a;
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            EnqueueResponse(val);
        }

        private void HandleStopAudio(byte[] a)
        {
            Singleton<VoiceCallAdapter>.Instance.Obf_ZYC();
        }

        /// <summary>
        /// Sends an existing file without recording; the request fields are copied into the same
        /// shape HandleStartRecord saves.
        /// </summary>
        private void HandleSendAudio(byte[] a)
        {
            Obf_bi obf_bi = Obf_Di.Obf_SXC<Obf_bi>(a);
            string path = obf_bi.Obf_B;
            Obf_sH innerProto = new Obf_sH
            {
                Obf_B = obf_bi.Obf_c,
                Obf_c = obf_bi.Obf_C,
                Obf_C = obf_bi.Obf_d
            };
            SendAudioMessage(path, innerProto);
        }

        /// <summary>
        /// Builds one sound element whose size and duration come from the voice adapter. The
        /// duration is divided by 1000 with integer division, so 3500 becomes 3.
        /// </summary>
        private void SendAudioMessage(string a, Obf_sH b)
        {
            Message val = new Message();
            val.message_conv_id = b.Obf_B;
            val.message_conv_type = (TIMConvType)(int)b.Obf_c;
            Elem val2 = new Elem();
            val2.elem_type = TIMElemType.kTIMElem_Sound;
            val2.sound_elem_file_path = a;
            val2.sound_elem_file_size = Singleton<VoiceCallAdapter>.Instance.Obf_azC(a);
            val2.sound_elem_file_time = Singleton<VoiceCallAdapter>.Instance.Obf_AzC(a) / 1000;
            val.message_elem_array = new List<Elem> { val2 };
            if (!string.IsNullOrEmpty(b.Obf_C))
            {
                val.message_cloud_custom_str = b.Obf_C;
            }
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(128);
            TencentIMSDK.MsgSendMessage(b.Obf_B, val.message_conv_type.GetValueOrDefault(), val, stringBuilder, OnSendAudioResult);
        }

        /// <summary>
        /// Success re-queues the sent message, so it returns to Lua as a NotifyNewAudioMessage like
        /// received ones; failures produce no response.
        /// </summary>
        private void OnSendAudio(int a, Message b)
        {
            if (a == 0 && b != null)
            {
                _receivedMessages.Enqueue(b);
            }
        }

        /// <summary>
        /// Fetches the newest messages of a conversation; a requested count of 0 becomes 20. The
        /// callback only wraps the result and queues it, and conversion happens later in
        /// ProcessHistoryResults. A failed fetch carries a null message list and a false success
        /// flag.
        /// </summary>
        private void HandleGetHistory(byte[] a)
        {
            Obf_zH request = Obf_Di.Obf_SXC<Obf_zH>(a);
            uint num = ((request.Obf_d <= 0) ? _defaultHistoryCount : request.Obf_d);
            TIMConvType msg_getmsglist_param_conv_type = (TIMConvType)(int)request.Obf_c;
            MsgGetMsgListParam val2 = new MsgGetMsgListParam();
            val2.msg_getmsglist_param_count = num;
            val2.msg_getmsglist_param_is_ramble = true;
            TencentIMSDK.MsgGetMsgList(request.Obf_B, msg_getmsglist_param_conv_type, val2, (code, desc, messages, userData) =>
            {
                Obf_fi result = new Obf_fi
                {
                    Obf_Leb = request.Obf_B,
                    Obf_meb = request.Obf_c,
                    Obf_Meb = (code == 0) ? messages : null,
                    Obf_neb = 0,
                    Obf_Neb = 0,
                    Obf_oeb = new Obf_ZH
                    {
                        Obf_B = code == 0,
                        Obf_c = request.Obf_B,
                        Obf_e = request.Obf_c
                    }
                };
                _historyResults.Enqueue(result);
            });
        }

        /// <summary>
        /// Takes the next queued reply when none is current, converts up to a messages, and
        /// finishes once all are converted and no download is pending. Twelve messages with a
        /// budget of 5 take three calls (5, 5, 2); if an audio download is still running after the
        /// last one, later calls convert nothing and recheck until the count drops to zero. A
        /// failed fetch finishes at once with empty lists.
        /// </summary>
        private void ProcessHistoryResults(int a)
        {
            if (_currentHistory == null && !_historyResults.TryDequeue(out _currentHistory))
            {
                return;
            }
            Obf_fi obf_fi = _currentHistory;
            if (obf_fi.Obf_Meb == null)
            {
                FinishHistoryRequest(obf_fi);
                _currentHistory = null;
                return;
            }
            for (int i = 0; obf_fi.Obf_neb < obf_fi.Obf_Meb.Count && i < a; i++)
            {
                Message val = obf_fi.Obf_Meb[obf_fi.Obf_neb];
                CollectHistoryMessage(obf_fi, val);
                obf_fi.Obf_neb++;
            }
            if (obf_fi.Obf_neb >= obf_fi.Obf_Meb.Count && obf_fi.Obf_Neb <= 0)
            {
                FinishHistoryRequest(obf_fi);
                _currentHistory = null;
            }
        }

        /// <summary>
        /// Text elements go into the text list and sound elements into the audio list; messages
        /// without elements add nothing.
        /// </summary>
        private void CollectHistoryMessage(Obf_fi a, Message b)
        {
            if (b.message_elem_array == null)
            {
                return;
            }
            foreach (Elem item in b.message_elem_array)
            {
                if (item.elem_type == TIMElemType.kTIMElem_Text)
                {
                    a.Obf_oeb.Obf_d.Add(new Obf_iH
                    {
                        Obf_B = (b.message_msg_id ?? ""),
                        Obf_c = (b.message_sender ?? ""),
                        Obf_C = GetConversationPeer(b),
                        Obf_D = (item.text_elem_content ?? ""),
                        Obf_d = b.message_server_time.Value,
                        Obf_e = (b.message_cloud_custom_str ?? "")
                    });
                }
                else if (item.elem_type == TIMElemType.kTIMElem_Sound)
                {
                    CollectHistoryAudio(a, b, item);
                }
            }
        }

        /// <summary>
        /// Adds the audio entry right away, pointing at the local file or at the intended download
        /// path. For a download the pending count is raised before the download starts, so
        /// ProcessHistoryResults cannot finish the reply before its callback has run.
        /// </summary>
        private void CollectHistoryAudio(Obf_fi a, Message b, Elem c)
        {
            Obf_IH obf_IH = new Obf_IH
            {
                Obf_B = (b.message_msg_id ?? ""),
                Obf_c = (b.message_sender ?? ""),
                Obf_C = GetConversationPeer(b),
                Obf_E = (uint)c.sound_elem_file_time,
                Obf_d = b.message_server_time.Value,
                Obf_e = (b.message_cloud_custom_str ?? ""),
                Obf_f = "",
                Obf_F = c.sound_elem_file_path.IsNullOrEmpty()
            };
            if (HasLocalAudio(c))
            {
                obf_IH.Obf_D = c.sound_elem_file_path;
                a.Obf_oeb.Obf_D.Add(obf_IH);
                return;
            }
            string downloadPath = _audioDownloadDir + BuildAudioFileName(b);
            obf_IH.Obf_D = downloadPath;
            a.Obf_oeb.Obf_D.Add(obf_IH);
            Interlocked.Increment(ref a.Obf_Neb);
            TencentIMSDK.MsgDownloadElemToPath(new DownloadElemParam
            {
                msg_download_elem_param_type = (TIMDownloadType)3,
                msg_download_elem_param_url = c.sound_elem_url
            }, downloadPath, (code, desc, data, userData) =>
            {
                if (code == 0 && desc == "OK")
                {
                    Interlocked.Decrement(ref a.Obf_Neb);
                    return;
                }
                // Any other answer, code 0 with another description included, counts as failed,
                // so the request is not left pending.
                a.Obf_Oeb.Add(downloadPath);
                Interlocked.Decrement(ref a.Obf_Neb);
            });
        }

        /// <summary>
        /// Removes audio entries whose download failed, walking backwards so RemoveAt does not
        /// shift entries not yet checked. It then queues GetHistoryMessageRequest (11) with result
        /// code 0; success is carried only by the flag in the payload.
        /// </summary>
        private void FinishHistoryRequest(Obf_fi a)
        {
            if (a.Obf_Oeb.Count > 0)
            {
                for (int num = a.Obf_oeb.Obf_D.Count - 1; num >= 0; num--)
                {
                    if (a.Obf_Oeb.Contains(a.Obf_oeb.Obf_D[num].Obf_D))
                    {
                        a.Obf_oeb.Obf_D.RemoveAt(num);
                    }
                }
            }
            Obf_Ei val = new Obf_Ei
            {
                Obf_keb = 11u,
                Obf_Keb = 0,
                Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(a.Obf_oeb))
            };
            EnqueueResponse(val);
        }

        /// <summary>
        /// Clears the conversation's history; the reply carries the conversation type and a success
        /// flag.
        /// </summary>
        private void HandleDeleteHistory(byte[] a)
        {
            Obf_ai request = Obf_Di.Obf_SXC<Obf_ai>(a);
            TIMConvType msg_getmsglist_param_conv_type = (TIMConvType)(int)request.Obf_c;
            TencentIMSDK.MsgClearHistoryMessage(request.Obf_B, msg_getmsglist_param_conv_type, new NullValueCallback((code, desc, userData) => OnDeleteHistory(request.Obf_c, code == 0)));
        }

        /// <summary>
        /// Queues DeleteHistoryMessageRequest (12) with result code 0; the outcome is only in the
        /// payload flag.
        /// </summary>
        private void OnDeleteHistory(uint a, bool b)
        {
            Obf_Ai innerProto = new Obf_Ai
            {
                Obf_B = b,
                Obf_c = a
            };
            Obf_Ei val = new Obf_Ei();
            val.Obf_keb = 12u;
            val.Obf_Keb = 0;
            val.Obf_leb = new ArraySegment<byte>(Obf_Di.Obf_sXC(innerProto));
            EnqueueResponse(val);
        }

        /// <summary>
        /// Trims a cache directory in two passes, by age and then by size. A missing directory is
        /// left alone, and any exception, such as a file that cannot be deleted, ends the trim
        /// silently with earlier deletions kept.
        /// </summary>
        public void Obf_OyC(string directory)
        {
            try
            {
                if (!Directory.Exists(directory))
                {
                    return;
                }
                FileInfo[] files = new DirectoryInfo(directory).GetFiles();
                DateTime now = DateTime.Now;
                FileInfo[] array = files;
                foreach (FileInfo fileInfo in array)
                {
                    if (now - fileInfo.LastWriteTime > _cacheMaxAge)
                    {
                        fileInfo.Delete();
                    }
                }
                // The files are listed again after the age pass, so the total counts only those
                // still there.
                files = new DirectoryInfo(directory).GetFiles();
                long num = files.Sum((FileInfo f) => f.Length);
                if (num <= _cacheMaxBytes)
                {
                    return;
                }
                // Oldest files go first until the total fits: with 520 MiB in total and a 30 MiB
                // oldest file, one deletion leaves 490 MiB and the loop stops.
                foreach (FileInfo item in files.OrderBy((FileInfo f) => f.LastWriteTime).ToList())
                {
                    item.Delete();
                    num -= item.Length;
                    if (num <= _cacheMaxBytes)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Queues LogoutSucc whatever the SDK reported.
        /// </summary>
        private void OnLogout(int a, string b, string c, string d)
        {
            _statusQueue.Enqueue(11u);
        }

        /// <summary>
        /// Adapts the SDK callback to OnGetJoinedChannels; the description and user data are
        /// dropped.
        /// </summary>
        private void OnJoinedGroupList(int a, string b, List<GroupBaseInfo> c, string d)
        {
            OnGetJoinedChannels(c, a);
        }

        /// <summary>
        /// Adapts the SDK send callback to OnSendText, keeping only the code and message.
        /// </summary>
        private void OnSendTextResult(int a, string b, Message c, string d)
        {
            OnSendText(a, c);
        }

        /// <summary>
        /// Adapts the SDK send callback to OnSendAudio, keeping only the code and message.
        /// </summary>
        private void OnSendAudioResult(int a, string b, Message c, string d)
        {
            OnSendAudio(a, c);
        }
    }
}
