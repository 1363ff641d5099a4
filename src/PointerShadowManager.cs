using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The pointer shadow, placed relative to the player in focus.
/// </summary>
public class PointerShadowManager : Singleton<PointerShadowManager>
{
    private Transform m_kPlayer;

    /// <summary>
    /// The player the shadow follows; null when no player is in focus.
    /// </summary>
    public void SetPlayer(Transform player)
    {
        m_kPlayer = player;
    }
}
