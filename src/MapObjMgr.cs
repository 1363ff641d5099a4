using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine;

/// <summary>
/// 地图对象管理器
/// </summary>
[LuaWhiteList]
public class MapObjMgr : MSingleton<MapObjMgr>
{
    /// <summary>
    /// 各种地图对象池
    /// </summary>
    private Dictionary<ulong, MapObjectPool> objectPools = new Dictionary<ulong, MapObjectPool>();

    /// <summary>
    /// 存所有显示的地图视图
    /// </summary>
    private Dictionary<ulong, MapView> mapViews = new Dictionary<ulong, MapView>();

    /// <summary>
    /// 所有地图图标对象类型对应的图标
    /// </summary>
    public static readonly Dictionary<MapObjType, string> Obf_wE = new Dictionary<MapObjType, string>
    {
        {MapObjType.None, "map_img_player_enemy.png"},
        {MapObjType.AOINPC, "map_img_player_enemy.png"},
        {MapObjType.NPC, "map_img_player_team.png"},
        {MapObjType.TrsDoor, "map_icon_mini_transfer_point.png"},
        {MapObjType.AOIMonster, "map_img_player_enemy.png"},
        {MapObjType.Ally, "map_img_player_guild.png"},
        {MapObjType.AOIEnemy, "map_img_player_enemy.png"},
        {MapObjType.Teammate, "map_img_player_team.png"},
        {MapObjType.AOIEliteMonster, "common_icon_monster_elite.png"},
        {MapObjType.AOIMINI, "common_icon_monster_mini.png"},
        {MapObjType.AOIMVP, "common_icon_monster_mvp.png"},
        {MapObjType.Path, "map_img_drop_001.png"},
        {MapObjType.PathDest, "map_img_arr_002.png"},
        {MapObjType.GuidePath, "map_img_drop_001.png"},
        {MapObjType.GuidePathDest, "map_img_arr_002.png"},
        {MapObjType.TeamFlag, "map_img_player_enemy.png"},
        {MapObjType.Top, "map_img_player_enemy.png"},
        {MapObjType.CollectionGrass, "map_img_player_enemy.png"},
        {MapObjType.CollectionMine, "map_img_player_enemy.png"},
        {MapObjType.CollectionWood, "map_img_player_enemy.png"}
    };

    /// <summary>
    /// 地图配置
    /// </summary>
    private MapConfigData mapConfig;

    /// <summary>
    /// 地图原始材质
    /// </summary>
    private Material mapMaterial;

    /// <summary>
    /// 地图原始材质拷贝
    /// </summary>
    private Material borderMaterial;

    public Material Obf_a
    {
        get { return mapMaterial; }
    }

    public Material Obf_A
    {
        get { return borderMaterial; }
    }

    public MapConfigData Obf_b
    {
        get { return mapConfig; }
    }

    /// <summary>
    /// 当指定迷你地图数据到当前，把相关的AOI页面INIT下
    /// </summary>
    public bool IsMapEnabled;

    /// <summary>
    /// 保存地图添加对象角色的父类，主要是为了分层，玩家坐标，玩家移动时自己对应的父类
    /// </summary>
    private Transform objectRoot;

    [LuaExportWhiteList]
    public Transform Obf_B
    {
        get { return objectRoot; }
        set { objectRoot = value; }
    }

    /// <summary>
    /// 设置mapdata
    /// </summary>
    /// <param name="configData"></param>
    /// <param name="initMapMaterial"></param>
    /// <param name="initBorderMaterial"></param>
    public void Obf_Mh(MapConfigData configData, Material initMapMaterial, Material initBorderMaterial)
    {
        mapConfig = configData;
        mapMaterial = initMapMaterial;
        borderMaterial = initBorderMaterial;
        // Marks that map data exists, so a view created after this call is refreshed at once in
        // Obf_ph instead of waiting for the next Obf_Mh.
        IsMapEnabled = true;
        // Every view already open is refreshed with the new settings and materials; views made
        // afterwards rely on the flag above.
        foreach (KeyValuePair<ulong, MapView> pair in mapViews)
        {
            pair.Value.Obf_th();
        }
    }

    /// <summary>
    /// 监听到是否在行动中，更新地图透明度 缩放
    /// </summary>
    /// <param name="value"></param>
    public void Obf_nh(float value)
    {
        // The value passed in is not read; every view refreshes itself the same way whatever value
        // arrives.
        foreach (KeyValuePair<ulong, MapView> pair in mapViews)
        {
            pair.Value.Obf_Th();
        }
    }

    /// <summary>
    /// UI界面上mapview的控制
    /// </summary>
    public void Obf_Nh()
    {
        foreach (KeyValuePair<ulong, MapView> pair in mapViews)
        {
            pair.Value.Obf_uh();
        }
    }

    [LuaExportWhiteList]
    public MapObjectPool Obf_oh(ulong mapId)
    {
        // Creates the pool lazily and calls Init once when it is created, so repeat calls for
        // the same map id return the same pool.
        if (!objectPools.TryGetValue(mapId, out MapObjectPool value))
        {
            value = new MapObjectPool();
            value.Init();
            objectPools.Add(mapId, value);
        }

        return value;
    }

    [LuaExportWhiteList]
    public void Obf_Oh(ulong mapId)
    {
        if (objectPools.TryGetValue(mapId, out MapObjectPool pool))
        {
            // Reset runs before the entry is removed, while the pool can still be reached by its
            // map id; an unknown id does nothing.
            pool.Reset();
            objectPools.Remove(mapId);
        }
    }

    /// <summary>
    /// 预加载地图背景View处理
    /// </summary>
    [LuaExportWhiteList]
    public MapView Obf_ph(ulong mapId)
    {
        if (!mapViews.TryGetValue(mapId, out MapView value))
        {
            // The view is keyed by the map id and also named with it, for example map id 1001
            // gives a view named "1001".
            value = new MapView(mapId.ToString());
            // Views created before any map data is set skip this refresh; they get it later when
            // Obf_Mh loops over every stored view.
            if (IsMapEnabled)
            {
                value.Obf_th();
            }

            mapViews.Add(mapId, value);
        }

        return value;
    }

    /// <summary>
    /// 获取地图
    /// </summary>

    [LuaExportWhiteList]
    public MapView Obf_Ph(ulong mapId)
    {
        // Returns null rather than creating a view, unlike Obf_ph, so callers must check the
        // result.
        if (mapViews.TryGetValue(mapId, out MapView value))
        {
            return value;
        }

        return null;
    }

    /// <summary>
    /// 关闭地图显示
    /// </summary>

    [LuaExportWhiteList]
    public void Obf_qh(ulong mapId)
    {
        if (mapViews.TryGetValue(mapId, out MapView view))
        {
            // Obf_FH is called before the view leaves the dictionary, so later refresh loops never
            // touch a closed view; closing an unknown id does nothing.
            view.Obf_FH();
            mapViews.Remove(mapId);
        }
    }

    [LuaExportWhiteList]
    public void Obf_Qh()
    {
        // Pools stay in the dictionary after Clear runs; only Obf_Oh removes them.
        foreach (KeyValuePair<ulong, MapObjectPool> pair in objectPools)
        {
            pair.Value.Clear();
        }
    }
}
