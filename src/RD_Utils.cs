using System.Collections.Generic;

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
}
