/// <summary>
/// Enums for map display: the kinds of object shown on a map, how the map follows the player,
/// flips, minimap or big map view, layers, filter modes and mesh kinds.
/// </summary>
public enum MapObjType
{
    None = 0,
    NPC = 1,                                       // NPC
    CollectionGrass = 2,                           // 草药
    CollectionMine = 3,                            // 矿脉
    CollectionWood = 4,                            // 树木
    TrsDoor = 5,                                   // 传送点
    AOINPC = 6,				                       // AOI中的NPC
    AOIMonster = 7,			                       // AOI中的怪物
    Ally = 8,
    AOIEnemy = 9,
    Teammate = 10,
    SiegeInstrument = 11,
    SiegeInstrumentEnemy = 12,
    SiegeMecha = 13,
    SiegeMechaEnemy = 14,
    AOIEliteMonster = 15,		                   // AOI中的精英怪
    AOIMINI = 16,		                           // AOI中的嘟嘟
    AOIMVP = 17,		                           // AOI中的MVP
    Path = 18,				                       // 路径点（进入全场景后的竞速路径）
    PathDest = 19,			                       // 路径目的地点（进入全场景后的竞速路径终点）
    GuidePath = 20,		                           // 引导路径点（玩家走动的提示路径）
    GuidePathDest = 21,		                       // 引导路径目的地点（玩家走动的提示路径的终点）
    TeamFlag = 22,                                 // 团队标志点
    Top = 23,
    /// <summary>
    /// Count comes right after Top = 23, so it equals 24 and can size an array indexed by
    /// MapObjType.
    /// </summary>
    Count,
}

public enum MapFollowType
{
    FollowPlayerXZ = 0,                             // 角色的FollowXZ
    FollowPlayerX = 1,                              // FollowX
    FollowPlayerZ = 2,                              // FollowZ
}

public enum MapFlipType
{
    None = 0,
    FlipX = 1,
    FlipY = 2,
    /// <summary>
    /// FlipXY is 3, which is FlipX | FlipY, so the two flips combine as bits.
    /// </summary>
    FlipXY = 3,
}

public enum MapViewType
{
    MiniMap = 0,                                    // 小地图
    BigMap = 1,                                     // 大地图
}

public enum MapLayer
{
    Zone = 0,                                       // 区域层
    State = 1,                                      // 状态层
    Point = 2,                                      // 标示点层
    /// <summary>
    /// Count is 3, one past Point, so it can size an array indexed by MapLayer.
    /// </summary>
    Count,
}

public enum MapFilterMode
{
    /// <summary>
    /// Blacklist is 0, so it is the default filter mode.
    /// </summary>
    Blacklist = 0,
    Whitelist = 1,
}

public enum MiniMapMeshType
{
    /// <summary>
    /// Kinds 1 and 2 belong to the minimap and kinds 3 to 6 to the big map; None is 0.
    /// </summary>
    None = 0,
    MiniMapPicture = 1,
    MiniMapSprite = 2,
    BigMapDecorate = 3,
    BigMapPicture = 4,
    BigMapText = 5,
    BigMapSprite = 6,
}
