/*
 * Static helper around the crash-reporting calls on Obf_D. It forwards Unity log entries with a
 * mapped severity, reports the user id, tags upcoming crash reports with resource, hotfix, role,
 * CI and loaded-scene values, and forwards HybridCLR crash logs. Scene load and unload handlers
 * keep the set of loaded scene names that ReportScenes later sends as one tag. Shutdown depends on
 * the s_initialized flag and unhooks the log handler. Public methods marked Conditional on
 * USE_CrashSight are removed, argument evaluation included, from any call site compiled without
 * that symbol.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using HappyEngine;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.CSharp.Utility
{
    /// <summary>
    /// CrashSight（腾讯崩溃分析/上报）SDK 封装工具
    /// 核心作用：封装CS SDK的崩溃监听上报、用户身份标记、日志输出等功能，
    /// 简化调用方（如Lua/C#）的使用成本，统一管理插件资源（防重复释放）
    /// </summary>
    [LuaWhiteList] // Lua白名单，支持被Lua脚本调用
    public static partial class CrashSightHelper
    {
        /// <summary>
        /// CrashSight App ID
        /// </summary>
        private static string s_appId;
        /// <summary>
        /// CrashSight 上报服务器地址
        /// </summary>
        private static string s_serverUrl;
        
        // CrashSight 回调实例
        private static Obf_h s_callback;
        /// <summary>
        /// 逻辑服的Server ID
        /// </summary>
        private static string s_serverId;

        /// <summary>
        /// 反初始化：释放CrashSight资源（取消日志回调）
        /// 防护：仅执行一次，防止重复释放导致崩溃
        /// </summary>
        [Conditional("USE_CrashSight")]
        public static void Shutdown()
        {
            // Repeated calls have no further effect: once the first call clears the flag, later
            // calls return here until the flag is set again.
            if (!s_initialized) return;
            Obf_D.Obf_CA();

            // 取消Unity控制台日志监听（避免内存泄漏）
            Application.logMessageReceived -= OnHybridClrLog;
            s_initialized = false;
        }
        
        private static void InitAppConfig()
        {
            s_serverUrl = "pc.crashsight.wetest.net";
            s_appId = "YOUR_CRASHSIGHT_APP_ID";
        }
        

        /// <summary>
        /// Unity控制台日志回调：将Unity的日志（Error/Warning/Info）上报给CrashSight
        /// </summary>
        /// <param name="message">日志自身消息</param>
        /// <param name="stackTrace">日志调用栈（堆栈信息）</param>
        /// <param name="type">Unity日志类型（Error/Warning/Log等）</param>
        public static void ReportLog(string message, string stackTrace, LogType type)
        {
            // 将Unity日志类型映射为C# CS SDK的日志等级

            var severity = ToLogSeverity(type);
            // Sends the entry as four separate records at one severity: a local timestamp with
            // millisecond precision, the Unity log type name, the message, then the stack trace.
            Obf_D.Obf_Z(severity, $"{System.DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}");
            Obf_D.Obf_Z(severity, $"{type}");
            // 上报日志消息
            Obf_D.Obf_Z(severity, message);

            // 上报日志堆栈（完整调用栈）
            Obf_D.Obf_Z(severity, stackTrace);
        }

        /// <summary>
        /// Unity日志类型 → CS SDK日志等级 映射工具
        /// Error类日志对应CS的错误等级，Warning对应警告等级，其余映射为普通信息
        /// </summary>
        private static CSLogSeverity ToLogSeverity(LogType logType)
        {
            switch (logType)
            {
                // Unity普通日志 → CS 信息级
                case LogType.Log:
                    return CSLogSeverity.LogInfo;
                // Warning日志映射为CS警告级
                case LogType.Warning:
                    return CSLogSeverity.LogWarning;
                // 错误、异常、断言均映射为CS的错误级
                case LogType.Error:
                    return CSLogSeverity.LogError;
                case LogType.Exception:
                    return CSLogSeverity.LogError;
                case LogType.Assert:
                    return CSLogSeverity.LogError;

                // Reached only for values outside the five LogType members handled above; these
                // fall back to info level.
                default:
                    return CSLogSeverity.LogInfo;
            }
        }
        

        /// <summary>
        /// 设置并上报用户ID
        /// </summary>
        /// <param name="account">未使用</param>
        /// <param name="userId">用户ID（明文），为空时沿用上次的值</param>
        [Conditional("USE_CrashSight")]
        public static void SetUserId(string account,string userId)
        {
            // Only null keeps the previous id; an empty string replaces it. Before any non-null id
            // the stored value is "000", so a call with a null userId reports "000".
            s_userId = userId ?? s_userId;
            // 上报用户ID
            Obf_D.Obf_T(s_userId);
        }
        
        [Conditional("USE_CrashSight")]
        public static void ReportUserIdIfChanged(string userId)
        {
            // Compares with the id last stored by SetUserId; this method reports userId but does
            // not store it, so later comparisons still use the stored value.
            if (s_userId == userId) return;
            Obf_D.Obf_T(userId);
        }

        /// <summary>
        /// 为接下来的崩溃设置资源版本号（自定义标签）
        /// 用于区分不同资源版本下的崩溃
        /// </summary>
        /// <param name="resVersion">资源版本号</param>
        [Conditional("USE_CrashSight")]
        public static void SetResVersion(string resVersion)


        {
            // 设置自定义标签
            Obf_D.Obf_v("ResVersion", resVersion);
        }

        /// <summary>
        /// 为接下来的崩溃设置热更版本号（自定义标签）
        /// </summary>
        /// <param name="hotfixVersion">热更版本号</param>
        [Conditional("USE_CrashSight")]
        public static void SetHotfixVersion(string hotfixVersion)
        {
            Obf_D.Obf_v("Hotfix", hotfixVersion);
        }

        /// <summary>
        /// 为接下来的崩溃设置角色信息（游戏内角色标识）
        /// 用于定位具体角色的崩溃
        /// [LuaExportWhiteList]：允许Lua脚本调用该方法
        /// </summary>
        /// <param name="roleId">角色ID</param>
        /// <param name="roleName">角色名称</param>
        /// <param name="roleLevel">角色等级</param>
        /// <param name="roleCareer">角色职业</param>
        [Conditional("USE_CrashSight")]
        [LuaExportWhiteList]
        public static void SetRoleInfo(string roleId, string roleName, string roleLevel,
            string roleCareer)
        {
            Obf_D.Obf_v("roleId", roleId);
            Obf_D.Obf_v("roleName", roleName);
            Obf_D.Obf_v("roleLevel", roleLevel);
            Obf_D.Obf_v("roleCareer", roleCareer);
        }

        private static void SetCiInfo()
        {
            // Unlike the public setters, this method is not Conditional. A missing branch or URL
            // is logged as an error and skipped, while the other value is still sent.
            string p4Branch = LauncherConfig.P4Branch;
            string ciUrl = LauncherConfig.CiUrl;

            if (!string.IsNullOrEmpty(p4Branch))
            {
                Obf_D.Obf_v("ci_branch", p4Branch);
            }
            else
            {
                GS_Debug.LogError("[CrashSightHelper] ci_branch missing");
            }

            if (!string.IsNullOrEmpty(ciUrl))
            {
                Obf_D.Obf_v("ci_url", ciUrl);
            }
            else
            {
                GS_Debug.LogError("[CrashSightHelper] ci_url missing");
            }
        }


        /// <summary>
        /// 场景信息
        /// </summary>
        [Conditional("USE_CrashSight")]
        public static void ReportScenes()
        {
            // Each name is followed by a space, in dictionary enumeration order. Scenes A and B
            // give "A B ", with a trailing space; no loaded scenes give an empty tag value.
            StringBuilder sceneNames= new StringBuilder("");
            foreach (KeyValuePair<string, bool> pair in s_loadedScenes)
            {
                sceneNames.Append(pair.Key);
                sceneNames.Append(" ");
            }

            Obf_D.Obf_v("scene", sceneNames.ToString());
        }
        private static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // Keyed by scene name; the value is always true and only the keys matter. Two loaded
            // scenes with the same name share one entry, so unloading either one removes it.
            s_loadedScenes[scene.name] = true;
        }

        private static void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
        {
            s_loadedScenes.Remove(scene.name);
        }

        private static readonly Dictionary<string, bool> s_loadedScenes = new Dictionary<string, bool>();
        private static void OnHybridClrLog(string condition, string stackTrace, LogType type)
        {

            // Forwards only Error entries whose text contains both markers, matched
            // case-sensitively; warnings and other errors return early.
            if (type != LogType.Error)
                return;

            if (!condition.Contains("[hybridclr]") || !condition.Contains("CRASH!!!"))
                return;
            Obf_D.Obf_S("[HybridCLR] ", condition,stackTrace);
        }
        private static string s_userId = "000";       
        /// <summary>
        /// 逻辑服的整数版本号
        /// </summary>
        public static string ServerVersion = "0";
        /// <summary>
        /// 客户端的长版本号，无分支信息
        /// </summary>
        public static string ClientVersion = Application.version;
        /// <summary>
        /// 客户端的整数版本号
        /// </summary>
        public static string ClientVersionCode = GameVersionProxy.LocalVersion().ToString();
        private static bool s_initialized = false;
    }
}
