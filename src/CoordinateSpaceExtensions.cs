/// <summary>
/// 坐标系转换辅助工具。提供 Unity Y-up 与 Z-up 坐标系之间的 <see cref="UnityEngine.Vector3"/> 转换。
/// </summary>
public static class CoordinateSpaceExtensions
{
    /// <summary>
    /// 将当前 Unity 坐标系（Left-Handed Y-up）下的坐标转换为 Z-up 坐标系下的坐标。
    /// </summary>
    public static RoSceneSpace.SpacePosition ToSpacePosition(this UnityEngine.Vector3 position)
    {
        return RoSceneSpace.SpacePosition.FromUnityPosition(new System.Numerics.Vector3(position.x, position.y, position.z));
    }

    /// <summary>
    /// 将 Z-up 坐标系下的坐标转换为当前 Unity 坐标系（Left-Handed Y-up）下的坐标。
    /// </summary>
    public static UnityEngine.Vector3 ToUnityPosition(this RoSceneSpace.SpacePosition position)
    {
        // Swaps Y and Z, for example (1, 2, 3) → (1, 3, 2).
        return new UnityEngine.Vector3(position.X, position.Z, position.Y);
    }
}
