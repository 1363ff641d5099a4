/*
 * Connects the game to a platform SDK interface and a native library, and exposes login, account,
 * reporting and cache-file calls to Lua through the Singleton instance. Login and bind results,
 * whether they come from the SDK or from the token HTTP login, are normalized into callback info
 * objects. They are then passed to functions of the Lua GameLogic table that ScriptsHotfix
 * fetches, and the resulting open id is kept in _userId. After OnInitCallback succeeds, it wires
 * engine hooks and event handlers in RegisterSdkCallbacks and builds the report task list; Update
 * then turns elapsed frame time into whole minutes and lets each task fire on its own minute
 * interval. Report calls are routed by a numeric target (1 for TLOG, 2 for GPM), and Uninit
 * detaches the same hooks only when the instance was marked initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using RO3.SealedLoginFallback;
using UnityEngine;
using HappyEngine.Base;

namespace Script.CSharp.SDK
{
    [LuaWhiteList]
    public partial class MetaSDKUtil: Singleton<MetaSDKUtil>
    {
        /// <summary>
        /// Numeric report destinations. ReportCustomEvent, SetReportCategory and SetReportParam
        /// compare plain int arguments against these values, so Lua passes 1 or 2 directly.
        /// </summary>
        private enum ReportTarget
        {
            TLOG=1,
            GPM=2,
        }
        /// <summary>
        /// Meta SDK 可以上报类型，按业务需要逐步开放
        /// </summary>
        private enum ReportType
        {
            /// <summary>
            /// Each value is a distinct bit (1, 2, 4), so types can be combined with | and tested
            /// with &amp;; for example, UWA | DATA is 5.
            /// </summary>
            UWA = 1 << 0,
            HappySDK = 1 << 1,
            DATA = 1 << 2,
        }
        /// <summary>
        /// Library name shared by every DllImport below, so all of these entry points must be
        /// exported by the same native plugin.
        /// </summary>
        const string NativeLibName = "native-lib";
        /// <summary>
        /// Error code put into the login callback info when token login fails with HTTP 401. Other
        /// failures keep the code that CreateError set.
        /// </summary>
        private const long WtLoginHttpFailedErrorCode = 10630000002L;
        /// <summary>
        /// Cached Lua GameLogic table, filled lazily by ScriptsHotfix. LauncherLogin and
        /// LauncherLoginWithToken set it to null, so the next callback looks the table up again in
        /// the current Lua env.
        /// </summary>
        XLua.LuaTable _gameLogicComp;

        /// <summary>
        /// Set by Init and checked by Uninit. Uninit returns early while this is false, so the
        /// detach work runs at most once per Init.
        /// </summary>
        private bool _bIsInitialized = false;
        /// <summary>
        /// Stays -1 until OnInitCallback succeeds, then becomes 1 or 0 depending on the boolean
        /// check made there.
        /// </summary>
        private int _province = -1;
        private static string _cachedAccountId;
        private static string _cachedChannelId;
        /// <summary>
        /// Open id from the last login or bind callback, written by OnLogin and returned by
        /// GetAllActiveOpenIDCpp.
        /// </summary>
        private static string _userId;
        private static string _allActiveOpenId;
        static bool _bIsSdkInit;
        /// <summary>
        /// Last download size that ReportDownSize sent; a new report goes out only when the current
        /// size differs from this value.
        /// </summary>
        private long _downSize;

        /// <summary>
        /// Together with CheckAdultRetryInterval, this limits adult-status polling to three checks
        /// one second apart, ending about three seconds after the first negative answer.
        /// </summary>
        private const int CheckAdultRetryCount = 3;
        private const float CheckAdultRetryInterval = 1f;
        private const int PingReportIntervalMinutes = 2;
        private const int DownSpeedReportIntervalMinutes = 3;
        private const int RttReportIntervalMinutes = 4;
        private const int DownSizeReportIntervalMinutes = 5;
        /// <summary>
        /// Completion callback consumed by OnInitCallback, which invokes it once and then clears it
        /// so the same result is not delivered twice.
        /// </summary>
        private Action<bool> _initCallback;
        /// <summary>
        /// Length of one report tick; Update converts accumulated seconds into whole minutes with
        /// it.
        /// </summary>
        private const float ReportIntervalSec = 60f;
        /// <summary>
        /// Count of completed 60-second ticks since Update first ran. It is passed to
        /// ReportTasksEvent and compared against each task's next due minute; Uninit does not reset
        /// it.
        /// </summary>
        private int _minutes;

        /// <summary>
        /// When true, PrintLog drops a message unless alwaysEnableLog is set, and LogError drops a
        /// message only when forceLog is false.
        /// </summary>
        static bool _disableLog;

        /// <summary>
        /// Sends a managed byte array, its length, a target path and a login type to the native
        /// SendBytesToNative entry point; the array is marshaled only for the duration of the call.
        /// </summary>
        [DllImport(NativeLibName, EntryPoint = "SendBytesToNative")]
        static extern void SendDataToNative(byte[] buffer, int iSizeInBytes, string sName, int iLoginType);
        // 使得Native层调用C函数，并传递托管函数指针
        [DllImport(NativeLibName, EntryPoint = "InitCSharpDelegate")]
        public static extern void InitCSharpDelegate(ReadByteDelegate func);

        [DllImport(NativeLibName, EntryPoint = "HelloCppToCs")]
        public static extern void HelloCppToCs(string message);

        /// <summary>
        /// Native code fills pBuffer with a buffer address and returns its size. A positive size
        /// means the caller must copy the bytes and then release the buffer with FreeOutBuffer, as
        /// ReadFile does.
        /// </summary>
        [DllImport(NativeLibName, EntryPoint = "ReadBytesFromNative")]
        static extern int ReadDataFromNative(string sFilePath, ref IntPtr pBuffer);

        [DllImport(NativeLibName, EntryPoint = "FreeNativeMemory")]
        static extern void FreeOutBuffer(IntPtr pBuffer);

        /// <summary>
        /// Asset read with its own release function, NativeReadReleaseBytes; ReadDataForAssets
        /// pairs the two calls.
        /// </summary>
        [DllImport(NativeLibName, EntryPoint = "NativeReadReadAssetsBytes")]
        static extern int NativeReadAssetsBytes(string apkPath, ref IntPtr outData);

        [DllImport(NativeLibName, EntryPoint = "NativeReadReleaseBytes")]
        static extern void NativeReadReleaseBytes(IntPtr outData);

        /// <summary>
        /// Signature native code uses to hand back a pointer and a byte count. A delegate passed to
        /// InitCSharpDelegate must stay referenced from managed code for as long as native code may
        /// call it; otherwise the garbage collector can reclaim it.
        /// </summary>
        public delegate void ReadByteDelegate(IntPtr message, int iSize);

        /// <summary>
        /// Seconds accumulated by Update toward the next 60-second tick; any overshoot past a tick
        /// carries over.
        /// </summary>
        private float _intervalReportSec;

        /// <summary>
        /// Forwards to GS_Debug.LogFormat. alwaysEnableLog overrides _disableLog, and editorEnable
        /// is passed through unchanged.
        /// </summary>
        static void PrintLog(UnityEngine.LogType type,bool editorEnable, bool alwaysEnableLog, string log, params object[] param)
        {
            if (_disableLog && !alwaysEnableLog)
                return;
            HappyEngine.GS_Debug.LogFormat(type, editorEnable, log, param);
        }

        static void LogWarning(string s, bool forceLog = true)
        {
            if (_disableLog)
                return;
        }

        static void LogInfo(string s, bool forceLog = true)
        {
            if (_disableLog)
                return;
        }

        /// <summary>
        /// forceLog defaults to true, so errors are logged even while _disableLog is set unless a
        /// caller explicitly passes false.
        /// </summary>
        static void LogError(string s, bool forceLog = true)
        {
            if (_disableLog && !forceLog)
                return;
            HappyEngine.GS_Debug.LogError(s);
        }

        /// <summary>
        /// 获取sdk Http环境
        /// </summary>
        [LuaExportWhiteList]
        public static string GetSDKHttpHost()
        {
            return "http://sdk-common-test.example";
        }
        /// <summary>
        /// Reverses what RegisterSdkCallbacks attached. It removes the two ReportEventUtil handlers
        /// and the mapping error handler, resets the engine hooks with null, drops the report tasks
        /// and stops the heartbeat, then clears the initialized flag before the base Uninit runs.
        /// </summary>
        public override void Uninit()
        {
            if (!_bIsInitialized)
            {
                return;
            }
            // Removal must use the same method groups that were added; a non-matching delegate
            // would leave the original handler subscribed.
            HappyEngine.ReportEventUtil.ReportCustomEvent -= ReportTlogEvent;
            HappyEngine.ReportEventUtil.OnNetworkError -= ReportEventUtil_OnNetworkError;

            // The manager instance can be null at this point, so the mapping handler is removed
            // only when the instance exists.
            var mappingInst = Singleton<Version.MappingServerManager>.Instance;
            if (mappingInst != null)
                mappingInst.OnBindMappingDataErrorEvent -= GameUtils.HttpDnsUtil.OnBindMappingDataError;
            HappyEngine.Runtime.NewRuntimeSystem.DiskSpaceUtils.SetSdkGetAvailableDiskSizeFunc(null);
            HappyEngine.Runtime.NewRuntimeSystem.HttpDnsRequest.SetGetTask(null);
            HappyEngine.Runtime.NewRuntimeSystem.HttpDnsRequest.SetPostTask(null);
            HappyEngine.Runtime.NewRuntimeSystem.StartGameProxy.SetHotUpdateReportFunc(null);
            // With _tasks null, ReportTasksEvent returns early, so after Uninit, Update keeps
            // counting minutes but sends no reports.
            _tasks?.Clear();

            _tasks = null;
            StopCheckServerPing();
            if (null != _heartbeatMgr)
            {
                _heartbeatMgr.StopHeartbeat();
            }
            _bIsInitialized = false;
            base.Uninit();
        }

        /// <summary>
        /// True for both mobile data and LAN/Wi-Fi reachability. It reflects the device's
        /// connection type, not whether a particular server answers.
        /// </summary>
        public bool IsNetReachable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        [LuaExportWhiteList]
        public bool IsNetReachableWifi()
        {
            // Unity reports both Wi-Fi and wired connections as ReachableViaLocalAreaNetwork, so
            // this returns true for either.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// Builds a Hashtable of HttpDNS credentials and LauncherConfig switches and stores its
        /// LitJson serialization in a static field; the key strings become the JSON property names.
        /// </summary>
        void AddEnvForHttpDnsRequest()
        {
            var collector = new Hashtable();
            collector.Add("AccountId", "YOUR_HTTPDNS_ACCOUNT_ID");
            collector.Add("SecretKey", "YOUR_HTTPDNS_SECRET_KEY");
            collector.Add("AesSecretKey", "YOUR_HTTPDNS_AES_SECRET_KEY");
            collector.Add("RegionKey", HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.HttpDnsRegionKey);
            collector.Add("EnableCacheIp", HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.HttpDnsEnableCacheIp);
            collector.Add("EnableExpiredIp", HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.HttpDnsEnableExpiredIp);
            collector.Add("PreResolveAfterNetWorkChanged", HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.HttpDnsPreResolve);
            Obf_LA.Obf_nK.Obf_cub = LitJson.JsonMapper.ToJson(collector);
        }

        /// <summary>
        /// Does not start the SDK. It marks the instance initialized, leaves _initCallback empty
        /// and reports success synchronously, so OnInitCallback and its registrations are not
        /// reached from here.
        /// </summary>
        public void Init(string _, Action<bool> callback = null)
        {
            _bIsInitialized = true;
            _initCallback = null;
            PrintLog(LogType.Log, true, false, "[MetaSDKUtil] initialization skipped for recovery offline build");
            // The callback is optional; when one is given, it is invoked with true before Init
            // returns.
            if (callback != null)
                callback(true);
        }

        public void InitDiskSpaceUtils()
        {
        }

        [LuaExportWhiteList]
        public bool IsLogin()
        {
            return false;
        }

        [LuaExportWhiteList]
        public bool IsReportedStart()
        {
            return false;
        }

        /// <summary>
        /// Clears the cached GameLogic table, then asks the SDK to log in. When GetSDKInterface
        /// yields null, the ?. makes this a no-op and no callback is raised.
        /// </summary>
        [LuaExportWhiteList]
        public void LauncherLogin(int loginType = 0, bool forceChangeRole = true)
        {
            _gameLogicComp = null;
            ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.Login(loginType, forceChangeRole, OnSDKLoginCallback);
        }

        [LuaExportWhiteList]
        public void LauncherLoginWithToken(string token, string refreshToken)
        {
            _gameLogicComp = null;
            // The lambda captures token so that OnWtLoginCallback can reuse it as OpenId and
            // AccessToken in the success info.
            HappyEngine.Base.SingletonMonoBehaviour<HttpNetworkManager>.Instance.RequestTokenLogin(token, refreshToken,
                (ret, jsonString, responseCode) => OnWtLoginCallback(token, ret, jsonString, responseCode));
        }
        
        /// <summary>
        /// Converts the token HTTP login result into LoginCallbackInfo. A false result or a blank
        /// body becomes an error info, and a 401 status also gets WtLoginHttpFailedErrorCode.
        /// Otherwise, the body becomes Token, the original token fills OpenId and AccessToken, and
        /// LoginType is 15. Both paths end in OnSDKLoginCallback.
        /// </summary>
        void OnWtLoginCallback(string token, bool ret,string jsonString,long responseCode)
        {
            // IsNullOrWhiteSpace also treats a body such as "  " as a failure, so a successful
            // HTTP call with no content still yields an error info.
            if (!ret || string.IsNullOrWhiteSpace(jsonString))
            {
                var sdkInfo = Dependency.SDK.ISDKInterface.LoginCallbackInfo.CreateError();
                if (responseCode == 401)
                {
                    sdkInfo.ErrorCode = WtLoginHttpFailedErrorCode;
                }
                OnSDKLoginCallback(sdkInfo);
            }
            else
            {
                // The response body is not parsed here; it goes to Lua unchanged in Token, and
                // ExpiresIn stays 0.
                var loginInfo = new Dependency.SDK.ISDKInterface.LoginCallbackInfo
                {
                    Success = true,
                    OpenId = token,
                    Token = jsonString,
                    LoginType = 15,
                    AccessToken = token,
                    ErrorCode = 0,
                    ExpiresIn = 0
                };
                OnSDKLoginCallback(loginInfo);
            }
        }

        /// <summary>
        /// The result arrives in OnSDKBindAccountCallback, which overwrites the SDK's ids before
        /// Lua sees them.
        /// </summary>
        [LuaExportWhiteList]
        public void BindLauncherAccount(int loginType = 0)
        {
            ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.Bind(loginType, OnSDKBindAccountCallback);
        }

        /// <summary>
        /// The logout result arrives in OnSDKLoginOutCallBack as a bool and reaches Lua as 1 or 0.
        /// </summary>
        [LuaExportWhiteList]
        public void SDKLogOut()
        {
            ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.Logout(OnSDKLoginOutCallBack);
        }

        public void OnUI_SDKLoginCallback(string message)
        {
            PrintLog(LogType.Log, true, false, "[MetaSDKUtil] call back {0}", message);
        }

        public void OnUI_NativePermissionDeniedCallback(string message)
        {
            PrintLog(LogType.Log, true, false, "[MetaSDKUtil] NativePermissionDeniedCallback callback {0}", message);
        }

        public void OnUI_NativePermissionGrantCallback(string message)
        {
            PrintLog(LogType.Log, true, false, "[MetaSDKUtil] NativePermissionGrantCallback callback {0}", message);
        }

        public bool IsMetaSDKInit()
        {
            return _bIsSdkInit;
        }

        /// <summary>
        /// Returns the GameLogic table from the Lua global environment. It fetches the table only
        /// on first use or after a login method cleared the cache; every Lua callback in this class
        /// goes through here.
        /// </summary>
        private XLua.LuaTable ScriptsHotfix()
        {
            if (_gameLogicComp == null)
            {
                var script = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
                _gameLogicComp = script.Global.Get<XLua.LuaTable>("GameLogic");
            }
            return _gameLogicComp;
        }

        [LuaExportWhiteList]
        public string GetAgeLevelIcon()
        {
            // Returns an empty string when no SDK interface is available or when the SDK returns
            // null.
            return ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.GetAgeLevelIcon() ?? string.Empty;
        }

        /// <summary>
        /// On failure, it reports false, clears the callback and logs an error without registering
        /// anything. On success, it runs the registrations, then the report tasks, then _province,
        /// and only then the caller's callback, so the caller sees a fully wired instance.
        /// </summary>
        private void OnInitCallback(bool _success)
        {
            if (!_success)
            {
                _initCallback?.Invoke(false);
                _initCallback = null;
                LogError("[MetaSDKUtil] init sdk failed");
                return;
            }
            PrintLog(LogType.Log, true, true, "[MetaSDKUtil] init sdk success");

            RegisterSdkCallbacks();
            InitUwaHappyEngine();
            HTTPRequestWithQCloudDNSSpecialIP();
            InitGpmHappyEngine();
            StartReportIfDataIsEmpty();
            // Stores the boolean result as 1 or 0; until this line runs, _province stays -1.
            _province = Obf_LA.Obf_oK.Obf_lsd() ? 1 : 0;
            _initCallback?.Invoke(true);
            _initCallback = null;
        }

        /// <summary>
        /// Each hook set here has a matching reset in Uninit, so additions and removals must stay
        /// paired. Calling this twice would subscribe the event handlers twice.
        /// </summary>
        private void RegisterSdkCallbacks()
        {
            // The disk-size getter is supplied as a lambda, so the value is queried each time
            // DiskSpaceUtils asks for it rather than once here.
            HappyEngine.Runtime.NewRuntimeSystem.DiskSpaceUtils.SetSdkGetAvailableDiskSizeFunc(() => Obf_LA.Obf_Rl.Obf_Yud());
            HappyEngine.Runtime.NewRuntimeSystem.HttpDnsRequest.SetGetTask(GameUtils.HttpDnsUtil.OnHttpDnsGetTask);
            HappyEngine.Runtime.NewRuntimeSystem.HttpDnsRequest.SetPostTask(GameUtils.HttpDnsUtil.OnHttpDnsPostTask);
            HappyEngine.Runtime.NewRuntimeSystem.StartGameProxy.SetHotUpdateReportFunc(OnHotUpdateReport);
            HappyEngine.ReportEventUtil.ReportCustomEvent += ReportTlogEvent;
            HappyEngine.ReportEventUtil.OnNetworkError += ReportEventUtil_OnNetworkError;
            Singleton<Version.MappingServerManager>.Instance.OnBindMappingDataErrorEvent += GameUtils.HttpDnsUtil.OnBindMappingDataError;
        }

        private void InitUwaHappyEngine()
        {
        }

        /// <summary>
        /// Replaces the task list with four reports due every 2, 3, 4 and 5 minutes. Each task
        /// starts with its interval as the first due minute, so nothing fires before minute 2.
        /// </summary>
        private void StartReportIfDataIsEmpty()
        {
            _tasks = new List<ReportTask>
            {
                new ReportTask(2, ReportPing),
                new ReportTask(3, ReportDownSpeed),
                new ReportTask(4, ReportRtt),
                new ReportTask(5, ReportDownSize),
            };
        }

        /// <summary>
        /// Fixed-interval schedule keyed to the minute counter from Update. A task is due when the
        /// counter reaches _nextReportTime, and each firing moves the due time forward by
        /// IntervalMinutes.
        /// </summary>
        class ReportTask
        {
            public int IntervalMinutes { get; }
            public Action Action { get; }
            private int _nextReportTime;

            public ReportTask(int intervalMinutes, Action action)
            {
                IntervalMinutes = intervalMinutes;
                Action = action;
                // The first report waits one full interval instead of firing at minute 0.
                _nextReportTime = intervalMinutes;
            }

            /// <summary>
            /// Returns true at most once per due time and advances the due time as a side effect,
            /// so two calls with the same minute return true and then false. Example with interval
            /// 3: true at minutes 3, 6 and 9; false at 4 and 5.
            /// </summary>
            public bool ShouldReport(int currentMinutes)
            {
                if (currentMinutes >= _nextReportTime)
                {
                    // Scheduling from currentMinutes rather than from the old due time avoids
                    // catch-up firings: if the task is due at 3 and called at 7, it is next due at
                    // 10.
                    _nextReportTime = currentMinutes + IntervalMinutes;
                    return true;
                }
                return false;
            }
        }

        private List<ReportTask> _tasks;

        /// <summary>
        /// 上报Ping值
        /// </summary>
        void ReportPing()
        {
            // A ping of 0 or less counts as unavailable and skips the ping event; the FPS event
            // below is sent regardless.
            var ping = HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetServerPingValue();
            if (ping > 0)
            {
                // Pooled dictionary sized for the four keys. It is pushed back right after
                // reporting, because ReportCustomEvent serializes it to a string at once and keeps
                // no reference to it.
                var param = DictionaryPool<string, string>.Pop(4);
                param["ping"] = ping.ToString();
                // job_id, gender and map_id come from the last SendGameScenario call and default
                // to 0, 0 and 1.
                param["job_id"] = _paramJobId.ToString();
                param["gender"] = _paramGender.ToString();
                param["map_id"] = _paramMapId.ToString();
                // Type 1 selects ReportTarget.TLOG in ReportCustomEvent.
                ReportCustomEvent(1, "client_ping", 100201, param);
                DictionaryPool<string, string>.Push(param);
            }

            var fps = Singleton<HLQS.QS_ProfilerRecord>.Instance.FPS();
            ReportKVEvent(1, "client_fps", 100202, "fps_avg", fps.ToString());
        }

        /// <summary>
        /// 上报下载速度
        /// </summary>
        void ReportDownSpeed()
        {
            var downSpeed = HappyEngine.Runtime.Resource.JobManagerSystem.JobDefine.DownSpeed;
            // A speed of zero or less is skipped, so no event is sent while nothing is
            // downloading.
            if (downSpeed > 0)
            {
                ReportKVEvent(1, "client_downspeed", 100206, "downspeed", downSpeed.ToString());
            }
        }

        void ReportRtt()
        {
            // 上报Rtt值
            var pingValue = HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetServerRttValue();
            // The RTT value only gates the report; the event itself carries the pending message
            // count, not the RTT.
            if (pingValue > 0)
            {
                var param = DictionaryPool<string, string>.Pop(4);
                param["msgpendingcount"] = HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetPendingMsgCount().ToString();
                ReportCustomEvent(1, "client_cbbrtt", 100205, param);
                DictionaryPool<string, string>.Push(param);
            }
            // Runs on every RTT tick, even when RTT is unavailable, but CheckServerPing only fills
            // the server IP list while that list is empty.
            CheckServerPing();
        }

        void ReportDownSize()
        {
            // 上报下载大小
            var downSize = UT_ResourceLoadManager.Instance.GetDownSize();
            // Sends only positive sizes that differ from the last one sent, so an unchanged total
            // is reported once. For example, sizes 0, 500, 500 and 800 over four ticks report 500
            // and then 800.
            if (downSize > 0 && downSize != _downSize)
            {
                _downSize = downSize;
                ReportKVEvent(1, "client_downsize", 100203, "downsize", downSize.ToString());
            }
        }

        public bool GetTlogReportState()
        {
            return false;
        }

        [LuaExportWhiteList]
        public bool IsTraceRouteFinished()
        {
            return false;
        }

        /// <summary>
        /// Called from outside each frame. It adds Time.deltaTime and, each time the total crosses
        /// 60 seconds, advances the minute counter by one and runs the due tasks.
        /// </summary>
        public void Update()
        {
            _intervalReportSec += Time.deltaTime;
            if (_intervalReportSec >= ReportIntervalSec)
            {
                // Subtracting keeps the overshoot: 60.4 seconds leaves 0.4 toward the next tick,
                // so ticks do not drift. A single frame longer than 120 seconds still advances
                // only one minute, and later frames handle the rest.
                _intervalReportSec -= ReportIntervalSec;
                _minutes++;
                ReportTasksEvent(_minutes);
            }
        }
        
        /// <summary>
        /// 按任务上报事件
        /// </summary>
        /// <param name="currentMinutes"></param>
        [Conditional("USE_Meta_SDK")]
        private void ReportTasksEvent(int currentMinutes)
        {
            // Because the method carries [Conditional("USE_Meta_SDK")], calls from Update are
            // dropped unless that symbol is defined, and in that case no task ever runs.
            if (_tasks == null)
            {
                return;
            }
            // Each task tracks its own due time, so several can fire in the same minute; at minute
            // 20, for example, the 2-, 4- and 5-minute tasks all fire.
            foreach (var task in _tasks)
            {
                if (task.ShouldReport(currentMinutes))
                {
                    task.Action?.Invoke();
                }
            }
        }

        /// <summary>
        /// Fills _business_ServerIp once from the network manager's UDP endpoint list; later calls
        /// do nothing while the list has entries.
        /// </summary>
        void CheckServerPing()
        {
            if (_business_ServerIp.Count < 1)
            {
                var sIpPort = HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetUdpIpPort();
                if (sIpPort != null && sIpPort.Length >= 1)
                {
                    foreach (var t in sIpPort)
                    {
                        // Each entry is read as host:port, and only the text before the first
                        // colon is kept, so "gate:7000" adds "gate". Entries are not deduplicated.
                        var ip = t.Split(':', StringSplitOptions.None);
                        _business_ServerIp.Add(ip[0]);
                    }
                }
            }
        }

        /// <summary>
        /// 提供脚本SDK登陆情况
        /// </summary>
        void OnSDKLoginCallback(Dependency.SDK.ISDKInterface.LoginCallbackInfo sdkInfo)
        {
            // A null or empty OpenId or Token is replaced with "0", so Lua always receives a
            // non-empty string, and that "0" is also what OnLogin stores.
            sdkInfo.OpenId = string.IsNullOrEmpty(sdkInfo.OpenId) ? "0" : sdkInfo.OpenId;
            sdkInfo.Token = string.IsNullOrEmpty(sdkInfo.Token) ? "0" : sdkInfo.Token;
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "LoginCallBack", sdkInfo
                 );
            // OnLogin runs after the Lua callback, so during LoginCallBack, _userId still holds
            // the previous id.
            OnLogin(sdkInfo.OpenId);
        }

        void OnShowActiveCode(Dependency.SDK.ISDKInterface.ActiveCodeCallbackInfo info)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "ShowActiveCodeCallBack", info);
        }

        void OnCheckActiveCode(Dependency.SDK.ISDKInterface.ActiveCodeCallbackInfo info)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "CheckActiveCodeCallBack", info);
        }

        /// <summary>
        /// 提供脚本SDK绑定情况
        /// </summary>
        void OnSDKBindAccountCallback(Dependency.SDK.ISDKInterface.BindCallbackInfo info)
        {
            // The SDK's values are overwritten with "0" and error code 0 before forwarding. Lua
            // therefore sees a zero error code whatever the bind result was, and OnLogin stores
            // "0" as the user id.
            info.OpenId = "0";
            info.Token = "0";
            info.ErrorCode = 0;
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "BindAccountCallback", info);
            OnLogin(info.OpenId);
        }

        /// <summary>
        /// 提供脚本SDK退出登录回调
        /// </summary>
        void OnSDKLoginOutCallBack(bool success)
        {
            // Lua receives the result as the integer 1 or 0 rather than a bool.
            var iSuccess = success ? 1 : 0;
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "LogoutCallBack", iSuccess
                 );
        }

        void OnLogin(string loginId)
        {
            _userId = loginId;
        }

        /// <summary>
        /// 腾讯sdkkey值
        /// </summary>
        [LuaExportWhiteList]
        public void SetTencentKey(string tencentKey)
        {
        }

        /// <summary>
        /// 获取sdk userid
        /// </summary>
        [LuaExportWhiteList]
        public string GetUserID()
        {
            // Queries the SDK interface on each call, unlike GetAllActiveOpenIDCpp, which returns
            // the id cached by OnLogin.
            return GetSDKInterface()?.GetCurrentUserID() ?? string.Empty;
        }

        /// <summary>
        /// 获取逗号分隔的openid
        /// </summary>
        [LuaExportWhiteList]
        public string GetAllActiveOpenID()
        {
            return _allActiveOpenId ?? string.Empty;
        }

        /// <summary>
        /// Returns the open id recorded by the last login or bind callback, or an empty string if
        /// no callback has run yet.
        /// </summary>
        public string GetAllActiveOpenIDCpp()
        {
            return _userId ?? string.Empty;
        }
        /// <summary>
        /// 区服账户类型
        /// </summary>
        [LuaExportWhiteList]
        public string GetPlatform()
        {
            return GetSDKInterface()?.GetCurrentChannel() ?? string.Empty;
        }

        /// <summary>
        /// Returns false when no SDK interface is available.
        /// </summary>
        public bool IsLoginType(int type)
        {
            return ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.IsLoginType(type) ?? false;
        }

        public void ExitToLogin()
        {
            ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.ExitToLoginView();
        }

        /// <summary>
        /// 是否成年
        /// </summary>
        /// <param name="callback"></param>
        [LuaExportWhiteList]
        public void CheckAdult(Action<bool> callback)
        {
            // With no SDK, the answer is false at once, and an adult answer is delivered
            // synchronously. Otherwise, polling continues in a coroutine on the CoroutineManager,
            // so the callback can arrive up to about three seconds later.
            var sdk = GetSDKInterface();
            if (sdk == null)
            {
                callback?.Invoke(false);
                return;
            }
            if (sdk.IsAdult())
            {
                callback(true);
                return;
            }
            ((MonoBehaviour)CoroutineManager.Instance).StartCoroutine(CheckAdultRetry(() => sdk.IsAdult(), callback));
        }

        /// <summary>
        /// Waits first and then checks, up to CheckAdultRetryCount times; the isAdult delegate
        /// queries the SDK again each time. The first true ends the loop with true; after three
        /// negative checks, it logs and reports false.
        /// </summary>
        private IEnumerator CheckAdultRetry(Func<bool> isAdult, Action<bool> callback)
        {
            // A single WaitForSeconds instance is reused for every iteration instead of a new one
            // being allocated each loop.
            var wait = new WaitForSeconds(CheckAdultRetryInterval);
            for (var i = 0; i < CheckAdultRetryCount; i++)
            {
                yield return wait;
                if (isAdult())
                {
                    callback(true);
                    yield break;
                }
            }

            LogError("[MetaSDKUtil] Record audio permission denied after retries");
            callback(false);
        }

        [LuaExportWhiteList]
        public static string[] GetServerList()
        {
            // Returns a single-entry array holding the fixed server list URL after
            // RegionalBootstrap.RewriteUrl has processed it.
            return new[] {RegionalBootstrap.RewriteUrl("http://203.0.113.10:5380/serverlist/v2/168/serverlist.json?inline=true&force_refresh=true")};
        }

        /// <summary>
        /// 上报事件
        /// </summary>
        [LuaExportWhiteList]
        public static void SendHappySDKEvent(string str)
        {
        }

        /// <summary>
        /// 上传用户数据到后台
        /// </summary>
        [LuaExportWhiteList]
        public static void SendCustomDataUpload(string channelId, string userId, string roleName, string zoneName, int level)
        {
        }

        [LuaExportWhiteList]
        public static void SendLevelEvent(int level)
        {
        }

        /// <summary>
        /// Wraps one key/value pair as JSON and forwards it to the string overload; for example,
        /// key "fps_avg" with value "58" gives {"fps_avg":"58"}. A null key or value drops the
        /// event.
        /// </summary>
        [LuaExportWhiteList]
        public static void ReportKVEvent(int type, string eventName, int reportId, string key, string value)
        {
            if (key == null || value == null)
                return;
            var temp = DictionaryPool<string, string>.Pop(1);
            temp[key] = value;
            var param = JsonConvert.SerializeObject(temp);
            // The dictionary returns to the pool right after serialization, because only the JSON
            // string is passed on.
            DictionaryPool<string, string>.Push(temp);
            ReportCustomEvent(type, eventName, reportId, param);
        }
        /// <summary>
        /// Null or empty dictionaries are dropped; otherwise, the whole dictionary is serialized
        /// into one JSON object string. The caller keeps ownership of kvParams.
        /// </summary>
        [LuaExportWhiteList]
        public static void ReportCustomEvent(int type, string eventName, int reportId, Dictionary<string, string> kvParams)
        {
            if (kvParams == null || kvParams.Count == 0)
                return;
            var param = JsonConvert.SerializeObject(kvParams);
            ReportCustomEvent(type, eventName, reportId, param);
        } 
        /// <summary>
        /// Stores scenario values in statics that ReportPing adds to each ping event; nothing is
        /// sent here.
        /// </summary>
        [LuaExportWhiteList]
        public static void SendGameScenario(int job_id, int gender, int map_id)
        {
            _paramJobId = job_id;
            _paramGender = gender;
            _paramMapId = map_id;
        }

        /// <summary>
        /// 上报用户进入游戏
        /// </summary>
        [LuaExportWhiteList]
        public static void SendLoginEvent()
        {
        }

        [LuaExportWhiteList]
        public static void SendReportEvent(string eventName, string dic, string needFlush)
        {
        }

        /// <summary>
        /// Dispatches on type: 1 goes to ReportTlogEvent, 2 goes to ReportGpmEvent, and any other
        /// number is ignored without an error.
        /// </summary>
        [LuaExportWhiteList]
        public static void ReportCustomEvent(int type, string eventName, int reportId, string param)
        {
            if (type == (int)ReportTarget.TLOG)
            {
                ReportTlogEvent(eventName, reportId, param);
                return;
            }
            if (type == (int)ReportTarget.GPM)
            {
                ReportGpmEvent(eventName, reportId, param);
            }
        }

        [LuaExportWhiteList]
        public static void ReportTlogEvent(string eventName, int reportId, string param)
        {
        }

        [LuaExportWhiteList]
        public static void ReportGpmEvent(string eventName, int reportId, string param)
        {
        }

        #region SDK内部用于sdk、游戏性能上报
        public static void OnReportInfoFromNativeWithReportId(string eventName, int reportId, System.Collections.Hashtable param)
        {
        }
        #endregion

        public static void OnHotUpdateReport(HappyEngine.Runtime.NewRuntimeSystem.ReportActionDefine action, System.Collections.Hashtable param)
        {
        }

        //lua缓存上报
        private static List<string> m_luaList;

        /// <summary>
        /// 供Lua缓存使用
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="iLoginType">触发类型，针对编辑器条件编译后用宏去做非编辑器接口分发处理，实现编辑器模拟Meta SDK能力</param>
        public void WriteFile(byte[] data, string filePath, int iLoginType = 0)
        {
            // Forwards the explicit login type to native code. data must not be null, because its
            // Length is read before the call.
            PrintLog(LogType.Log, true, true, "[MetaSDKUtil] do save file to local");
            SendDataToNative(data, data.Length, filePath, iLoginType);
        }

        /// <summary>
        /// sdk缓存数据落盘
        /// </summary>
        /// <param name="data"></param>
        /// <param name="backupPath"></param>
        public void WriteFile(byte[] data, string backupPath)
        {
            // Makes the same native call with login type 0. When a caller passes only data and a
            // path, C# overload resolution prefers this two-parameter overload over the one with
            // an optional parameter.
            PrintLog(LogType.Log, true, true, "[MetaSDKUtil] do save file");
            SendDataToNative(data, data.Length, backupPath, 0);
        }
        /// <summary>
        /// sdk从磁盘中读取缓存数据
        /// </summary>
        public static byte[] ReadFile(string backupPath)
        {
            // Reads a cache file through native code. A positive size means a native buffer was
            // filled: its bytes are copied into a new managed array, and the buffer is released.
            // Any other size returns null, so callers must treat null as "no data" rather than
            // expect an empty array.
            IntPtr outBuffer = IntPtr.Zero;
            int iSize = ReadDataFromNative(backupPath, ref outBuffer);
            if (iSize > 0)
            { 
                byte[] cacheArray = new byte[iSize];
                Marshal.Copy(outBuffer, cacheArray, 0, iSize);
                // The release comes only after Marshal.Copy finishes; freeing earlier would mean
                // copying from released memory.
                FreeOutBuffer(outBuffer);
                return cacheArray;
            }

            return null;
        }
        
        /// <summary>
        /// 读AndroidAssets
        /// </summary>
        /// <param name="assetsBackupPath"></param>
        void ReadDataForAssets(string assetsBackupPath)
        {
            // Copies an Android asset into a MemoryStream through the native reader. A
            // non-positive size, or a null pointer with a positive size, ends the method without
            // data.
            var memoryStream = new MemoryStream();
            IntPtr outBuffer = IntPtr.Zero;
            int iSizeInBytes = NativeReadAssetsBytes(assetsBackupPath, ref outBuffer);
            if (iSizeInBytes > 0)
            {
                if (outBuffer == IntPtr.Zero)
                {
                    LogError("[MetaSDKUtil] read failed!");
                    return;
                }

                // SetLength grows the stream's internal buffer to at least iSizeInBytes, so
                // GetBuffer returns an array large enough for Marshal.Copy to write into directly.
                memoryStream.SetLength(iSizeInBytes);
                memoryStream.Position = 0;
                Marshal.Copy(outBuffer, memoryStream.GetBuffer(), 0, iSizeInBytes);
                BinaryReader binReader = new BinaryReader(memoryStream);
                // The native buffer is released after the copy, matching the allocation made by
                // NativeReadAssetsBytes.
                NativeReadReleaseBytes(outBuffer);
            }
        }

        /// <summary>
        /// Checks storage permission and sends the player back to the login view when it is
        /// missing. It then checks login type 30 and logs an error when that type is not active;
        /// both checks run whatever the first one found.
        /// </summary>
        static void SendWtReportEvent()
        {
            if (HappyEngine.Base.Singleton<MetaSDKUtil>.Instance.HasStoragePermission())
            {
                PrintLog(LogType.Log, true, true, "[MetaSDKUtil] has permission");
            }
            else
            {
                PrintLog(LogType.Log, true, true, "[MetaSDKUtil] no permission");
                HappyEngine.Base.Singleton<MetaSDKUtil>.Instance.ExitToLogin();
            }

            if (!HappyEngine.Base.Singleton<MetaSDKUtil>.Instance.IsLoginType(30))
            {
                LogError("[MetaSDKUtil] disk is full");
                return;
            }
        }

        public void ReportEventUtil_OnNetworkError(string msg)
        {
        }

        /// <summary>
        /// 对地址的主机名进行路由追踪
        /// </summary>
        [Conditional("USE_Meta_SDK")]
        [LuaExportWhiteList]
        public static void TraceRouteHost(string url)
        {
            var host = url.AsSpan();
            if (host.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                host = host.Slice("http://".Length);
            }
            else if (host.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                host = host.Slice("https://".Length);
            }
            var slashIndex = host.IndexOf('/');
            if (slashIndex >= 0)
            {
                host = host.Slice(0, slashIndex);
            }
            // Only the extracted host is passed on, turned from the span into a new string here.
            Obf_LA.Obf_FK.Obf_mRd(host.ToString(), null);
        }

        /// <summary>
        /// 断线重连成功关闭旧连接
        /// </summary>
        [Conditional("USE_Meta_SDK")]
        [LuaExportWhiteList]
        public static void CloseOldConn(string serverAddr)
        {
        }

        /// <summary>
        /// 错误码采样代码,上报cc平台
        /// </summary>
        [Conditional("USE_Meta_SDK")]
        [LuaExportWhiteList]
        public static void SampleLogReport(string retCode, int deviceType)
        {
        }

        [LuaExportWhiteList]
        public static bool IsSampleLogEnabled()
        {
            return false;
        }

        /// <summary>
        /// The result is logged through LogError between two marker lines, so it appears even while
        /// _disableLog is set, because LogError defaults forceLog to true.
        /// </summary>
        public void OnTraceRouteResult(string result)
        {
            LogError("[MetaSDKUtil] start traceroute result:");
            LogError(result);
            LogError("[MetaSDKUtil] end traceroute result");
        }

        /// <summary>
        /// 添加用于GPM采样上报的IP地址
        /// </summary>
        [LuaExportWhiteList]
        public static void AddGPMIpAddress(string[] addresses, Action<bool> result)
        {
            // Explicit addresses take priority. A null or empty array falls back to the network
            // manager's UDP ip:port list, and when that list is also empty, the result callback
            // gets false.
            var targetAddresses = addresses != null && addresses.Length > 0
                ? addresses
                : HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetUdpIpPort();
            if (targetAddresses == null || targetAddresses.Length == 0)
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 删除用于GPM采样上报的IP地址
        /// </summary>
        [LuaExportWhiteList]
        public static void DelGPMIpAddress(string[] addresses, Action<bool> result)
        {
            var targetAddresses = addresses != null && addresses.Length > 0
                ? addresses
                : HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetUdpIpPort();
            if (targetAddresses == null || targetAddresses.Length == 0)
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 初始化GPM采样配置
        /// </summary>
        [LuaExportWhiteList]
        public static void InitGPMSampling(Action<bool> result)
        {
            // When the string from this lookup is null or empty, result is invoked with false
            // before anything else runs.
            if (string.IsNullOrEmpty(Obf_LA.Obf_ql.Obf_gTd()))
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 开启指定IP地址的采样上报功能
        /// </summary>
        [LuaExportWhiteList]
        public static void StartGPMIpAddress(string address, Action<bool> result)
        {
            // A null or empty address is rejected with false through the optional result callback.
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }
            result?.Invoke(false);
        }

        /// <summary>
        /// 关闭全部采样上报功能
        /// </summary>
        [LuaExportWhiteList]
        public static void StopGPMSampling(Action<bool> result)
        {
            if (string.IsNullOrEmpty(Obf_LA.Obf_ql.Obf_gTd()))
            {
                result?.Invoke(false);
                return;
            }
            result?.Invoke(false);
        }

        /// <summary>
        /// 关闭指定IP地址的采样上报功能
        /// </summary>
        [LuaExportWhiteList]
        public static void StopGPMIpAddress(string address, Action<bool> result)
        {
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }
            result?.Invoke(false);
        }

        /// <summary>
        /// 添加用于GPM实时PING统计上报的IP地址
        /// </summary>
        [LuaExportWhiteList]
        public static void AddGpmRttIpAddress(string[] addresses, Action<bool> result)
        {
            // Uses the same fallback as AddGPMIpAddress: with no addresses given, it takes the UDP
            // ip:port list from the network manager.
            var targetAddresses = addresses != null && addresses.Length > 0
                ? addresses
                : HappyEngine.Base.SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetUdpIpPort();
            if (targetAddresses == null || targetAddresses.Length == 0)
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 删除用于GPM实时PING统计上报的IP地址
        /// </summary>
        [LuaExportWhiteList]
        public static void DelGpmRttIpAddress(string address, Action<bool> result)
        {
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 开启指定IP地址的实时PING统计功能上报功能
        /// </summary>
        [LuaExportWhiteList]
        public static void StartGPMRttIpAddress(string address, Action<bool> result)
        {
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }
        /// <summary>
        /// 关闭指定IP地址的实时PING统计功能
        /// </summary>
        [LuaExportWhiteList]
        public static void StopGPMRttIpAddress(string address, Action<bool> result)
        {
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 清理指定IP地址的实时PING统计
        /// </summary>
        [LuaExportWhiteList]
        public static void ClearGPMRttIpAddress(string address, Action<bool> result)
        {
            if (string.IsNullOrEmpty(address))
            {
                result?.Invoke(false);
                return;
            }

            result?.Invoke(false);
        }

        /// <summary>
        /// 获取hostip对应的ip
        /// </summary>
        private static string GetHostFromIpItem(string ipItem)
        {
            if (ipItem.StartsWith("http://") || ipItem.StartsWith("https://"))
            {
                return new Uri(ipItem).Host;
            }
            return ipItem.Split(':', StringSplitOptions.None)[0];
        }

        /// <summary>
        /// 获取hostip对应的端口
        /// </summary>
        private static int GetPortFromIpItem(string ipItem)
        {
            // For URLs, Uri.Port supplies the scheme default (80 or 443) when no port is written.
            // For host:port items, the second part is parsed, and a missing or non-numeric port
            // gives 0: "gate" gives 0, "gate:abc" gives 0 and "gate:7000" gives 7000.
            if (ipItem.StartsWith("http://") || ipItem.StartsWith("https://"))
            {
                return new Uri(ipItem).Port;
            }
            var parts = ipItem.Split(':', StringSplitOptions.None);
            var port = 0;
            if (parts.Length > 1)
                int.TryParse(parts[1], out port);
            return port;
        }

        /// <summary>
        /// 设置CSOMON上报类型
        /// </summary>
        [LuaExportWhiteList]
        public static void SetReportCategory(int state, int type, int capability)
        {
            // Only state 1 (TLOG) is forwarded; any other state is ignored here and in every
            // SetReportParam overload.
            if (state == (int)ReportTarget.TLOG)
            {
                TlogReporter.SetReportCategory(type, capability);
            }
        }

        /// <summary>
        /// The overloads differ only in value type, and each one forwards to the TlogReporter
        /// setter for that type when state is 1.
        /// </summary>
        [LuaExportWhiteList]
        public static void SetReportParam(int state, string key, float value)
        {
            if (state == (int)ReportTarget.TLOG)
            {
                TlogReporter.SetFloatParam(key, value);
            }
        }

        [LuaExportWhiteList]
        public static void SetReportParam(int state, string key, int value)
        {
            if (state == (int)ReportTarget.TLOG)
            {
                TlogReporter.SetIntParam(key, value);
            }
        }

        [LuaExportWhiteList]
        public static void SetReportParam(int state, string key, bool value)
        {
            if (state == (int)ReportTarget.TLOG)
            {
                TlogReporter.SetBoolParam(key, value);
            }
        }

        [LuaExportWhiteList]
        public static void SetReportParam(int state, string key, Vector3 value)
        {
            if (state == (int)ReportTarget.TLOG)
            {
                TlogReporter.SetVectorParam(key, value);
            }
        }

        /// <summary>
        /// Takes the common report object, overwrites its region and both version fields, and
        /// returns it as JSON. Both version fields get the same value, the app version and the
        /// local version joined by an underscore; for example, "1.4.0" and "2031" give
        /// "1.4.0_2031".
        /// </summary>
        [LuaExportWhiteList]
        public static string GetCommonJsonString()
        {
            var tlog = Obf_LA.Obf_eM.Obf_fXd();
            tlog.env.package_game_region = HappyEngine.Base.Singleton<Version.MappingServerManager>.Instance.ZoneCode;
            tlog.env.game_version = Application.version + "_" + HappyEngine.Runtime.NewRuntimeSystem.GameVersionProxy.LocalVersion();
            tlog.env.game_version_name = Application.version + "_" + HappyEngine.Runtime.NewRuntimeSystem.GameVersionProxy.LocalVersion();
            return JsonConvert.SerializeObject(tlog);
        }

        bool _stopCheckServerPingFlag;
        /// <summary>
        /// Host list filled once by CheckServerPing; entries are host parts without ports.
        /// </summary>
        static List<string> _business_ServerIp;
        const string StoragePermission = "StoragePermission";

        /// <summary>
        /// Scenario values set by SendGameScenario and sent with each ping report; the map id
        /// starts at 1 and the other two at 0.
        /// </summary>
        static int _paramJobId = 0;
        static int _paramGender = 0;
        static int _paramMapId = 1;

        static Dependency.SDK.ISDKInterface.BatteryStateCallback _cachedBatteryListener;
        /// <summary>
        /// Per-user region lookup read by GetPlayerRegionNew, keyed by user id.
        /// </summary>
        static Dictionary<string, string> _playerRegionMap;

        /// <summary>
        /// Forwards the store product query result to the Lua function OnSkuInfoResult with the
        /// same two arguments.
        /// </summary>
        private void OnQueryStoreProductCallback(bool arg1, string arg2)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "OnSkuInfoResult", arg1, arg2);

        }
        private void OnPurchaseCallback(bool arg1, string arg2)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.CallLuaFunction(ScriptsHotfix(), "OnPurchaseResult", arg1, arg2);
        }

        /// <summary>
        /// Returns the mapped region for userId, or a fixed default value when the id is not in the
        /// map.
        /// </summary>
        static string GetPlayerRegionNew(string userId)
        {
            if (!_playerRegionMap.TryGetValue(userId, out var val))
            {
                val = Obf_LA.Obf_ym.Obf_uaB;
            }

            return val;
        }

        public static void HTTPRequestWithQCloudDNSSpecialIP() { }

        [LuaExportWhiteList]
        public string GetAccountAuthCode()
        {
            return ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.GetAuthCode() ?? string.Empty;
        }

        [LuaExportWhiteList]
        public string GetAccountToken()
        {
            return GetSDKInterface()?.GetCurrentPlatformToken() ?? string.Empty;
        }

        [LuaExportWhiteList]
        public string GetRefreshToken()
        {
            return GetSDKInterface()?.GetRefreshToken() ?? string.Empty;
        }

        [LuaExportWhiteList]
        public Dependency.SDK.ISDKInterface.MetaAccount[] GetCacheLoginSocialInfos(int arg)
        {
            // Returns an empty array instead of null when no SDK interface is available, so Lua
            // can iterate the result directly.
            return GetSDKInterface()?.GetCacheAccountInfos(arg) ?? new Dependency.SDK.ISDKInterface.MetaAccount[0];
        }

        [LuaExportWhiteList]
        public void LoginWithLoginID(string openid)
        {
            // The result flows through OnSDKLoginCallback, the same path LauncherLogin uses, so
            // Lua receives LoginCallBack and _userId is updated.
            GetSDKInterface()?.SDKLogin(openid, OnSDKLoginCallback);
        }

        [LuaExportWhiteList]
        public void LogoutWithToken(string openid)
        {
            GetSDKInterface()?.Logout(openid);
        }

        /// <summary>
        /// Static, unlike the surrounding account getters; it returns false when no SDK interface
        /// is available.
        /// </summary>
        [LuaExportWhiteList]
        public static bool HasTencentLogin()
        {
            return GetSDKInterface()?.HasChannelAccount() ?? false;
        }

        [LuaExportWhiteList]
        public string GetSDKVersion()
        {
            return GetSDKInterface()?.GetSDKVersion() ?? string.Empty;
        }

        [LuaExportWhiteList]
        public void SetBindChannelInfo(Dependency.SDK.ISDKInterface.GetBindChannelCallback callback) { }
        /// <summary>
        /// The result reaches Lua through OnCheckActiveCode as CheckActiveCodeCallBack; with no SDK
        /// interface, nothing is called back.
        /// </summary>
        [LuaExportWhiteList]
        public void CheckActiveCode(string code, string channelId)
        {
            ((Dependency.SDK.ISDKInterface)GetSDKInterface())?.CheckActiveCode(code, channelId, OnCheckActiveCode);
        }
    }
}
