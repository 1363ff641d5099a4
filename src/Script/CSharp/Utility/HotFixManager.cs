/*
 * Exposes hotfix entry points to Lua. Every entry point, including the
 * LuaHotfixManager.ApplyHotfix handler, calls ClientReleasePolicy.RejectUnsignedHotfix and ignores
 * its hotfix number or data. The hotfix number is kept in memory and persisted in PlayerPrefs
 * under one key.
 */
using HappyEngine.LuaHotfix;
using HappyEngine.Runtime.NewRuntimeSystem;
using RO3.ClientSecurity;
using UnityEngine;

namespace  Script.CSharp.Utility
{
    [LuaWhiteList]
    public static class HotFixManager
    {
        const string HotfixPrefsKey = "HotFixManager_LuaHotFix";

        /// <summary>热修复编号</summary>
        static int s_hotfixNumber = 0;

        /// <summary>
        /// Lua热修复入口，按客户端发布策略拒绝未签名的热修复
        /// </summary>
        /// <param name="hotfixNumber">hotfix编号</param>
        [LuaExportWhiteList]
        public static void ApplyHotfix(int hotfixNumber)
        {
            ClientReleasePolicy.RejectUnsignedHotfix();
        }
        
        [LuaExportWhiteList]
        public static void RequestHotfix()
        {
            ClientReleasePolicy.RejectUnsignedHotfix();
        }
        
        public static void Init()
        {
        }

        public static void Release()
        {
            // Removing a handler that was never added leaves a C# event unchanged, so this call
            // has no effect if the handler was never subscribed.
            LuaHotfixManager.ApplyHotfix -= OnApplyHotfix;
        }

        static void OnApplyHotfix(byte[] data)
        {
            ClientReleasePolicy.RejectUnsignedHotfix();
        }


        #region 全局变量

        /// <summary>
        /// 热修复的序号
        /// </summary>
        public static int HotfixNumber
        {
            get { return s_hotfixNumber; }
            private set
            {
                s_hotfixNumber = value;
            }
        }


        /// <summary>
        /// 保存最新的hotfix序号
        /// </summary>
        /// <param name="hotfix"></param>
        static void SaveHotfixNumber(int hotfix)
        {
            HotfixNumber = hotfix;
            PlayerPrefs.SetInt(HotfixPrefsKey, hotfix);
            // Save writes the preferences to disk at once rather than waiting for Unity to do so
            // on quit.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 获取历史的hotfix序号
        /// </summary>
        static int LoadHotfixNumber()
        {
            // Returns 0 when the key has never been written, which is Unity's default for GetInt.
            return PlayerPrefs.GetInt(HotfixPrefsKey);
        }
        #endregion
    }
}
