/// <summary>
/// Constants of the block-nav grid: mesh heights are stored in hundredths of a unit, and the
/// terrain editor's per-language AA config folders.
/// </summary>
public static class BlackPointUtil
{
    public const int InvalidHeightType = -1;

    /// <summary>
    /// Mesh height units per world unit: a stored 1234 is 12.34.
    /// </summary>
    public const float UnitConvert = 100f;

    public static bool AAEnable = false;
    public static string CHNRelativePath = "DynamicMapData/CHN";
    public static string CHTRelativePath = "DynamicMapData/CHT";
}
