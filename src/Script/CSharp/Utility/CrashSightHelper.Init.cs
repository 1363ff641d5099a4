using System.Diagnostics;
using Obf_U;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.CSharp.Utility
{
    public static partial class CrashSightHelper
    {
        /// <summary>
        /// 初始化：启动CrashSight（日志等级、App ID与上报地址、回调、CI标签、场景与HybridCLR日志监听、ANR监控）
        /// Runs once until Shutdown; a second call returns early.
        /// </summary>
        [Conditional("USE_CrashSight")]
        public static void Init()
        {
            if (s_initialized) return;
            InitAppConfig();
            CrashReportSetup.Initialize();
            Obf_D.Init(s_appId, s_serverUrl);

            s_callback = new CrashSightCallbackHandler();
            Obf_D.SetCallback(s_callback);
            Obf_D.Obf_T(s_userId);
            SetCiInfo();

            // Removed before added, so an Init after Shutdown keeps one subscription each.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            Application.logMessageReceived += OnHybridClrLog;

            CrashSightAnrMonitor.StartMonitor();
            s_initialized = true;
        }
    }
}
