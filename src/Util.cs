using Obf_I;

/// <summary>
/// Height helpers of the block-nav grid, in mesh units (hundredths, see BlackPointUtil.UnitConvert).
/// </summary>
public static class Util
{
    /// <summary>
    /// World height to mesh units, rounded: 12.345 gives 1235.
    /// </summary>
    public static short TransformMeshHeight(float height)
    {
        return (short)System.Math.Round(height * BlackPointUtil.UnitConvert);
    }

    /// <summary>
    /// One step can climb or drop at most DynamicMapConst.HeightTolerance mesh units.
    /// </summary>
    public static bool CanMoveBetweenHeights(int meshY1, int meshY2)
    {
        return System.Math.Abs(meshY1 - meshY2) <= DynamicMapConst.HeightTolerance;
    }

    public static bool CanMoveBetweenFloatHeights(float meshY1, float meshY2)
    {
        return System.Math.Abs(meshY1 - meshY2) <= DynamicMapConst.HeightTolerance;
    }
}
