/*
 * Answers grid-map questions for pathfinding: bounds, walkability, mesh heights, height layers,
 * interpolated ground height and ray checks. The answers come from the scene map (m_kMapInfo with
 * its DynamicMapData) and a separately loaded waypoint map (m_kWayPointMap). A pool of
 * GridReplacer objects overlays per-cell data. Each cell key lists the active replacers covering
 * it, ordered by priority, and the last entry is the one used. A flood fill groups walkable cells
 * into numbered regions so moves between regions can be refused. Snapshots of cells are written
 * into Lua-backed arrays. UninitData releases both maps and must run before another map is loaded;
 * debug helpers draw the grid and the waypoints as scene objects.
 */
using HappyEngine;
using HappyEngine.Base;
using System;
using UnityEngine;
using XLua;
using RoSceneSpace;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using SceneEditor.Scene;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HappyEngine.Runtime.NewRuntimeSystem;

[LuaCallCSharp]
public partial class PF_AStar : SingletonMonoBehaviour<PF_AStar>
{
    /// <summary>
    /// Returned by EnableTestPoint; UninitData sets it back to false.
    /// </summary>
    private bool m_bEnableTestPoint = false;
    private LuaArrAccess m_kReachableAreaArr;
    private LuaArrAccess m_kReplacerGridArr;
    /// <summary>
    /// Lua-side array filled by the Lua-writing SetHeightWaypoints overload; that overload logs an
    /// error and returns false until SetMonsterWayPointsLuaCSharpArr has supplied it.
    /// </summary>
    private LuaArrAccess m_kMonsterWayPointsDataAccess;
    /// <summary>
    /// Countdown in seconds used by UpdateDynamicInfo; a refresh runs when it drops to zero or
    /// below.
    /// </summary>
    private float m_fUpdateDynamicInfoTime;
    /// <summary>
    /// Waypoint map built by TryInitMonsterMap. It is null until a load succeeds and after
    /// UninitData.
    /// </summary>
    private PF_MonsterMapInfo m_kWayPointMap;
    public ReachableArea m_kReachableArea;
    [Header("显示自动战斗可达范围")]
    public bool m_bShowReachableArea;
    /// <summary>
    /// Six values per cell record, matching the stride used in SetMaskForSDKDynamicArr.
    /// </summary>
    private const int c_iGridArrStride = 6;
    /// <summary>
    /// Reset to 0 by UninitData.
    /// </summary>
    private int m_iReachableAreaVer;
    /// <summary>
    /// Bit-per-cell visited set for the flood fill. Cell (x, z) maps to bit x*height+z, most
    /// significant bit first. It is allocated on demand and recycled after each
    /// MarkCantArriveRegion.
    /// </summary>
    private byte[] m_kVisitBitArr;
    private int m_iVisitArrSize;
    /// <summary>
    /// Grid dimensions stored as ushort when the visit array is allocated; larger sizes are logged
    /// and truncated.
    /// </summary>
    private ushort m_iVisitWidth;
    private ushort m_iVisitHeight;
    private GameObject m_kSceneGridGo;
    private GameObject m_kWayPointSpheresGo;

    /// <summary>
    /// Despite the name, runs one timer step of UpdateDynamicInfo with the given frame time on the
    /// singleton.
    /// </summary>
    public static void SetUpdateDynamicInfoFPS(float deltaTime)
    {
        SingletonMonoBehaviour<PF_AStar>.Instance.UpdateDynamicInfo(deltaTime);
    }
    public bool EnableTestPoint()
    {
        return m_bEnableTestPoint;
    }

    /// <summary>
    /// Both teardown paths call UninitData, so a second call finds the file names already null and
    /// skips closing files again.
    /// </summary>
    public override void Uninit()
    {
        base.Uninit();
        UninitData();
    }

    public override void OnDestroy()
    {
        UninitData();
        base.OnDestroy();
    }

    /// <summary>
    /// Returns the scene map name, which is cleared by UninitData.
    /// </summary>
    public string MapName { get { return m_sMapInfoRawName; } }
    [DoNotGen]
    public string MapInfoRawName { get { return m_kWayPointMapName; } }
    [DoNotGen]
    public PF_MonsterMapInfo MapInfo { get { return m_kWayPointMap; } }

    /// <summary>
    /// Tears down every active replacer. Index lists go back to m_kListHelper first, so the later
    /// per-replacer removals find no index entries left to edit. The active dictionary is copied
    /// into m_kGridReplacerList before the loop because DoRemoveGridReplacer removes entries from
    /// it, and removing during enumeration would throw.
    /// </summary>
    public void MarkReplacedGridsUnWalkableToDynamicInfo()
    {
        foreach (var kv in m_kGridReplacerIndexMap)
        {
            kv.Value.Clear();
            m_kListHelper.Add(kv.Value);
        }
        m_kGridReplacerIndexMap.Clear();

        m_kGridReplacerList.Clear();
        foreach (var i in m_kActiveGridReplacerDic)
        {
            m_kGridReplacerList.Add(i.Value);
        }
        foreach (var i in m_kGridReplacerList)
        {
            DoRemoveGridReplacer(i, true);
        }
    }

    /// <summary>
    /// Reuses a pooled replacer when one exists. HashSet order is not defined, so which pooled one
    /// comes back is arbitrary.
    /// </summary>
    public PF_AStar.GridReplacer GetUsableGridReplacer()
    {
        if (m_kUsableGridReplacerList.Count > 0)
        {
            var r = m_kUsableGridReplacerList.First();
            r.m_iPriority = 0;
            m_kUsableGridReplacerList.Remove(r);
            return r;
        }
        else
        {
            // A new replacer is kept in m_kWholeUseGridReplacerList for good. Its id is the list
            // count after the add, so ids run 1, 2, 3... and never repeat while that list grows.
            var r = new PF_AStar.GridReplacer();
            m_kWholeUseGridReplacerList.Add(r);

            r.m_iUsId = (ushort)m_kWholeUseGridReplacerList.Count;
            r.m_iPriority = 0;
            return r;
        }
    }

    public void ShowGridReplacerEffect(PF_AStar.GridReplacer replacer, int skillLevel)
    {
        SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.SetReplacerMatId(replacer, skillLevel);
    }

    /// <summary>
    /// Order matters: the replacer goes into the active dictionary before its cells are indexed,
    /// because FillGridReplacerIndexmap ranks new entries using the active dictionary. Clearing
    /// m_bItemRunning makes FindReplacerGrid report it.
    /// </summary>
    public void AddGridReplacerImp(PF_AStar.GridReplacer replacer, bool playEffect = true)
    {
        if (!m_kActiveGridReplacerDic.ContainsKey(replacer.m_iUsId))
        {
            replacer.m_bItemRunning = false;
            m_kActiveGridReplacerDic.Add(replacer.m_iUsId, replacer);
            FillGridReplacerIndexmap(replacer);
            if (replacer.m_bWalkable && playEffect)
            {
                //播放墙特效
                SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.EnableReplacer(replacer);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("重复添加GridReplacer");
            // On a duplicate add, the Lua stack from the global debug.traceback is logged so the
            // Lua caller can be found. The using declaration disposes the function handle when the
            // method exits.
            using var func = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetGlobalPath<LuaFunction>("debug.traceback");
            var re = func?.Call();
            UnityEngine.Debug.LogError(re?[0] as string);
        }
    }

    /// <summary>
    /// Ids missing from the active dictionary are ignored, so removing twice is harmless. The
    /// effect is disabled before the replacer's data is cleared.
    /// </summary>
    public void DoRemoveGridReplacer(PF_AStar.GridReplacer replacer, bool playEffect = true)
    {
        if (!m_kActiveGridReplacerDic.ContainsKey(replacer.m_iUsId))
        {
            return;
        }
        if (playEffect)
        {
            SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.DisableReplacer(replacer);
        }
        RemoveGridReplacerExceptActiveReplacer(replacer);

        // With playEffect false, the replacer loses its cell indexes and data but stays in the
        // active dictionary, marked running so FindReplacerGrid skips it. It is not returned to
        // the pool.
        if (!playEffect)
        {
            replacer.m_bItemRunning = true;
        }
        else
        {
            //当前活跃的GridReplacer中去掉此替代点
            m_kActiveGridReplacerDic.Remove(replacer.m_iUsId);
            //设置状态
            replacer.m_bItemRunning = true;
            replacer.ForEachReplacerDataClear();
            // The HashSet check keeps a replacer from being pooled twice.
            if (!m_kUsableGridReplacerList.Contains(replacer))
            {
                m_kUsableGridReplacerList.Add(replacer);
            }
        }
    }

    /// <summary>
    /// Only turns off the effect of a replacer whose m_bIsReplaced is set; a null replacer is
    /// ignored.
    /// </summary>
    public void ManualDestoryReplacerEffect(PF_AStar.GridReplacer replacer)
    {
        if (replacer == null)
        {
            return;
        }

        if (replacer.m_bIsReplaced)
        {
            SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.DisableReplacer(replacer);
        }
    }

    /// <summary>
    /// The reverse of ManualDestoryReplacerEffect: it enables the effect only while m_bIsReplaced
    /// is false.
    /// </summary>
    public void ManualCreateReplacerEffect(PF_AStar.GridReplacer replacer)
    {
        if (replacer == null)
        {
            return;
        }

        if (!replacer.m_bIsReplaced)
        {
            SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.EnableReplacer(replacer);
        }
    }

    /// <summary>
    /// Walks the replacer's own cell keys to find the index lists it appears in. That is why its
    /// m_kReplacerDatas must still be filled when this runs; the data is cleared only at the end.
    /// </summary>
    public void RemoveGridReplacerExceptActiveReplacer(PF_AStar.GridReplacer replacer)
    {
        //去掉索引
        foreach (var kv in replacer.m_kReplacerDatas)
        {
            List<ushort> indexList = null;
            if (m_kGridReplacerIndexMap.TryGetValue(kv.Key, out indexList))
            {
                indexList.Remove(replacer.m_iUsId);
                // An emptied list goes back to m_kListHelper and its key is dropped, so a key in
                // the index map always has at least one id.
                if (indexList.Count == 0)
                {
                    indexList.Clear();
                    m_kListHelper.Add(indexList);
                    m_kGridReplacerIndexMap.Remove(kv.Key);
                }
            }
        }
        replacer.ForEachReplacerDataClear();
    }

    /// <summary>
    /// Each cell key maps to replacer ids in ascending priority, and the last id wins. For each
    /// cell the scan runs from the end toward the start and stops at the first active entry with
    /// lower priority; the new id goes right after it. Priorities [1,3] plus a new 2 give [1,2,3].
    /// Adding a second 3 to [1,3] gives [1,new,old], so among equal priorities the earlier replacer
    /// stays on top.
    /// </summary>
    public void FillGridReplacerIndexmap(PF_AStar.GridReplacer replacer)
    {
        foreach (var kv in replacer.m_kReplacerDatas)
        {
            List<ushort> indexList = null;
            if (!m_kGridReplacerIndexMap.TryGetValue(kv.Key, out indexList))
            {
                // Recycles an emptied list from the pool before allocating a new one.
                if(m_kListHelper.Count > 0)
                {
                    indexList = m_kListHelper[m_kListHelper.Count - 1];
                    indexList.Clear();
                    m_kListHelper.RemoveAt(m_kListHelper.Count - 1);
                }
                else
                {
                    indexList = new List<ushort>();
                }

                m_kGridReplacerIndexMap.Add(kv.Key, indexList);
            }
            int i = indexList.Count - 1;
            for (; i >= 0; --i)
            {
                PF_AStar.GridReplacer temp = null;
                // Ids no longer in the active dictionary never stop the scan, so the new id moves
                // below them.
                if (m_kActiveGridReplacerDic.TryGetValue(indexList[i], out temp) && temp.m_iPriority < replacer.m_iPriority)
                {
                    break;
                }
            }
            indexList.Insert(i + 1, replacer.m_iUsId);
        }
    }

    public void Init(string mapname)
    {
        InitSceneMapInfo(mapname, true);
    }

    //缓存的A*地图信息
    public void TryInitMonsterMap(string path)
    {
        // Exceptions from opening or parsing are caught and logged, and m_kWayPointMapName keeps
        // its previous value.
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Normalises the path to the runtime-data file, e.g. "map_waypointmap.bytes" or
            // "mapdata.bytes" become "map_waypointruntimedata.bytes". A path already naming that
            // file is kept as is.
            if(!path.Contains("_waypointruntimedata.bytes"))
            {
                if (path.Contains("_waypointmap"))
                {
                    path = path.Replace("_waypointmap.bytes", "_waypointruntimedata.bytes");
                }
                else if (path.Contains("data.bytes"))
                {
                    path = path.Replace("data.bytes", "_waypointruntimedata.bytes");
                }
            }
            // The same path is loaded only once; UninitData clears the name so the next call
            // reloads.
            if (m_kWayPointMapName == path)
            {
                return;
            }
            FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(path);
            if (filePtrInfo == null)
            {
                UnityEngine.Debug.LogError("TryInitMonsterMap filePtr is null! path:" + path);
                return;
            }
            m_kWayPointMap = new PF_MonsterMapInfo();
            m_kWayPointMap.LoadWayPointMap(filePtrInfo, path);
            
            m_kWayPointMapName = path;
        }
        catch (Exception ex)
        {
            GS_Debug.LogFormat(LogType.Error, false, "刷怪点地图加载失败:" + path + " Error!!!" + ex.ToString());
        }
    }
    public void SetReachablerAreaLuaCSharpArr(LuaArrAccess luaArr)
    {
        m_kReachableAreaArr = luaArr;
    }

    /// <summary>
    /// A step from (lastX, lastZ) to (x, z) passes only if the last cell clears the server
    /// navigation check on searchHeightType and both cells share a region from
    /// MarkCantArriveRegion. The heightType argument is not consulted here.
    /// </summary>
    private bool _CanReachPoints(int x, int z, int lastX, int lastZ, int heightType, int searchHeightType)
    {
        if (!CheckServerNavigateAccessCurrentPoint(lastX, lastZ, searchHeightType, true))
        {
            return false;
        }

        if (!IsCanMoveImp((ushort)x, (ushort)z, (ushort)lastX, (ushort)lastZ))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Logs and does nothing when no scene map is loaded.
    /// </summary>
    public void SetServerNavigateDiagonalCanPass(bool canPass, int layerIndex)
    {
        if (m_kMapInfo == null)
        {
            UnityEngine.Debug.LogError("m_kMapInfo is null");
            return;
        }
        m_kMapInfo.SetServerNavigateDiagonalCanPass(canPass, layerIndex);
    }

    //设置IsShield
    public void SetNavigationBlock(bool isShield, int x ,int y)
    {
        if (m_kMapInfo == null)
        {
            UnityEngine.Debug.LogError("m_kMapInfo is null");
            return;
        }

        m_kMapInfo.SetHasHerdle(isShield,x,y);
    }

    /// <summary>
    /// Reads the waypoint map without a null check, so it must be loaded first.
    /// </summary>
    public int GetMoveCost(int x, int z, int layer)
    {
        return (int)m_kWayPointMap.GetMoveCost(x, z, layer);
    }
    
    /// <summary>
    /// Returns null with a logged error when the scene map or its dynamic data is missing. Unless
    /// m_kManualUpdateDynamicData is set, the block column holding this grid index has its heights
    /// refreshed from the mesh first, so the pointer reflects current data.
    /// </summary>
    public unsafe GridNormalData* GetOrLoadGridData(int x, int y, int heightLayer)
    {
        if (m_kMapInfo == null)
        {
            UnityEngine.Debug.LogError(string.Format("GetOrLoadGridData m_kMapInfo is null! x:{0}, z:{1}", x, y));

            return null;
        }

        DynamicMapData dynamicMapData = m_kMapInfo.DynamicMapData;
        if (dynamicMapData == null)
        {
            UnityEngine.Debug.LogError(string.Format("GetOrLoadGridData dynamicMapData is null! x:{0}, z:{1}", x, y));
            return null;
        }
        if(!m_kManualUpdateDynamicData)
        {
            int x2;
            int z2;
            dynamicMapData.GetXzByGridIndex(x, y, out x2, out z2);
            dynamicMapData.UpdateGridHeightDataByMeshY(x2);
        }

        return m_kMapInfo.DynamicMapData.GetOrLoadGridNormalDataByGridIndex(x, y, 0);
    }
    /// <summary>
    /// Returns 0 when no grid data exists, which can't be told apart from a real height of 0.
    /// </summary>
    public unsafe int GetHighestHeight(int x, int z)
    {
        var ptr = GetOrLoadGridData(x, z, 0);
        if (ptr == null)
        {
            GS_Debug.LogError("gridNormalData is null!");
            return 0;
        }
        return ptr->m_sHighestMeshY;
    }

    public bool IsCanMove(float x, float y, int layer, float lastX, float lastY, int heightType, int skillLevel)
    {
        if (m_kMapInfo == null)
        {
            return false;
        }
        return m_kMapInfo.IsCanMoveMultipleLayers(x, y, layer, ref lastX, ref lastY, ref heightType, skillLevel);
    }
    public bool TryGetRayHeight(float x, float y, int heightLayer, float targetX, float targetY, int skillLevel)
    {
        if (m_kMapInfo == null)
        {
            return false;
        }
        return m_kMapInfo.TryGetRayHeight(x, y, heightLayer, ref targetX, ref targetY, skillLevel);
    }

    /// <summary>
    /// Picks the layer record nearest the given height. A single-layer cell, or a layer-0 mesh Y
    /// equal to the converted pos.y, returns layer 0 directly; otherwise the dynamic data searches
    /// for the nearest mesh Y. Null means no data was found.
    /// </summary>
    private unsafe GridNormalData* GetGridNormalData(Vector3 pos)
    {
        int x = GetXByPosition(pos.x);
        int y = GetXByPosition(pos.z);
        short meshY = Util.TransformMeshHeight(pos.y);
        GridNormalData* normalDataPtr = m_kMapInfo.GetOrLoadGridDataPtr(x, y, 0);
        if (normalDataPtr == null)
        {
            GS_Debug.LogError(string.Format("GetGridNormalData normalDataPtr is null! pos:{0}", pos));
            return null;
        }
        if (normalDataPtr->m_cLayerCount == 1 || normalDataPtr->m_sMeshY == meshY)
        {
            return normalDataPtr;
        }
        GridNormalData* findNormalDataPtr = m_kMapInfo.DynamicMapData.TryFindNearestMeshYData(x, y, meshY);
        if (findNormalDataPtr == null)
        {
            GS_Debug.LogError(string.Format("GetGridNormalData FindGridHeightDataNearestMeshY data is null! pos:{0}", pos));
            return null;
        }
        return findNormalDataPtr;
    }

    /// <summary>
    /// Returns -1 on failure, 0 for single-layer cells, and otherwise the layer whose mesh Y is
    /// nearest the input. A nearest layer that can't be stepped onto from the input height counts
    /// as failure.
    /// </summary>
    public unsafe int GetHeightLayer(float x, float meshY, float y)
    {
        int x1 = GetXByPosition(x);
        int y1 = GetXByPosition(y);
        short inputMeshY = Util.TransformMeshHeight(meshY);
        short curMeshY = inputMeshY;
        GridNormalData* normalDataPtr = m_kMapInfo.GetOrLoadGridDataPtr(x1, y1, 0);
        if(normalDataPtr == null)
        {
            UnityEngine.Debug.LogError(string.Format("GetHeightLayer normalDataPtr is null! sceneName:{0}, pos:({1}, {2}, {3}), heightLayer:0", m_kMapInfo.MapInfoRawName, x, meshY, y));
            return -1;
        }
        if(normalDataPtr->m_cLayerCount == 1)
        {
            return 0;
        }
        normalDataPtr = m_kMapInfo.DynamicMapData.TryFindNearestMeshYData(x1, y1, inputMeshY);
        if (normalDataPtr == null)
        {
            UnityEngine.Debug.LogError(string.Format("GetHeightLayer can't FindNearestMeshYData! sceneName:{0}, pos:({1}, {2}, {3}), curMeshY:{4}", m_kMapInfo.MapInfoRawName, x, meshY, y, inputMeshY));
            return -1;
        }
        if(!Util.CanMoveBetweenHeights(inputMeshY, normalDataPtr->m_sMeshY))
        {
            UnityEngine.Debug.LogError(string.Format("GetHeightLayer meshY cant move! sceneName:{0}, pos:({1}, {2}, {3}), meshY:{4}, findMeshY:{5}", m_kMapInfo.MapInfoRawName, x, meshY, y, inputMeshY, curMeshY));
            return -1;
        }
        return normalDataPtr->m_cHeightLayer;
    }
    /// <summary>
    /// IsValidPos returns true for out-of-range positions, so such positions are refused before the
    /// cell test.
    /// </summary>
    public bool IsCanMove(float moveXf, float moveHeight, float moveYf)
    {
        if (IsValidPos(moveXf, moveYf))
        {
            return false;
        }

        var moveInputPos = new Vector3(moveXf, moveHeight, moveYf);
        return CanMoveInCell(moveInputPos);
    }

    /// <summary>
    /// Stores the offsets on the dynamic map data, which applies them to grid index conversion.
    /// </summary>
    public void ReSetGridIndexMoveDiff(int x,int z)
    {
        if (m_kMapInfo == null || m_kMapInfo.DynamicMapData == null)
        {
            return;
        }
        m_kMapInfo.DynamicMapData.m_iGridIndexOffsetX = x;
        m_kMapInfo.DynamicMapData.m_iGridIndexOffsetZ = z;
    }

    /// <summary>
    /// Works from the layer nearest y at cell (x, z); returns 0 when no data is found.
    /// </summary>
    public unsafe int GetCornerType(float x, float y, float z)
    {
        GridNormalData* gridDataPtr = GetGridNormalData(new Vector3(x, y, z));
        if (gridDataPtr == null)
        {
            GS_Debug.LogError(string.Format("GetCornerType gridDataPtr is null! sceneName:{0}, x:{1}, y:{2}, z:{3}", m_kMapInfo.MapInfoRawName, x, y, z));
            return 0;
        }
        return gridDataPtr->m_cCornerType;
    }
    //返回1：岔路口左上，2左下，3右下，4右上

    public int GetCornerType(int x, int y, int heightLayer)
    {
        if (!CheckServerNavigateAccessCurrentPoint(x, y, heightLayer, true))
        {
            return 0;
        }
        bool left = CheckServerNavigateAccessCurrentPoint(x - 1, y, heightLayer, true);
        bool right = CheckServerNavigateAccessCurrentPoint(x + 1, y, heightLayer, true);
        bool up = CheckServerNavigateAccessCurrentPoint(x, y + 1, heightLayer, true);
        bool down = CheckServerNavigateAccessCurrentPoint(x, y - 1, heightLayer, true);
        if(!left && !up && right && down)
        {
            return 1;
        }
        if(!right && !up && left && down)
        {
            return 2;
        }
        if(!right && !down && left && up)
        {
            return 3;
        }
        if(!left && !down && right && up)
        {
            return 4;
        }
        return 0;
    }

    /// <summary>
    /// Two zero refs count as neighbours. Each waypoint's source cell is converted to block
    /// coordinates, and IsNeighborGridBlock is called with the two block X values. An unknown ref
    /// logs and returns false.
    /// </summary>
    public bool IsNeighborMapBlock(uint wayPointRefA, uint wayPointRefB)
    {
        if(wayPointRefA == 0 && wayPointRefB == 0)
        {
            return true;
        }
        if(m_kWayPointMap == null)
        {
            UnityEngine.Debug.LogError($"IsNeighborMapBlock m_kWayPointMap is null!");
            return false;
        }
        WayPointReference refA;
        if (!m_kWayPointMap.m_kWayPointDic.TryGetValue(wayPointRefA, out refA))
        {
            UnityEngine.Debug.LogError($"IsNeighborMapBlock cant find node wayPointRefA:{wayPointRefA}");
            return false;
        }
        WayPointReference refB;
        if (!m_kWayPointMap.m_kWayPointDic.TryGetValue(wayPointRefB, out refB))
        {
            UnityEngine.Debug.LogError($"IsNeighborMapBlock cant find node wayPointRefB:{wayPointRefB}");
            return false;
        }
        int blockX1,blockZ1;
        m_kMapInfo.DynamicMapData.GetXzByGridIndex(refA.m_iSourceX, refA.m_iSourceZ, out blockX1, out blockZ1);
        int blockX2,blockZ2;
        m_kMapInfo.DynamicMapData.GetXzByGridIndex(refB.m_iSourceX, refB.m_iSourceZ, out blockX2, out blockZ2);
        return m_kMapInfo.DynamicMapData.IsNeighborGridBlock(blockX1, blockX2);
    }

    /// <summary>
    /// Casts both coordinates toward zero before converting; returns -1 when no map data exists.
    /// </summary>
    public int GetBlockX(float x, float z)
    {
        if (m_kMapInfo == null)
        {
            UnityEngine.Debug.LogError(string.Format("m_kMapInfo is null! x:{0}, z:{1}", x, z));
            return -1;
        }
        if (m_kMapInfo.DynamicMapData == null)
        {
            UnityEngine.Debug.LogError(string.Format("m_kMapInfo.DynamicMapData is null! x:{0}, z:{1}", x, z));

            return -1;
        }
        int blockX;
        int blockZ;
        m_kMapInfo.DynamicMapData.GetXzByGridIndex((int)x, (int)z, out blockX, out blockZ);
        return blockX;
    }

    /// <summary>
    /// Returns the top-priority replacer covering the cell: the last id of its index list. It
    /// returns null when the cell is out of range, no replacer covers it, or the top one is marked
    /// running.
    /// </summary>
    public PF_AStar.GridReplacer FindReplacerGrid(int x, int z)
    {
        if (IsValidPos(x, z))
        {
            return null;
        }

        int posKey = Coord2Index(x, z);

        List<ushort> replacerIndexList;
        PF_AStar.GridReplacer gridReplacer;
        if (m_kGridReplacerIndexMap.TryGetValue(posKey, out replacerIndexList)
            && m_kActiveGridReplacerDic.TryGetValue(replacerIndexList[replacerIndexList.Count - 1], out gridReplacer))
        {
            if (gridReplacer.m_bItemRunning)
            {
                return null;
            }
            return gridReplacer;
        }

        return null;
    }

    /// <summary>
    /// Height type is the replacer's base height plus its per-cell height, each cut to int, then
    /// divided by 10. Base 25.7 and height 14.9 give (25 + 14) / 10 = 3. Without a replacer for the
    /// cell, the invalid type is returned.
    /// </summary>
    public int GetHeightTypeAt(int x, int z, int currentType)
    {
        if (IsValidPos(x, z))
        {
            return BlackPointUtil.InvalidHeightType;
        }

        PF_AStar.GridReplacer replacer = FindReplacerGrid(x, z);
        if (replacer != null)
        {
            PF_AStar.GridReplacer.ReplacerData replacerData;

            if (replacer.TryGetReplacerData(x, z, out replacerData))
            {
                return ((int)replacer.m_fBaseHeight + (int)replacerData.m_fHeight) / 10;
            }
            else
            {
                UnityEngine.Debug.LogError($"sceneName:{MapName}, can't find replacerData repUsId:{replacer.m_iUsId}, x:{x}, z:{z}, heightLayer:{currentType}");
            }
        }

        return BlackPointUtil.InvalidHeightType;
    }
    
    public bool IsValidPos(float x, float z)
    {
        return IsValidPos((int)x, (int)z);
    }

    /// <summary>
    /// Despite the name, true means the position is unusable: no map, or outside the open range
    /// 1..width-1 by 1..height-1. With width 100, x = 0 and x = 100 give true and x = 99 gives
    /// false. The float overload truncates toward zero, so -0.5 is treated as column 0.
    /// </summary>
    public bool IsValidPos(int x, int z)
    {
        if (m_kMapInfo == null)
        {
            return true;
        }
        if (m_kMapInfo.DynamicMapData == null)
        {
            return true;
        }
        DynamicMapData dynamicMapData = m_kMapInfo.DynamicMapData;
        int gridWidth = dynamicMapData.GridMapWidthData.m_iGridMapWidth;
        int gridHeight = dynamicMapData.GridMapWidthData.m_iGridMapHeight;
        if (x <= 0 || x >= gridWidth)
        {
            return true;
        }
        if (z <= 0 || z >= gridHeight)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Out-of-range positions are refused first; the coordinates are then truncated to a grid cell
    /// and checked on the given height layer.
    /// </summary>
    public bool IsCanMoveHerdleCalMeshHeight(float x, float y, int heightType)
    {
        if (IsValidPos(x, y))
        {
            return false;
        }
        int gridX = GetXByPosition(x);
        int gridY = GetXByPosition(y);
        
        return CheckServerNavigateAccessCurrentPoint(gridX, gridY, heightType, true);
    }
    
    /// <summary>
    /// Returns -1 when there is no instance or no data; otherwise the nearest layer's mesh Y
    /// divided by UnitConvert.
    /// </summary>
    public static unsafe float GetLocationMeshHeight(float x, float meshY, float z)
    {
        if (Instance == null)
        {
            return -1f;
        }
        GridNormalData* gridDataPtr = Instance.GetGridNormalData(new Vector3(x, meshY, z));
        if (gridDataPtr == null)
        {
            return -1;
        }
        return gridDataPtr->m_sMeshY * 1.0f / BlackPointUtil.UnitConvert;
    }
    
    /// <summary>
    /// Same lookup as GetLocationMeshHeight, but it reports failure through the return value, with
    /// 0 in outMeshY.
    /// </summary>
    public static unsafe bool GetLocationMeshHeightWithOutSDKConvert(float x, float meshY, float z, out float outMeshY)
    {
        outMeshY = 0f;
        if (Instance == null)
        {
            return false;
        }
        GridNormalData* gridDataPtr = Instance.GetGridNormalData(new Vector3(x, meshY, z));
        if (gridDataPtr == null)
        {
            return false;
        }
        outMeshY = gridDataPtr->m_sMeshY * 1.0f / BlackPointUtil.UnitConvert;
        return true;
    }
    /// <summary>
    /// Cells whose ceiling and floor mesh Y are both 0 count as having no data and return false
    /// with 0. Otherwise the base mesh height is divided by UnitConvert.
    /// </summary>
    public bool GetLocationMeshHeightWithOutSDKConvert(float x, float z, int heightLayer, out float outMeshY)
    {
        int gridX = GetXByPosition(x);
        int gridZ = GetXByPosition(z);
        var replacerData = GetDynamicGridInfo(gridX, gridZ, heightLayer);
        if (replacerData.m_sCeilMeshY == 0 && replacerData.m_sFloorMeshY == 0)
        {
            outMeshY = 0;
            return false;
        }
        outMeshY = replacerData.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
        return true;
    }

    /// <summary>
    /// An all-zero input returns 0 at once; with no instance the -1000 failure value comes back.
    /// </summary>
    public static float CheckRayLine(float x, float meshY, float z, bool isDynamic = false)
    {
        if (x == 0 && z == 0 && meshY == 0)
        {
            return 0;
        }
        if (Instance != null)
        {
            return Instance.CheckRayLineInner(x, meshY, z, isDynamic);
        }
        return -1000f;
    }
    /// <summary>
    /// Refuses out-of-range ends and a negative starting height before the single-layer ray test.
    /// </summary>
    public static bool CheckRayLine(float beginX, float beginY, int beginHeight, float endX, float endY, int skillLevel)
    {
        if (Instance != null)
        {
            if (Instance.IsValidPos(beginX, beginY) || Instance.IsValidPos(endX, endY))
            {
                return false;
            }
            if(beginHeight < 0)
            {
                UnityEngine.Debug.LogError(string.Format("CheckRayLine error! height < 0! sceneName:{0}, beginX:{1}, beginY:{2}, height:{3}, endX:{4}, endY:{5}, skillLevel:{6}",
                    Instance.m_kMapInfo.MapInfoRawName, beginX, beginY, beginHeight, endX, endY, skillLevel));
                return false;
            }
            return Instance.TryGetRayHeight(beginX, beginY, beginHeight, endX, endY, skillLevel);
        }
        return false;
    }
    /// <summary>
    /// Same checks as the six-argument overload, then the multi-layer move test, with endHeight
    /// passed as the height type.
    /// </summary>
    public static bool CheckRayLine(float beginX, float beginY, int beginHeight, float endX, float endY, int endHeight, int skillLevel)
    {
        if (Instance != null)
        {
            if (Instance.IsValidPos(beginX, beginY) || Instance.IsValidPos(endX, endY))
            {
                return false;
            }
            if(beginHeight < 0)
            {
                UnityEngine.Debug.LogError(string.Format("CheckRayLine error! height < 0! sceneName:{0}, beginX:{1}, beginY:{2}, height:{3}, endX:{4}, endY:{5}, skillLevel:{6}",
                    Instance.m_kMapInfo.MapInfoRawName, beginX, beginY, beginHeight, endX, endY, skillLevel));
                return false;
            }
            return Instance.IsCanMove(beginX, beginY, beginHeight, endX, endY, endHeight, skillLevel);
        }
        return false;
    }
    /// <summary>
    /// 多层射线检测,只能返回true和false。
    /// </summary>
    public static bool CheckRayLineMultilayer(float beginX, float beginY, int beginLayer, float endX, float endY, int endLayer, int skillLevel, bool ignoreMoveBlock = true)
    {
        // Both ends must be in range and both layers non-negative; the log text says "large than
        // 0", but 0 is accepted.
        if (Instance == null) { return false; }
        if (Instance.IsValidPos(beginX, beginY) || Instance.IsValidPos(endX, endY)) { return false; }
        if (beginLayer < 0 || endLayer < 0) {
            UnityEngine.Debug.LogError(string.Format("CheckRayLineMultilayer Invalid params! beginLayer:{0}, endLayer:{1}, layer must large than 0", beginLayer, endLayer));
            return false;
        }
        if (Instance.m_kMapInfo == null) {
            UnityEngine.Debug.LogError(string.Concat("CheckRayLineMultilayer Instance.m_kMapInfo is null! sceneName:", Instance.MapName));
            return false;
        }
        return Instance.m_kMapInfo.TryGetRayHeightMultilayer(beginX, beginY, beginLayer, endX, endY, endLayer, skillLevel, ignoreMoveBlock);
    }
    /// <summary>
    /// Fills tempInfo for the cell at pos. It returns true at once in dynamic mode. Otherwise the
    /// cell must be flagged, walkable and reachable from pos.y. A height it can't reach has its
    /// m_bHasHerdle cleared, so callers reading only tempInfo treat the cell as absent. An
    /// out-of-range position yields a default record and false.
    /// </summary>
    private bool CalcMeshHeightToHeightType(Vector3 pos, out PF_AStar.GridDynamicData tempInfo, bool isDynamic = false)
    {
        if (IsValidPos(pos.x, pos.z))
        {
            tempInfo = new PF_AStar.GridDynamicData();
            return false;
        }
        GetGridInfoWithOutConvert(pos, out tempInfo);

        if (isDynamic)
        {
            return true;
        }

        if (!tempInfo.m_bHasHerdle)
        {
            return false;
        }

        if (!tempInfo.m_bWalkable)
        {
            return false;
        }

        if(!Util.CanMoveBetweenHeights(Util.TransformMeshHeight(pos.y), (int)tempInfo.m_fGridBaseMeshHeight))
        {
            tempInfo.m_bHasHerdle = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Estimates ground height under a point by bilinear blending of its cell with the three cells
    /// nearest the point's quadrant. It returns -1000 on failure. The point's height is replaced by
    /// the cell's base height, so neighbour lookups are judged from the cell surface, not the input
    /// height.
    /// </summary>
    public float CheckRayLineInner(float x, float meshY, float z, bool isDynamic = false)
    {
        if (m_kMapInfo == null)
        {
            return -1000f;
        }
        int x1 = GetXByPosition(x);
        int z1 = GetXByPosition(z);
        if (IsValidPos(x1, z1))
        {
            return -1000f;
        }
        float localX = x - x1;
        float localZ = z - z1;
        PF_AStar.GridDynamicData tempInfo;

        if(!CalcMeshHeightToHeightType(new Vector3(x, meshY, z),out tempInfo, isDynamic))
        {
            return -1000f;
        }
        meshY = tempInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;

        // A point exactly at the cell centre returns the cell height with no blending, or
        // -UnitConvert when the cell has no flag.
        if (Mathf.Abs(localX - 0.5f) < 1e-6 && Mathf.Abs(localZ - 0.5f) < 1e-6)
        {
            return tempInfo.m_bHasHerdle ? (tempInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert) : -BlackPointUtil.UnitConvert;
        }
        
        // Quadrant choice: a local offset below 0.5 picks the lower neighbour, otherwise the upper
        // one, e.g. x 12.3 uses column 11.
        int addCornerX = localX < 0.5f? x1 - 1  :x1 + 1;
        int addCornerZ = localZ < 0.5f? z1 - 1  :z1 + 1;
        
        // A flagged but unwalkable cell takes the height of the first flagged, walkable neighbour,
        // scanning columns x-1..x+1 and rows z-1..z+1 in order.
        if (tempInfo.m_bHasHerdle && !tempInfo.m_bWalkable)
        {
            for (int i = x1-1; i <= x1+1; i++)
            {
                for (int j = z1 - 1; j <= z1+1; j++)
                {
                    if (i != x1 || j != z1)
                    {
                        PF_AStar.GridDynamicData temptempInfo;
                        CalcMeshHeightToHeightType(new Vector3(i, meshY, j),out temptempInfo, isDynamic);
                        if (temptempInfo.m_bHasHerdle && temptempInfo.m_bWalkable)
                        {
                            return temptempInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
                        }
                    }
                }
            }
        }

        PF_AStar.GridDynamicData next, next2, next3;
        CalcMeshHeightToHeightType(new Vector3(addCornerX, meshY, z1), out next, isDynamic);
        CalcMeshHeightToHeightType(new Vector3(x1, meshY, addCornerZ), out next2, isDynamic);
        CalcMeshHeightToHeightType(new Vector3(addCornerX, meshY, addCornerZ), out next3, isDynamic);
        
        // If any of the four cells lacks the flag (including neighbours cleared for unreachable
        // height), the blend is skipped for the per-cell lookup in CheckHeightType.
        if (!tempInfo.m_bHasHerdle || !next.m_bHasHerdle || !next2.m_bHasHerdle || !next3.m_bHasHerdle)
        {
            return CheckHeightType(x, meshY, z, isDynamic);
        }
        // Weight of the point's own cell along each axis runs from 0.5 at the cell edge to 1 at
        // its centre. Local x 0.2 gives 0.7 and local x 0.8 gives 0.7.
        var weightX = (localX < 0.5f ? localX + 0.5f : 1.5f - localX);
        var weightZ = (localZ < 0.5f ? localZ + 0.5f : 1.5f - localZ);

        var curHeight = tempInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
        var nextHeight = next.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
        var nextHeight2 = next2.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
        var nextHeight3 = next3.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;

        int curIntHeight = (int)tempInfo.m_fGridBaseMeshHeight;
        bool bCheckNext = next.m_bWalkable && Util.CanMoveBetweenHeights(curIntHeight, (int)next.m_fGridBaseMeshHeight);
        bool bCheckNext2 = next2.m_bWalkable && Util.CanMoveBetweenHeights(curIntHeight, (int)next2.m_fGridBaseMeshHeight);
        bool bCheckNext3 = next3.m_bWalkable && Util.CanMoveBetweenHeights(curIntHeight, (int)next3.m_fGridBaseMeshHeight);
        // Neighbours must be walkable and reachable from this cell's height to join the blend;
        // with both edge neighbours out, the cell's own height is returned flat.
        if (!bCheckNext && !bCheckNext2)
        {
            //不是跳点和岔路口
            return curHeight;
        }

        // An excluded neighbour is replaced by copies so the blend falls back to one axis. With
        // the x-side neighbour out, it becomes the current height and the diagonal copies the
        // z-side one. A missing diagonal alone becomes the mean of the two edge heights.
        if (!bCheckNext)
        {
            nextHeight = curHeight;
            nextHeight3 = nextHeight2;
        }
        else if (!bCheckNext2)
        {
            nextHeight2 = curHeight;
            nextHeight3 = nextHeight;
        }
        else if (!bCheckNext3)
        {
            nextHeight3 = (nextHeight + nextHeight2) / 2;
        }

        //拐角
        var res = (1 - weightX) * (1 - weightZ) * nextHeight3 + weightX * (1 - weightZ) * nextHeight2 + (1 - weightX) * weightZ * nextHeight + weightX * weightZ * curHeight;
        
        return res;
    }
    
    /// <summary>
    /// Per-cell height without blending, returning -1000 when no record is found. Dynamic mode
    /// returns the base height or -UnitConvert for an unflagged cell. Otherwise an unwalkable cell
    /// borrows the first flagged, walkable neighbour on the same height layer, scanning columns
    /// x-1..x+1 outer and rows inner.
    /// </summary>
    public float CheckHeightType(float x, float meshY, float z, bool isDynamic = false)
    {
        int gridX = GetXByPosition(x);
        int gridZ = GetXByPosition(z);

        PF_AStar.GridDynamicData fullGridInfo;
        if(!GetGridInfoWithOutConvert(new Vector3(x, meshY, z), out fullGridInfo))
        {
            return -1000f;
        }
        
        if (isDynamic)
        {
            if (fullGridInfo.m_bHasHerdle == false)
            {
                return -BlackPointUtil.UnitConvert;    
            }

            return fullGridInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;    
        }
        
        if (fullGridInfo.m_bHasHerdle && fullGridInfo.m_bWalkable)
        {
            return fullGridInfo.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;    
        }
        
        for (int i = gridX-1;i<=gridX+1;i++)
        {
            for (int j = gridZ-1; j <= gridZ+1; j++)
            {
                if (i != gridX || j != gridZ)
                {
                    PF_AStar.GridDynamicData replacerData = GetDynamicGridInfo(i, j, fullGridInfo.m_sHeightLayer);
                    if (replacerData.m_bHasHerdle && replacerData.m_bWalkable)
                    {
                        return replacerData.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
                    }
                }
            }
        }
        return -1000f;
        
    }

    /// <summary>
    /// Despite the name, goes through the blended CheckRayLineInner, not the per-cell overload
    /// above.
    /// </summary>
    public float CheckHeightType(Vector3 pos, bool isDynamic = false)
    {
        return CheckRayLineInner(pos.x, pos.y, pos.z, isDynamic);
    }

    //组合两个int成一个key
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Coord2Index(int x, int z)
    {
        // Packs x into the low 16 bits and z above them, e.g. (3, 2) gives 131075. x must stay
        // below 65536 or it spills into z.
        return x | (z << 16);
    }
    //分离一个int的x和z
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (int, int) Index2Coord(int pos)
    {
        // The arithmetic shift round-trips z only up to 32767; larger z comes back negative.
        return (pos  & 0xFFFF, pos >> 16);
    }

    /// <summary>
    /// Row-major index z*width + x, a different scheme from Coord2Index and ToRegionKey; the keys
    /// are not interchangeable.
    /// </summary>
    public int GetGridIndex(Vector3 point)
    {
        int x = GetXByPosition(point.x);
        int z = GetXByPosition(point.z);
        return z * m_kMapInfo.MapInfoWidth + x;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetXByPosition(float posX)
    {
        // Truncates toward zero, so -0.5 maps to cell 0, not -1.
        return (int)posX;
    }

    #region 寻路与需要重载实现接口

    /// <summary>
    /// Releases everything tied to the loaded maps: closes both files by name, clears the dynamic
    /// data and waypoint map, recycles the visit buffer and forgets all regions. Grid replacers are
    /// left as they are.
    /// </summary>
    public void UninitData()
    {
        m_kMapMapBlocks.Clear();
        m_bEnableTestPoint = false;
        if(!string.IsNullOrEmpty(m_sMapInfoRawName))
        {
            UT_ResourceLoadManager.Instance.CloseFile(m_sMapInfoRawName);
        }
        m_sMapInfoRawName = null;
        
        if (m_kMapInfo != null)
        {
            m_kMapInfo.DynamicMapData?.Clear();
            m_kMapInfo = null;
        }
        if(!string.IsNullOrEmpty(m_kWayPointMapName))
        {
            UT_ResourceLoadManager.Instance.CloseFile(m_kWayPointMapName);
        }
        m_kWayPointMapName = null;
        m_kWayPointMap?.Clear();
        m_kWayPointMap = null;
        FreeVisitArr();
        ClearCanNotArriveMap();
        m_iReachableAreaVer = 0;
    }

    public void UpdateDynamicData()
    {
        // Delegates to PF_SDKMap, which refreshes the dynamic data of all layers.
        HappyEngine.Base.Singleton<PF_SDKMap>.Instance.UpdateAllLayerDynamicData();
    }
    
    public Vector2 GetMapSizeData()
    {
        if (m_kMapInfo == null)
        {
            GS_Debug.LogError("m_kMapInfo is null");
            return Vector2.zero;
        }

        return new Vector2(m_kMapInfo.MapInfoWidth, m_kMapInfo.MapInfoHeight);
    }

    /// <summary>
    /// Reports only whether any waypoint lies in the circle; the height type and count come back
    /// through the out parameters. A missing waypoint map gives false with zeros.
    /// </summary>
    public bool SetHeightWaypoints(float x, float y, int limit, out int heightType, out int outCount)
    {
        if (m_kWayPointMap == null)
        {
            heightType = 0;
            outCount = 0;
            return false;
        }
        var wayList = m_kWayPointMap.GetWayPointInCircleRange(x, y, limit, out heightType, out outCount, false);
        
        return wayList.Count > 0;
    }
    
    /// <summary>
    /// Index 1 of the Lua array receives the waypoint count and indices 2 onward the ids in list
    /// order. Three waypoints use indices 1 to 4.
    /// </summary>
    public bool SetHeightWaypoints(float x, float y, int limit)
    {
        if (m_kMonsterWayPointsDataAccess == null)
        {
            UnityEngine.Debug.LogError("PF_AStar: m_kMonsterWayPointsDataAccess is not initialized. Call SetMonsterWayPointsLuaCSharpArr from Lua first.");
            return false;
        }
        
        if (m_kWayPointMap == null)
        {
            return false;
        }
        int heightType;
        int outCount;
        var wayList = m_kWayPointMap.GetWayPointInCircleRange(x, y, limit, out heightType, out outCount, true);
        int size = wayList.Count;
        m_kMonsterWayPointsDataAccess.Obf_OAD(1, size);
        for (int i = 0; i < size; i++)
        {
            m_kMonsterWayPointsDataAccess.Obf_OAD(i + 2, (int)wayList[i]);
        }
        return wayList.Count > 0;
    }

    /// <summary>
    /// Reads the waypoint map with no null check, so it must be loaded.
    /// </summary>
    public void GetBlockXZ(int blockIndex, out int blockX, out int blockZ)
    {
        m_kWayPointMap.GetXZ(blockIndex, out blockX, out blockZ);
    }
    #endregion
    /// <summary>
    /// Target array for the cell snapshots written by SetGridRangeArr and SetGridFanArr.
    /// </summary>
    public void SetGridMapArr(LuaArrAccess arr)
    {
        m_kReplacerGridArr = arr;
    }

    public void SetMonsterWayPointsLuaCSharpArr(LuaArrAccess luaArr)
    {
        m_kMonsterWayPointsDataAccess = luaArr;
    }
    
    /// <summary>
    /// 为SDKDynamicArr设置遮罩
    /// </summary>
    /// <param name="gridIndex"></param>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <param name="layer"></param>
    /// <param name="normalDataPtr"></param>
    private unsafe void SetMaskForSDKDynamicArr(int gridIndex, int x, int z, int layer, GridNormalData* normalDataPtr)
    {
        // Record n occupies indices 6n+2 to 6n+7: x, z, mesh Y times 10, layer, empty flag and
        // obstacle type. Index 1 is left for the count written by the callers.
        if (normalDataPtr == null)
        {
            UnityEngine.Debug.LogError($"normalDataPtr is nil! gridIndex:{gridIndex}, x:{x}, z:{z}, layer:{layer}");
            return;
        }
        int isEmpty = normalDataPtr->m_bIsEmpty ? 1 : 0;
        int stride = 6;
        int baseIndex = gridIndex * stride;
        m_kReplacerGridArr.Obf_OAD(baseIndex + 2, x);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 3, z);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 4, normalDataPtr->m_sMeshY * 10);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 5, layer);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 6, isEmpty);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 7, normalDataPtr->m_cObstacleType);
    }

    /// <summary>
    /// Same record layout, built from a dynamic-data copy. The fifth value is 1 when the cell is
    /// walkable. Height is cut to int before the times-10 scaling, so 12.7 is stored as 120.
    /// </summary>
    private void SetMaskForSDKDynamicArr(int gridIndex, int x, int z, int layer, in GridDynamicData data)
    {
        int isEmpty = data.m_bWalkable ? 1 : 0;
        int stride = 6;
        int baseIndex = gridIndex * stride;
        m_kReplacerGridArr.Obf_OAD(baseIndex + 2, x);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 3, z);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 4, (int)data.m_fGridBaseMeshHeight * 10);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 5, layer);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 6, isEmpty);
        m_kReplacerGridArr.Obf_OAD(baseIndex + 7, (int)data.m_iObstacleType);
    }

    /// <summary>
    /// Both ranges are inclusive. Cells out of range or without data are skipped, and each kept
    /// cell writes layer 0 and then layers 1 to its layer count minus 1 in consecutive records. The
    /// record count goes to index 1 at the end.
    /// </summary>
    public unsafe void SetGridRangeArr(int startx, int startz, int endx, int endz)
    {
        int gridIndex = 0;
        for (int x = startx; x <= endx; x++)
        {
            for (int z = startz; z <= endz; z++)
            {
                if (!IsValidPos(x, z))
                {
                    GridNormalData* normalDataPtr = m_kMapInfo.GetOrLoadGridDataPtr(x, z, 0);
                    if (normalDataPtr == null)
                    {
                        continue;
                    }

                    var replacerData = GetDynamicGridInfo(x, z, 0);
                    SetMaskForSDKDynamicArr(gridIndex, x, z, 0, in replacerData);
                    gridIndex++;

                    int maxlayer = normalDataPtr->m_cLayerCount;
                    
                    for (int layer = 1; layer < maxlayer; layer++)
                    {
                        replacerData = GetDynamicGridInfo(x, z, layer);
                        SetMaskForSDKDynamicArr(gridIndex, x, z, layer, in replacerData);
                        gridIndex++;
                    }
                }
            }
        }
        m_kReplacerGridArr.Obf_OAD(1, gridIndex);
    }
    
    /// <summary>
    /// Samples a fan of rays from (x, z). Ray 0 follows forward, then rays alternate -angle,
    /// +angle, -2·angle, +2·angle, and so on. Each ray is sampled far to near at range·j/iter for j
    /// = iter down to 1. Every distinct cell is written once across all rays, each of its layers in
    /// its own record, and the record count goes to index 1.
    /// </summary>
    public unsafe void SetGridFanArr(int x, int z, float range, Vector3 forward, int angle, int iter, int angleIter)
    {
        int gridIndex = 0;

        for (int i = 0; i <= angleIter; i++)
        {
            Vector3 tempForward = forward;
            if(i > 0)
            {
                int angleWeight = i % 2 == 0? 1: -1;
                int angleStep = (i + 1) / 2;
                int totalAngle = angleWeight * angleStep * angle;
                tempForward = Quaternion.Euler(0, totalAngle, 0) * forward;
            }
            
            tempForward.Normalize();

            for (int j = iter; j >= 1; j--)
            {
                float iterX = x + tempForward.x * range * j / iter;
                float iterZ = z + tempForward.z * range * j / iter;

                // Samples below the origin coordinate are nudged by 0.5 before truncation, moving
                // them toward the origin's side.
                if(iterX < x)
                {
                    iterX += 0.5f;
                }
                if(iterZ < z)
                {
                    iterZ += 0.5f;
                }
                int iterXi = GetXByPosition(iterX);
                int iterZi = GetXByPosition(iterZ);
                // Dedup key x*100000 + z. It stays distinct while z is below 100000, and
                // m_kSearchRegion is cleared at the end so each call starts fresh.
                int visitKey = iterXi * 100000 + iterZi;

                if (!m_kSearchRegion.Contains(visitKey))
                {
                    m_kSearchRegion.Add(visitKey);

                    if (!IsValidPos(iterXi, iterZi))
                    {
                        GridNormalData* normalDataPtr = m_kMapInfo.GetOrLoadGridDataPtr(iterXi, iterZi, 0);
                        if (normalDataPtr == null)
                        {
                            continue;
                        }
                        var replacerData = GetDynamicGridInfo(iterXi, iterZi, 0);
                        SetMaskForSDKDynamicArr(gridIndex, iterXi, iterZi, 0,in replacerData);
                        gridIndex++;
                        int maxlayer = normalDataPtr->m_cLayerCount;
                        for (int layer = 1; layer < maxlayer; layer++)
                        {
                            replacerData = GetDynamicGridInfo(iterXi, iterZi, layer);
                            SetMaskForSDKDynamicArr(gridIndex, iterXi, iterZi, layer, in replacerData);
                            gridIndex++;
                        }
                    }
                }
            }
        }

        m_kReplacerGridArr.Obf_OAD(1, gridIndex);
        m_kSearchRegion.Clear();
    }

    public void AddCanNotArriveMapBlock(int Block)
    {
        m_kServerCastFilterForceCellPosBlock.Add(Block);
    }

    public void ResetServerIndexCenterPos(float x, float z)
    {
        // Returns when either the map or its dynamic data is absent; otherwise the dynamic data
        // recentres the server index on (x, z).
        if (m_kMapInfo == null || HappyEngine.Base.SingletonMonoBehaviour<PF_AStar>.Instance.m_kMapInfo.DynamicMapData == null)
        {
            return;
        }
        m_kMapInfo.DynamicMapData.ResetServerIndexCenterPos(x, z);
    }

    public void UpdateDynamicInfo(float deltaTime)
    {
        if (m_kMapInfo == null || m_kMapInfo.DynamicMapData == null)
        {
            return;
        }
        m_fUpdateDynamicInfoTime -= deltaTime;
        if (m_fUpdateDynamicInfoTime <= 0f)
        {
            // Each due refresh updates valid mesh heights and then the block and waypoint debug
            // info.
            m_kMapInfo.DynamicMapData?.UpdateValidGridMeshY();
            RefreshBlockDebugInfo();
            RefreshWayPointDebugInfo();
            // Adds rather than resets the timer, so the average rate holds after a long frame.
            // An UpdateFPS of 0 (the default) updates on every call.
            m_fUpdateDynamicInfoTime += UpdateFPS > 0 ? 1f / UpdateFPS : 0f;
        }
    }
#region 地形编辑器
    /// <summary>
    /// Returns an empty string when AA is disabled, otherwise mapname.bytes under the CHN relative
    /// path.
    /// </summary>
    public string GetCHNDynamicMapDataAAConfigFilePath(string mapname)
    {
        if (!BlackPointUtil.AAEnable)
        {
            return "";
        }
        return System.IO.Path.Combine(BlackPointUtil.CHNRelativePath, mapname + ".bytes");
    }
    
    public string GetCHTDynamicMapDataAAConfigFilePath(string mapname)
    {
        if (!BlackPointUtil.AAEnable)
        {
            return "";
        }
        return System.IO.Path.Combine(BlackPointUtil.CHTRelativePath, mapname + ".bytes");
    }

    /// <summary>
    /// Maps "mapdata.bytes" to "map_dynamicmapdata.bytes" and keeps names that already end that
    /// way. Any other name logs and returns null.
    /// </summary>
    private string GetDynamicMapDataExcelFileName(string mapname)
    {
        if (mapname.Contains("_dynamicmapdata.bytes"))
        {
            return mapname;
        }
        else if (mapname.Contains("data.bytes"))
        {
            return mapname.Replace("data.bytes", "_dynamicmapdata.bytes");
        }
        else
        {
            UnityEngine.Debug.LogError("dynamic file name 不符合命名规则！ fileName:" + mapname);
            return null;
        }
    }
    
    public void UpdateDynamicDataSeamless(string mapname)
    {
    }

    /// <summary>
    /// 刷新FullGridBlock端上动态数据
    /// </summary>
    public void RefreshDynamicData()
    {
        m_kMapInfo.DynamicMapData?.RefreshDynamicData();
    }

    #endregion

    #region 不可到达区域
    /// <summary>
    /// Column-major by x: with height 10, cell (2, 3) is index 23.
    /// </summary>
    private int GetVisitIndex(int x, int z)
    {
        return x * m_iVisitHeight + z;
    }

    /// <summary>
    /// Sized one bit per cell plus one spare byte, e.g. 10×10 needs 100/8 + 1 = 13 bytes. It
    /// allocates only when no buffer is held.
    /// </summary>
    private void AllocVisitArr()
    {
        if (m_kVisitBitArr != null)
        {
            return;
        }
        var widthData = m_kMapInfo.DynamicMapData.GridMapWidthData;
        int width = widthData.m_iGridMapWidth;
        int height = widthData.m_iGridMapHeight;
        m_iVisitArrSize = width * height / 8 + 1;
        m_kVisitBitArr = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.GetBufferSize(m_iVisitArrSize, (MemoryTag)8);
        if (width > 65535 || height > 65535)
        {
            UnityEngine.Debug.LogError(string.Format("AllocVisitArr width or height too big! width:{0}, height:{1}", width, height));
        }
        m_iVisitWidth = (ushort)width;
        m_iVisitHeight = (ushort)height;
    }

    /// <summary>
    /// Returns the buffer to the factory under the same tag it was taken with and zeroes the
    /// dimensions, so the next allocation re-reads the map size.
    /// </summary>
    private void FreeVisitArr()
    {
        if (m_kVisitBitArr != null)
        {
            SingletonMonoBehaviour<MemoryBufferFactory>.Instance.Recycle(m_kVisitBitArr, (MemoryTag)8);
            m_kVisitBitArr = null;
            m_iVisitArrSize = 0;
            m_iVisitWidth = 0;
            m_iVisitHeight = 0;
        }
    }

    /// <summary>
    /// Cell (2, 3) with height 10 is index 23, so byte 2, bit 7. Out-of-range cells and indexes
    /// past the buffer give false.
    /// </summary>
    private bool TryGetVisitIndex(int x, int z, out int arrIndex, out int bitIndex)
    {
        int index = GetVisitIndex(x, z);
        arrIndex = index / 8;
        bitIndex = index % 8;
        if (IsValidPos(x, z))
        {
            return false;
        }
        if (arrIndex < 0 || arrIndex >= m_iVisitArrSize)
        {
            UnityEngine.Debug.LogError(string.Format("SetVisitedValue arrIndex InValid! x:{0}, z:{1}, arrIndex:{2}, m_iVisitArrSize:{3}, m_iVisitHeight:{4}", x, z, arrIndex, m_iVisitArrSize, m_iVisitHeight));
            return false;
        }
        return true;
    }

    private bool SetVisited(int x, int z)
    {
        if (IsValidPos(x, z))
        {
            return false;
        }
        AllocVisitArr();
        if (m_kVisitBitArr == null)
        {
            UnityEngine.Debug.LogError(string.Format("SetVisited m_kVisitBitArr is null! x:{0}, z:{1}", x, z));
            return false;
        }
        int arrIndex, bitIndex;
        if (!TryGetVisitIndex(x, z, out arrIndex, out bitIndex))
        {
            return false;
        }
        // Bits are filled most significant first: bit 0 is mask 0x80, bit 7 is mask 0x01.
        byte mask = (byte)(1 << (7 - bitIndex));
        m_kVisitBitArr[arrIndex] |= mask;
        return true;
    }

    /// <summary>
    /// Out-of-range cells count as visited so the flood fill never steps outside the map; without a
    /// buffer nothing counts as visited.
    /// </summary>
    private bool IsVisited(int x, int z)
    {
        if (m_kVisitBitArr == null)
        {
            return false;
        }
        if (IsValidPos(x, z))
        {
            return true;
        }
        int arrIndex, bitIndex;
        if (!TryGetVisitIndex(x, z, out arrIndex, out bitIndex))
        {
            return false;
        }
        byte mask = (byte)(1 << (7 - bitIndex));
        return (m_kVisitBitArr[arrIndex] & mask) != 0;
    }

    private void ClearVisitArr()
    {
        if (m_kVisitBitArr == null)
        {
            return;
        }
        Array.Clear(m_kVisitBitArr, 0, m_kVisitBitArr.Length);
    }

    public void ClearCanNotArriveMap()
    {
        m_kCantArriveRegionMap.Clear();
    }

    /// <summary>
    /// x goes in the high 16 bits, the reverse of Coord2Index; (1, 2) gives 65538.
    /// </summary>
    public int ToRegionKey(ushort x, ushort z)
    {
        return (x << 16) + z;
    }

    public void FromRegionKey(int key, out ushort x, out ushort z)
    {
        x = (ushort)(key >> 16);
        z = (ushort)key;
    }

    /// <summary>
    /// Breadth-first fill from the queued cells. Every unvisited neighbour is marked visited, but
    /// only cells passing the layer-0 server check are queued and, when regionId is above 0,
    /// recorded under it. Blocked cells therefore end a region without joining it. The count cap
    /// exits only the inner loop, so the queue is still drained. Returns whether any walkable cell
    /// was reached.
    /// </summary>
    private bool FloodFillRegion(ref byte regionId, ref int visitCount)
    {
        bool found = false;
        int maxCount = m_iVisitWidth * m_iVisitHeight;
        int count = 0;
        while (m_kSearchQueue.Count > 0)
        {
            int key = m_kSearchQueue.Dequeue();
            ushort x, z;
            FromRegionKey(key, out x, out z);
            foreach (Vector2 offset in m_kNeighborOffsets)
            {
                int nextX = x + (short)offset.x;
                int nextZ = z + (short)offset.y;
                if (!IsVisited(nextX, nextZ) && SetVisited(nextX, nextZ))
                {
                    count++;
                    if (count > maxCount)
                    {
                        break;
                    }
                    visitCount = visitCount + 1;
                    if (CheckServerNavigateAccessCurrentPoint(nextX, nextZ, 0, true))
                    {
                        found = true;
                        int nextKey = ToRegionKey((ushort)nextX, (ushort)nextZ);
                        m_kSearchQueue.Enqueue(nextKey);
                        if (regionId > 0)
                        {
                            m_kCantArriveRegionMap.TryAdd(nextKey, regionId);
                        }
                    }
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Splits walkable cells into regions: the component around the centre is region 0, which is
    /// left out of the map. Each later component gets the next id. endX or endZ of 0 means the
    /// whole map, and both ends are clamped and exclusive. Previous regions are cleared first, and
    /// the visit buffer is freed at the end.
    /// </summary>
    public void MarkCantArriveRegion(ushort centerX, ushort centerZ, ushort startX = 0, ushort startZ = 0, ushort endX = 0, ushort endZ = 0, byte regionFlag = 0)
    {
        if (m_kMapInfo == null)
        {
            UnityEngine.Debug.LogError(string.Format("MarkCantArriveRegion mapInfo is null! startX:{0}, startZ:{1}", startX, startZ));
            return;
        }
        AllocVisitArr();
        ClearVisitArr();
        ClearCanNotArriveMap();
        if (endX == 0 || endZ == 0)
        {
            endX = m_iVisitWidth;
            endZ = m_iVisitHeight;
        }
        endX = Math.Min(endX, m_iVisitWidth);
        endZ = Math.Min(endZ, m_iVisitHeight);
        byte regionId = 0;
        int centerKey = ToRegionKey(centerX, centerZ);
        int visitCount = 0;
        m_kSearchQueue.Enqueue(centerKey);
        // The id moves to 1 only if the centre fill reached a walkable cell. Otherwise it stays 0,
        // and the first component found by the scan is also left unrecorded.
        if (FloodFillRegion(ref regionId, ref visitCount))
        {
            regionId++;
        }
        for (ushort x = startX; x < endX; x++)
        {
            for (ushort z = startZ; z < endZ; z++)
            {
                if (!IsVisited(x, z))
                {
                    SetVisited(x, z);
                    if (CheckServerNavigateAccessCurrentPoint(x, z, 0, true))
                    {
                        int key = ToRegionKey(x, z);
                        // Each further unvisited walkable cell starts a new region numbered from 1
                        // upward. The seed is recorded in its region too, so the id is used even
                        // when the seed stands alone.
                        if (!m_kCantArriveRegionMap.ContainsKey(key))
                        {
                            m_kSearchQueue.Enqueue(key);
                            if (regionId > 0)
                            {
                                m_kCantArriveRegionMap.TryAdd(key, regionId);
                            }
                            FloodFillRegion(ref regionId, ref visitCount);
                            // regionId is a byte, so after 255 the increment wraps to 0 and later
                            // components go unrecorded.
                            regionId++;
                        }
                    }
                }
            }
        }
        FreeVisitArr();
    }

    /// <summary>
    /// With no regions marked, every move is allowed. Otherwise both cells must share an id, with
    /// unrecorded cells counting as 0. Region 2 to region 2 passes; region 2 to an unrecorded cell
    /// fails.
    /// </summary>
    public bool IsCanMoveImp(ushort x, ushort z, ushort lastX, ushort lastZ)
    {
        if (m_kCantArriveRegionMap.Count == 0)
        {
            return true;
        }
        int key = ToRegionKey(x, z);
        int lastKey = ToRegionKey(lastX, lastZ);
        byte regionId;
        m_kCantArriveRegionMap.TryGetValue(key, out regionId);
        byte lastRegionId;
        m_kCantArriveRegionMap.TryGetValue(lastKey, out lastRegionId);
        if (regionId == 0 && lastRegionId == 0)
        {
            return true;
        }
        return regionId == lastRegionId;
    }

    /// <summary>
    /// Returns 0 for unrecorded cells, which includes the centre component.
    /// </summary>
    public byte GetCantArriveRegionId(ushort x, ushort z)
    {
        int key = ToRegionKey(x, z);
        byte regionId;
        m_kCantArriveRegionMap.TryGetValue(key, out regionId);
        return regionId;
    }
    #endregion

    #region 调试显示
    [ContextMenu("隐藏寻路片")]
    public void HideDebugGrid()
    {
        if (m_kSceneGridGo != null)
        {
            m_kSceneGridGo.SetActive(false);
        }
        if (m_kWayPointSpheresGo != null)
        {
            m_kWayPointSpheresGo.SetActive(false);
        }
    }

    [ContextMenu("显示寻路片")]
    public void ShowDebugGrid()
    {
        // The grid object sits 0.5 above the origin so its mesh draws over the ground.
        if (m_kSceneGridGo == null)
        {
            m_kSceneGridGo = new GameObject("SceneGrid_Astar");
            m_kSceneGridGo.transform.position = Vector3.zero + new Vector3(0f, 0.5f, 0f);
            m_kSceneGridGo.transform.rotation = Quaternion.identity;
            m_kSceneGridGo.transform.localScale = Vector3.one;
            m_kSceneGridGo.AddComponent<SceneGrid>();
        }
        else
        {
            m_kSceneGridGo.SetActive(true);
        }
        SceneGrid sceneGrid = m_kSceneGridGo.GetComponent<SceneGrid>();
        sceneGrid.SetParams(Vector3.zero, (int)m_kMapInfo.MapInfoWidth, (int)m_kMapInfo.MapInfoHeight, 1f);
        bool createWayPoints = false;
        // Waypoint spheres are built only when their container is new or has no children, so later
        // calls reuse existing spheres.
        if (m_kWayPointSpheresGo == null)
        {
            m_kWayPointSpheresGo = new GameObject("WayPointSpheres_Astar");
            m_kWayPointSpheresGo.transform.position = Vector3.zero;
            m_kWayPointSpheresGo.transform.rotation = Quaternion.identity;
            m_kWayPointSpheresGo.transform.localScale = Vector3.one;
            createWayPoints = true;
            m_kWayPointSphereDic.Clear();
        }
        else
        {
            m_kWayPointSpheresGo.SetActive(true);
            if (m_kWayPointSpheresGo.transform.childCount == 0)
            {
                createWayPoints = true;
                m_kWayPointSphereDic.Clear();
            }
        }
        for (int x = 0; x < m_kMapInfo.MapInfoWidth; x++)
        {
            for (int z = 0; z < m_kMapInfo.MapInfoHeight; z++)
            {
                PF_AStar.GridDynamicData gridData = GetDynamicGridInfo(x, z, 0);
                PF_AStar.GridReplacer replacer = FindReplacerGrid(x, z);
                if (replacer != null)
                {
                    // A replacer is indexed only under its own data keys, so the lookup finds the
                    // entry. The cell is coloured from the replacer's walkability and effect id,
                    // while its height still comes from the dynamic grid.
                    PF_AStar.GridReplacer.ReplacerData replacerData = replacer.m_kReplacerDatas[Coord2Index(x, z)];
                    sceneGrid.SetGridInfo(x, z, gridData.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert, GetDebugGridColor(replacerData.m_bWalkable, replacerData.m_iEffectId));
                }
                else
                {
                    sceneGrid.SetGridInfo(x, z, gridData.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert, GetDebugGridColor(gridData.m_bWalkable, gridData.m_iObstacleType));
                }
            }
        }
        sceneGrid.ComputeMesh(false);
        if (createWayPoints && m_kWayPointMap != null)
        {
            foreach (var kv in m_kWayPointMap.m_kWayPointDic)
            {
                WayPointReference wayPoint = kv.Value;
                // Only layer-0 waypoints get a sphere.
                if (wayPoint.m_iHeightLayer == 0)
                {
                    PF_AStar.GridDynamicData wayPointGridData = GetDynamicGridInfo(wayPoint.m_iSourceX, wayPoint.m_iSourceZ, 0);
                    CreateWayPointSphere(wayPoint.m_iSourceX, wayPoint.m_iSourceZ, wayPointGridData.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert, wayPoint.m_iWayPointId);
                }
            }
        }
    }

    private void CreateWayPointSphere(int x, int z, float height, uint wayPointId)
    {
        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere.name = string.Format("WayPoint_ID{0}_Pos({1},{2})", wayPointId, x, z);
        sphere.transform.SetParent(m_kWayPointSpheresGo.transform);
        float posX = x + 0.5f;
        float posZ = z + 0.5f;
        // Placed at the cell centre, 0.6 above the ground height.
        sphere.transform.position = new Vector3(posX, height + 0.6f, posZ);
        sphere.transform.localScale = Vector3.one;
        Renderer sphereRenderer = sphere.GetComponent<Renderer>();
        if (sphereRenderer != null)
        {
            Material material = new Material(Shader.Find("Universal Render Pipeline/Lit"));
            material.color = new Color(0f, 1f, 0f, 0.8f);
            // Settings for transparent alpha blending with depth writes off in the render queue at
            // 3000, so the green spheres don't hide what lies behind them.
            material.SetFloat("_Surface", 1f);
            material.SetFloat("_Blend", 0f);
            material.SetFloat("_SrcBlend", 5f);
            material.SetFloat("_DstBlend", 10f);
            material.SetFloat("_ZWrite", 0f);
            material.renderQueue = 3000;
            material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            sphereRenderer.material = material;
        }
        Collider sphereCollider = sphere.GetComponent<Collider>();
        if (sphereCollider != null)
        {
            // The collider is removed at once so the debug sphere takes no part in physics or
            // raycasts.
            UnityEngine.Object.DestroyImmediate(sphereCollider);
        }
        m_kWayPointSphereDic[wayPointId] = sphere;
    }

    private void ResetEditorReplacePos()
    {
    }

    private void SetEditorReplacePos(List<int> posList)
    {
    }

    [DoNotGen]
    public static Color GetDebugGridColor(bool walkable, int obstacleType)
    {
        Color color = GetDebugGridBaseColor(walkable, obstacleType);
        color.a = 0.3f;
        return color;
    }

    /// <summary>
    /// Walkable is blue; blocked cells are cyan for obstacle type 0, yellow for type 1 and red for
    /// any other type.
    /// </summary>
    private static Color GetDebugGridBaseColor(bool walkable, int obstacleType)
    {
        if (walkable)
        {
            return Color.blue;
        }
        if (obstacleType == 0)
        {
            return Color.cyan;
        }
        if (obstacleType == 1)
        {
            return Color.yellow;
        }
        return Color.red;
    }
    #endregion

    #region sdk
    /// <summary>
    /// Filled by AddCanNotArriveMapBlock.
    /// </summary>
    private List<int> m_kServerCastFilterForceCellPosBlock = new List<int>();

    #endregion

#region AstarRelated
    /// <summary>
    /// Refreshes per second for UpdateDynamicInfo; 0 or less refreshes on every call.
    /// </summary>
    public int UpdateFPS;
    private List<PF_MapBlock> m_kMapMapBlocks = new List<PF_MapBlock>();
    private string m_sMapInfoRawName;
    private string m_kWayPointMapName;
    /// <summary>
    /// When false, GetOrLoadGridData refreshes block heights before returning data.
    /// </summary>
    private bool m_kManualUpdateDynamicData;
    /// <summary>
    /// Replacers currently applied, keyed by m_iUsId; FillGridReplacerIndexmap consults it to rank
    /// priorities.
    /// </summary>
    private Dictionary<ushort, PF_AStar.GridReplacer> m_kActiveGridReplacerDic = new Dictionary<ushort, PF_AStar.GridReplacer>();
    /// <summary>
    /// Pool of emptied index lists reused by FillGridReplacerIndexmap.
    /// </summary>
    private List<List<ushort>> m_kListHelper = new List<List<ushort>>();
    /// <summary>
    /// Cell key from Coord2Index to the ids of replacers covering it, ascending by priority. The
    /// last entry is the one used.
    /// </summary>
    private Dictionary<int, List<ushort>> m_kGridReplacerIndexMap = new Dictionary<int, List<ushort>>();
    /// <summary>
    /// Every replacer ever created; its count supplies each new id.
    /// </summary>
    private List<PF_AStar.GridReplacer> m_kWholeUseGridReplacerList = new List<PF_AStar.GridReplacer>();
    private Dictionary<int, int> m_kIdDurationMap;
    private List<PF_AStar.GridReplacer> m_kGridReplacerList = new List<PF_AStar.GridReplacer>();
    /// <summary>
    /// Pool of released replacers handed out by GetUsableGridReplacer.
    /// </summary>
    private HashSet<PF_AStar.GridReplacer> m_kUsableGridReplacerList = new HashSet<PF_AStar.GridReplacer>();

    private Stopwatch m_kTime;
    /// <summary>
    /// Cells already written during one SetGridFanArr call; cleared when that call ends.
    /// </summary>
    private List<int> m_kSearchRegion = new List<int>();
    private List<string> m_kOBSCache;
    /// <summary>
    /// Cell key from ToRegionKey to region id; cells of the centre region are absent.
    /// </summary>
    private Dictionary<int, byte> m_kCantArriveRegionMap = new Dictionary<int, byte>();
    private Queue<int> m_kSearchQueue = new Queue<int>();
    private Vector2[] m_kNeighborOffsets;
    private Dictionary<uint, GameObject> m_kWayPointSphereDic = new Dictionary<uint, GameObject>();
    private List<uint> m_kWayPointDebugList;

#endregion
#region reachableArea
    [LuaCallCSharp]
    public class GridReplacer
    {
        /// <summary>
        /// Assigned once at creation and used as the key in both the active dictionary and the
        /// index lists.
        /// </summary>
        [DoNotGen]
        public ushort m_iUsId;

        public bool m_bHasHerdle;
        public float m_fBaseHeight;
        public bool m_bWalkable;
        public bool m_bIsReplaced;
        public int m_iRGID;
        /// <summary>
        /// Higher values are placed later in a cell's index list and win the cell.
        /// </summary>
        public int m_iPriority;

        /// <summary>
        /// The first data for a cell wins; later calls for the same cell are ignored.
        /// </summary>
        public void AddReplacerData(int x, int z, bool walkable, byte effectId, float fHeight)
        {
            var index = PF_AStar.Coord2Index(x, z);
            
            if (!m_kReplacerDatas.ContainsKey(index))
            {
                m_kReplacerDatas.Add(index, new ReplacerData() {m_iEffectId = effectId, m_bWalkable = walkable, m_fHeight = fHeight});    
            }
        }

        /// <summary>
        /// Resets the replacer to a blank state for pooling, including priority and all per-cell
        /// data.
        /// </summary>
        public void ForEachReplacerDataClear()
        {
            m_bHasHerdle = false;
            m_bWalkable = false;
            m_fBaseHeight = 0;
            m_iPriority = 0;
            m_iRGID = 0;
            m_kReplacerDatas.Clear();
        }

        public bool TryGetReplacerData(int x, int z, out ReplacerData data)
        {
            int index = PF_AStar.Coord2Index(x, z);
            return m_kReplacerDatas.TryGetValue(index, out data);
        }
        
        public override string ToString()
        {
            return $"usId:{m_iUsId}, m_fBaseHeight:{m_fBaseHeight}";
        }

        [DoNotGen]
        public Dictionary<int, ReplacerData> m_kReplacerDatas = new Dictionary<int, ReplacerData>();
        /// <summary>
        /// Starts true, so FindReplacerGrid ignores a replacer until AddGridReplacerImp clears this
        /// flag.
        /// </summary>
        public bool m_bItemRunning = true;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ReplacerData
        {
            public byte m_iEffectId;
            public bool m_bWalkable;
            public float m_fHeight;
            public float m_fTimeOut;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GridDynamicData
    {
        public byte m_iObstacleType;
        public byte m_sHeightLayer;
        public bool m_bWalkable;
        public bool m_bHasHerdle;
        public bool m_sIsStackDown;
        public ushort m_sCeilMeshY;
        public ushort m_sFloorMeshY;
        public float m_fGridBaseMeshHeight;
    }
    #endregion
    
    #region ReachableArea
    /// <summary>
    /// Creates the area object on first use and reloads it from the Lua array on every call.
    /// </summary>
    public void SetReachableAreaLuaCSharpArr(LuaArrAccess luaArr)
    {
        if (m_kReachableArea == null)
        {
            m_kReachableArea = new ReachableArea();
        }
        m_kReachableArea.LoadArea(luaArr);
    }

    public void SetGridMapReachableArea(int x,int y,float range,float angle,float height)
    {
        if (m_kReachableArea == null)
        {
            UnityEngine.Debug.LogError("ReachablerArea is Null");
            return;
        }
        // Logs and returns when the area was never loaded; otherwise passes the cell, range, angle
        // and height to TestSet.
        m_kReachableArea.TestSet(x,y,range,angle,height);
    }
    #endregion
    #region 多层检测
    /// <summary>
    /// 以一个Grid为单位检测，checkToGrids均能到达，checkFromGrid 和 checkFromGrid~+1的HeightType相同，checkFromGrid~+1的HeightType不同，寻找可以到达的HeightType
    /// </summary>
    /// <param name="checkFromGrid">往目标Grid寻找到的Grid</param>
    /// <param name="checkToGrid">寻找之前的Grid</param>
    /// <param name="curHeightType">往目标Grid搜寻的HeightType</param>
    /// <param name="outHeightType">返回可搜寻的HeightType</param>
    /// <returns>是否可以成功找到</returns>
    public bool GetGridHeightTypeMultilayer(Vector2Int checkFromGrid, Vector2Int checkToGrid, int curHeightType, out int outHeightType)
    {
        // Tries the target cell on the same layer, then one layer up, then one down. The first
        // layer that is walkable and within step height of the source cell's base height wins. On
        // failure the out value is 0.
        GridDynamicData fromData = GetDynamicGridInfo(checkFromGrid.x, checkFromGrid.y, curHeightType);
        GridDynamicData toData = GetDynamicGridInfo(checkToGrid.x, checkToGrid.y, curHeightType);
        if (toData.m_bWalkable && Util.CanMoveBetweenFloatHeights(fromData.m_fGridBaseMeshHeight, toData.m_fGridBaseMeshHeight))
        {
            outHeightType = curHeightType;
            return true;
        }
        toData = GetDynamicGridInfo(checkToGrid.x, checkToGrid.y, curHeightType + 1);
        if (toData.m_bWalkable && Util.CanMoveBetweenFloatHeights(fromData.m_fGridBaseMeshHeight, toData.m_fGridBaseMeshHeight))
        {
            outHeightType = curHeightType + 1;
            return true;
        }
        toData = GetDynamicGridInfo(checkToGrid.x, checkToGrid.y, curHeightType - 1);
        if (toData.m_bWalkable && Util.CanMoveBetweenFloatHeights(fromData.m_fGridBaseMeshHeight, toData.m_fGridBaseMeshHeight))
        {
            outHeightType = curHeightType - 1;
            return true;
        }
        outHeightType = 0;
        return false;
    }
    #endregion
    #region CanMove
    /// <summary>
    /// Searches square rings around the start cell, radius 1 up to range. Ring i covers its top and
    /// bottom rows fully, then its side columns without the corners: 8i cells, e.g. 8 for i = 1. A
    /// hit returns the cell centre; with no hit the original position comes back with false.
    /// </summary>
    public bool FindNearestWalkableGrid(Vector3 pos, int heightLayer, int range, out float hitx, out float hity, out float hitz)
    {
        GetXZHeight retHeightXZ;
        retHeightXZ.m_this = this;
        retHeightXZ.m_height = heightLayer;

        int curX = GetXByPosition(pos.x);
        int curZ = GetXByPosition(pos.z);

        if (GetGridXZInRect(curX, curZ, out hitx, out hity, out hitz, ref retHeightXZ))
        {
            return true;
        }
        for (int i = 1; i <= range; i++)
        {
            for (int k = -i; k <= i; k++)
            {
                if (GetGridXZInRect(curX + k, curZ + i, out hitx, out hity, out hitz, ref retHeightXZ))
                {
                    return true;
                }
                if (GetGridXZInRect(curX + k, curZ - i, out hitx, out hity, out hitz, ref retHeightXZ))
                {
                    return true;
                }
            }
            for (int k = -i + 1; k <= i - 1; k++)
            {
                if (GetGridXZInRect(curX + i, curZ + k, out hitx, out hity, out hitz, ref retHeightXZ))
                {
                    return true;
                }
                if (GetGridXZInRect(curX - i, curZ + k, out hitx, out hity, out hitz, ref retHeightXZ))
                {
                    return true;
                }
            }
        }
        hitx = pos.x;
        hity = pos.y;
        hitz = pos.z;
        return false;
    }

    /// <summary>
    /// Carries the height layer into each probe.
    /// </summary>
    struct GetXZHeight
    {
        public PF_AStar m_this;
        public int m_height;
    }

    /// <summary>
    /// The cell passes if it is in range and clears the server check on the layer. The hit is the
    /// cell centre, and the height comes from the layer's base mesh height, or 0 when that cell has
    /// no data.
    /// </summary>
    private bool GetGridXZInRect(int curX, int curZ, out float hitx, out float hity, out float hitz,ref GetXZHeight getXZHeight)
    {
        hitx = 0;
        hity = 0;
        hitz = 0;

        if (IsCanMoveHerdleCalMeshHeight(curX, curZ, getXZHeight.m_height))
        {
            hitx = curX + 0.5f;
            GetLocationMeshHeightWithOutSDKConvert(curX, curZ, getXZHeight.m_height, out hity);
            hitz = curZ + 0.5f;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the segment from pos to lastPos in steps of 0.05, testing each point with the
    /// context's IsWalkablePoint. On failure minD is used as a fraction along the segment, e.g.
    /// 0.25 from x 0 to x 8 gives hitx 2. hity reports the context height, which starts at pos.y.
    /// On success the hit is lastPos.
    /// </summary>
    public bool IsSegmentToSectorWalkable(Vector3 pos, Vector3 lastPos, out float hitx, out float hity, out float hitz)
    {
        WalkOnSegmentContext request = new WalkOnSegmentContext();
        request.m_this = this;
        System.Numerics.Vector2 p1 = new System.Numerics.Vector2(pos.x, pos.z);
        System.Numerics.Vector2 p2 = new System.Numerics.Vector2(lastPos.x, lastPos.z);
        request.m_height = pos.y;
        float minD;
        if (!SpaceCommon.WalkOnSegment(p1, p2, new Func<System.Numerics.Vector2, float, float, bool>(request.IsWalkablePoint), out minD, 0.05f))
        {
            hitx = pos.x + (lastPos.x - pos.x) * minD;
            hity = request.m_height;
            hitz = pos.z + (lastPos.z - pos.z) * minD;
            return false;
        }
        hitx = lastPos.x;
        hity = lastPos.y;
        hitz = lastPos.z;

        return true;
    }

    private sealed partial class WalkOnSegmentContext
    {
        /// <summary>
        /// Height used by the walkability callback; starts at pos.y and is reported back as hity on
        /// failure.
        /// </summary>
        public PF_AStar m_this;
        public float m_height;
    }
#endregion
}
