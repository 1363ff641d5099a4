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
}
