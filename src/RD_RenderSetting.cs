using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Render-side hooks.
/// </summary>
public static class RD_RenderSetting
{
    /// <summary>
    /// Releases an allocation by (resource type, id, at once): the load behind the id is dropped.
    /// </summary>
    public static Action<int, long, bool> DeallocByID = (type, id, immediately) => UT_ResourceLoadManager.Instance.UnLoadUObjectByID(id);

    // Set by the module manager at start from the world manager and the resource loader.
    public static Camera m_kMainCamera;
    public static Transform m_kGfxNode;
    public static Func<Transform> GetMainCamerTr;
    public static Func<Transform> GetPlayerTr;
    public static HappyEngine.Base.IResourceLoad m_kResourceLoder;

    /// <summary>
    /// The global event that asks for a post effect.
    /// </summary>
    public static int PostEffectRequestEventID;
    public static Func<int, AnimationCurve> GetBattleAnimCurveByIdx;

    /// <summary>
    /// Fills the state, effect, bind-point, texture and HUD sprite name lists by index.
    /// </summary>
    public static Action<List<string>, List<string>, List<string>, List<string>, List<string>> GetStateIndexMappingName;
}
