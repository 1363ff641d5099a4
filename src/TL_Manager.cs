using System;
using System.Collections.Generic;
using HappyEngine.Base;

/// <summary>
/// Starts timelines by asset name. Each start is known by an execution id taken from Obf_IX; the timeline asset is loaded
/// through CoreSetting.m_kResourceLoader and kept under that id.
/// </summary>
public class TL_Manager
{
    public static TL_Manager Obf_a { get; } = new TL_Manager();

    uint m_uLastExecutedId;
    // Execution id -> (asset name, resource id of the loaded timeline asset).
    readonly Dictionary<uint, (string name, long resId)> m_kExecuted = new Dictionary<uint, (string, long)>();

    /// <summary>A fresh execution id; ids start at 1 and are never handed out twice.</summary>
    public uint Obf_IX() => ++m_uLastExecutedId;

    /// <summary>
    /// Starts the timeline asset under the execution id. With bReplace an earlier start of the same asset is released
    /// first. onLoaded gets the execution id once the asset has loaded.
    /// </summary>
    public void Obf_DX(uint executedId, string timelineName, bool bReplace, object owner, Action<uint> onLoaded)
    {
        if (bReplace)
            foreach (var pair in new List<KeyValuePair<uint, (string name, long resId)>>(m_kExecuted))
                if (pair.Value.name == timelineName)
                {
                    m_kExecuted.Remove(pair.Key);
                    CoreSetting.m_kResourceLoader.ReleaseAsset(pair.Value.resId);
                }
        long resId = CoreSetting.m_kResourceLoader.LoadUObjectToID(timelineName, _ => onLoaded?.Invoke(executedId));
        m_kExecuted[executedId] = (timelineName, resId);
    }
}
