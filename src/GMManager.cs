using System;
using EasyGM;
using UnityEngine;
using HappyEngine.Base;

/// <summary>
/// Drives the open GM console and profiler overlay each frame, and GameLock and FsManager updates
/// while execution is enabled.
/// </summary>
public class GMManager : SingletonMonoBehaviour<GMManager>
{
    public void InitState(bool state)
    {
        _mIsCanExecute = state;
    }

    void Update()
    {
        // The open console and profiler overlay take their per-frame refresh here.
        if (Obf_sA.Obf_TL())
            Obf_sA.Obf_a.Obf_RL();
        if (Obf_xA.Obf_Nm())
            Obf_xA.Obf_a.Obf_Lm();

        // When InitState(false) is called, neither subsystem is ticked.
        if (!_mIsCanExecute)
            return;
        
        if (GameLock.IsLocked())
        {
            GameLock.Instance.Update();
        }

        if (FsManager.Available())
        {
            FsManager.Instance.Update();
        }
    }
    // ===== 内存统计接口 =====
    [GMCommand("内存-分配器", "开启/关闭 MemoryBufferFactory FSNI 内存统计")]
    public static void EnableMemoryBufferFsniStatistics(
        [GMParam("是否开启", GMParamType.Bool)] bool bEnable)
    {
        // Only logs a warning; the argument is ignored.
        Debug.LogWarning("[GM] 内存统计功能仅在 Editor 或 Development Build 中可用");
    }
    public enum GMLayer : uint
    {
        Level1 = 30010,   // 命令类别
        Level2 = 30011    // 命令行
    }

    [Serializable]
    class GMSBItemData
    {
        public int type;
        public string[] data;
    }

    [Serializable]
    class GMCommand
    {
        public int _type;
        public string _name;
        public string _funcName;
        public GMSBItemData[] _params;
    }

    [Serializable]
    class CmdList
    {
        public GMCommand[] cmd;
    }
    /// <summary>
    /// Defaults to true, so updates run before InitState is called.
    /// </summary>
    private bool _mIsCanExecute = true;
}
