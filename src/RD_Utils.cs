using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Render helpers shared by the visible entities.
/// </summary>
public static class RD_Utils
{
    /// <summary>
    /// The HUD sprite names by index, for loading a HUD sprite by its index.
    /// </summary>
    public static List<string> m_kHudSpriteIndexMappingName = new List<string>();

    /// <summary>
    /// Whether the PC variants of the resources are read.
    /// </summary>
    public static bool UsePCResourceInEditor;

    /// <summary>
    /// Loads an effect prefab by asset name and returns its slot id; on a later frame the callback
    /// gets a registered instance and that id, or null when no asset has the name.
    /// </summary>
    public static long AllocGfx(string assetName, Action<RD_Gfx, long> callback, int gfxLevel)
    {
        long slotId = 0;
        slotId = UT_ResourceLoadManager.Instance.LoadUObjectAsync(assetName, asset =>
        {
            RD_Gfx gfx = null;
            if (asset is GameObject prefab)
            {
                GameObject instance = Object.Instantiate(prefab);
                gfx = instance.GetComponent<RD_Gfx>() ?? instance.AddComponent<RD_Gfx>();
                Singleton<RD_GfxManager>.Instance.RegisterGfx(gfx);
            }
            callback?.Invoke(gfx, slotId);
        });
        return slotId;
    }
}
