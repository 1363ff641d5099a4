using UnityEngine;

/// <summary>
/// The effect LOD settings asset (gfxlodconfig.asset).
/// </summary>
public class RD_GfxLodConfig : ScriptableObject
{
}
