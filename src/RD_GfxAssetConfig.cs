using UnityEngine;

/// <summary>
/// The graphics asset configuration (gfxassetconfig.asset) that the Launcher hands to the prefab pool.
/// </summary>
public class RD_GfxAssetConfig : ScriptableObject
{
}
