using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// Level of detail of the effects, measured from the player in focus.
/// </summary>
public class RD_GfxLodManager : Singleton<RD_GfxLodManager>
{
    private Transform m_kPlayerTransform;

    /// <summary>
    /// The player distances are measured from; null when no player is in focus.
    /// </summary>
    public void SetPlayerTransform(Transform player)
    {
        m_kPlayerTransform = player;
    }

    public RD_GfxLodConfig m_kConfig;
    public RD_GfxLodOverrideTable m_kOverrideConfig;

    public void SetConfig(RD_GfxLodConfig config)
    {
        m_kConfig = config;
    }

    public void SetOverrideConfig(RD_GfxLodOverrideTable config)
    {
        m_kOverrideConfig = config;
    }
}
