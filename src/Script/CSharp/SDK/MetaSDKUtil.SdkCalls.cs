using System;
using HappyEngine.Base;
using UnityEngine;

namespace Script.CSharp.SDK
{
    public partial class MetaSDKUtil
    {
        // The SDK heartbeat; set only while an SDK session runs.
        Dependency.SDK.IHeartbeatManager _heartbeatMgr;

        /// <summary>
        /// The SDK layer that login, account and device calls go through.
        /// </summary>
        public static Dependency.SDK.ISDKInterface GetSDKInterface()
        {
            return Dependency.SDK.SDKProvider.Current;
        }

        void StopCheckServerPing()
        {
            _stopCheckServerPingFlag = true;
        }

        private void InitGpmHappyEngine()
        {
        }

        public bool HasStoragePermission()
        {
            return GetSDKInterface()?.HasPermission(StoragePermission) ?? false;
        }

        [LuaExportWhiteList]
        public static bool HasPermission()
        {
            return Instance.HasStoragePermission();
        }

        [LuaExportWhiteList]
        public static void RequestPermission(Action<bool> callback)
        {
            var sdk = GetSDKInterface();
            if (sdk == null)
            {
                callback?.Invoke(false);
                return;
            }
            sdk.RequestPermission(StoragePermission, callback);
        }

        [LuaExportWhiteList]
        public static void OpenSettings()
        {
            GetSDKInterface()?.OpenSettings();
        }

        [LuaExportWhiteList]
        public string GetDeviceId()
        {
            return GetSDKInterface()?.GetDeviceId() ?? string.Empty;
        }

        /// <summary>
        /// Tells the SDK the language LanguageMain has just saved.
        /// </summary>
        public static void SetLanguage()
        {
            GetSDKInterface()?.SetLanguage(PlayerPrefs.GetString("CurrentLanguage"));
        }

        [LuaExportWhiteList]
        public static bool IsBatteryInfoAvailable()
        {
            return GetSDKInterface()?.IsBatteryInfoAvailable() ?? false;
        }

        /// <summary>
        /// Battery level from 0 to 1, or -1 when the SDK has no reading.
        /// </summary>
        [LuaExportWhiteList]
        public static float GetBatteryLevel()
        {
            return GetSDKInterface()?.GetBatteryLevel() ?? -1f;
        }

        [LuaExportWhiteList]
        public static bool IsCharging()
        {
            return GetSDKInterface()?.IsCharging() ?? false;
        }

        /// <summary>
        /// Reports a performance value (unit type, name, value) to the telemetry service; there is none in this build.
        /// </summary>
        [LuaExportWhiteList]
        public static void ReportCommonData(int unit, string name, float value)
        {
        }
    }
}
