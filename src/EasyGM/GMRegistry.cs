/*
 * Lists the types whose GM commands the tool collects. EasyGMTool.Start calls Initialize right
 * before gathering commands, so a type added here is picked up in registered mode.
 */
using UnityEngine;

namespace EasyGM
{
    /// <summary>
    /// GM命令注册器 - 用于显式注册所有GM命令类,优化性能。
    /// </summary>
    public static class GMRegistry
    {
        /// <summary>
        /// 初始化所有GM命令 - 在游戏启动时调用
        /// 添加新的GM类时,在此方法中注册
        /// </summary>
        public static void Initialize()
        {
            Debug.Log("[GMRegistry] 开始注册GM命令类型...");
            // Repeated calls add nothing, since RegisterGMType skips types already in the list.
            EasyGM.EasyGMTool.RegisterGMType(typeof(EasyGM.EasyGMTool));
            EasyGM.EasyGMTool.RegisterGMType(typeof(GMManager));
            EasyGM.EasyGMTool.RegisterGMType(typeof(GMCallback));
        }

        #region 可选的命名空间级别注册方法
        public static void RegisterByNamespace()
        {
        }

        public static void RegisterByReflection()
        {
        }

        public static void RegisterDebugOnly()
        {
        }
        #endregion
    }
}
