/*
 * Holds map and path-search enums: a tag level for cells, the stages a path search waits in, its
 * error codes, and area flags.
 */
namespace CSCommon.map.Temp
{
    /// <summary>
    /// 单元格标记等级
    /// </summary>
    public enum GridTagLevel
    {
        Level0 = 0,  // 第一梯队
        Level1 = 1,  // 第二梯队
    }

    /// <summary>
    /// 寻路时机
    /// </summary>
    public enum PathFindStateEnum
    {
        None,
        IsWaitStartAndEndBlockLoaded,                   //因为计算路径时，首先要求目标点和起始点的地图块已经被加载成功（但未加载到场景中）
        IsWaitWayPointFind,                             //因为寻路，中途也可能会遇到在传送带上的情况，需要直接计算两个寻路点之间的寻路路线
        IsWaitAllMapBlockLoaded,
        IsWaitFindPath,
        FinishedWithSuccess,
        FinishedWithError,
        IsWaitArriveNextWayPoint,
        StartLoadNextWayPointBlock,
    }

    public enum PathFindErrorEnum
    {
        Success = 0,
        CantFindStartPt,
        CantFindEndPt,
        CantFindWayPointData,
        CantFindPath,
        UpdateTimesExpired,                                 //超过每帧允许的时间
        CantFindWayPointInPathFind,
        CantFindNextPt,
        CantCalcNextLoadMapBlocks,                          //计算后续加载的MapBlock出错
        /// <summary>
        /// WaitNextUpdate is set apart at 100, well above the error codes, which count up without
        /// gaps from Success = 0 to CantCalcNextLoadMapBlocks = 8.
        /// </summary>
        WaitNextUpdate = 100,
    }

    /// <summary>
    /// 寻路系统的区域标志枚举
    /// </summary>
    public enum AreaFlag
    {
        /// <summary>
        /// Every member is a distinct power of two, so values combine with bitwise OR, as Walkable
        /// | Water = 6. None is 1 rather than 0, so a value of 0 matches no member.
        /// </summary>
        None = 1,
        Walkable = 2,
        Water = 4,
        SnipAble = 8,
    }
}
