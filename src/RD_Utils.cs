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

    /// <summary>
    /// The local player's transform: the player the world keeps in focus.
    /// </summary>
    public static Transform GetLocalPlayerTrans()
    {
        return SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
    }

    static readonly Dictionary<long, UnitInfo> s_kUnitInfos = new Dictionary<long, UnitInfo>();

    /// <summary>
    /// A unit's transform and touch settings by its id, kept while its collider root lives; an
    /// unknown id gives an empty info (no transform).
    /// </summary>
    public static UnitInfo GetUnitInfo(long uuid)
    {
        s_kUnitInfos.TryGetValue(uuid, out UnitInfo kInfo);
        return kInfo;
    }

    public static void UpdateUnitInfo(long uuid, Transform kTransform, bool bTouchEnable, bool bHitEffect)
    {
        s_kUnitInfos[uuid] = new UnitInfo { kTransform = kTransform, bTouchEnable = bTouchEnable, bHitEffect = bHitEffect };
    }

    public static void RemoveUnitInfo(long uuid)
    {
        s_kUnitInfos.Remove(uuid);
    }

    // The render layer's frame around the hand-ticked animators: the stand-in's animators have no
    // pose to advance and nothing is drawn, so these steps have no work.
    public static void TickAnimators(float deltaTime) { }

    public static void LateUpdate() { }

    public static void PostTickAnimators(float deltaTime) { }

    /// <summary>
    /// Forgets the units and the HUD sprite names when the program ends.
    /// </summary>
    public static void UnInit()
    {
        s_kUnitInfos.Clear();
        m_kHudSpriteIndexMappingName.Clear();
    }
}

/// <summary>
/// What RD_Utils keeps of a unit: its transform, and whether it can be touched and shows hit effects.
/// </summary>
public struct UnitInfo
{
    public Transform kTransform;
    public bool bTouchEnable;
    public bool bHitEffect;
}
