using UnityEngine;

/// <summary>
/// The effect LOD override table asset (gfxlodoverridetable.asset).
/// </summary>
public class RD_GfxLodOverrideTable : ScriptableObject
{
}
