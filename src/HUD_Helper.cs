using UnityEngine;

/// <summary>
/// Per-frame hooks and click test of the HUD. The HUD's own clickable meshes are not part of this
/// code, so no HUD element takes a click and the frame hooks have nothing to update.
/// </summary>
public static class HUD_Helper
{
    public static void HUDLateUpdate()
    {
    }

    public static void HUDPostLateUpdate()
    {
    }

    /// <summary>
    /// True when a HUD element under the screen point took the click.
    /// </summary>
    public static bool HUDTryClick(Vector2 kScreenPos)
    {
        return false;
    }
}
