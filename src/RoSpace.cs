/*
 * Keeps one shared RoSceneSpace scene space for the current map and exposes it to Lua through
 * static methods. Obf_tU unloads the old map through Obf_TU, fills a SceneSpaceStatic from the
 * map's binary height file, wraps it in _sceneSpace, imports waypoints and builds region data
 * around the origin. Height, walkability, straight-line, pathfinding, reachability and grid
 * queries then run against _sceneSpace, and most return a fallback value when no map is loaded.
 * Air walls and dynamic masks are kept in static dictionaries keyed by group id or file path and
 * added to the space as dynamic groups. Several queries write their results into LuaArrAccess
 * objects that must first be handed in through the setter methods, while the guide methods read
 * single cells straight from a map file without loading it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using Vector2 = UnityEngine.Vector2;

using Obf_c;
using XLua;
using RoSceneSpace;

/// <summary>
/// RO场景空间封装 - Unity端封装层
/// 提供与RoSceneSpace核心库的集成接口
/// </summary>
[XLua.LuaCallCSharp]
public class RoSpace
{
    // 角色/摄像机配置参数
    public const float Obf_Zq = -500;// 最低寻路高度，高于这个值认为是可寻路的区域，低于则认为不可寻路
    
    public static int Obf_zq = 3; // 地图地表高度偏移量
    
    /// <summary>
    /// Fallback height returned when no map is loaded or no height is found. ReadGridWalkHeight
    /// starts from it and reports success only for a height strictly above it.
    /// </summary>
    public const float Obf_aQ = -501; // 默认高度值，表示未找到合适高度

    public const float Obf_AQ = 0.5f;

    // 线段平行时使用的无穷大参数
    const float _kInfinity = 999999f;
    // 浮点比较精度
    const float _kEpsilon = 0.0001f;
    // 边角格子的修边偏移
    const float _kEdgeOffset = 0.05f;

    #region RoSpace逻辑

    // 初始化状态
    static bool _initialized = false;

    // 当前地图的场景空间
    static SceneSpaceDynamic _sceneSpace = null;

    // 当前地图数据路径
    static string m_currentSceneDataName;

    /// <summary>
    /// True once Obf_QU has completed. Obf_TU does not reset it, so it stays true across map
    /// switches.
    /// </summary>
    public static bool Obf_a => _initialized;

    /// <summary>
    /// 初始化RoSceneSpace库
    /// </summary>
    public static void Obf_QU()
    {
        // Repeated calls only log a warning, so the logger is installed at most once per
        // successful call.
        if (_initialized)
        {
            Debug.LogWarning("[RoSceneSpace] Already initialized, skipping...");
            return;
        }

        try
        {
            // The logger is installed before the flag is set. If this throws, _initialized stays
            // false, the exception is logged and then rethrown to the caller.
            SpaceLog.SetLogger(new Obf_pc());

            Debug.Log("[RoSceneSpace] Initializing RoSceneSpace library...");
            _initialized = true;
            Debug.Log("[RoSceneSpace] RoSceneSpace library initialized successfully!");
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            throw;
        }
    }

    /// <summary>
    /// 加载地图数据包
    /// </summary>
    static unsafe bool LoadSpaceDirect(string path)
    {
        // 把data对替换为_dynamicmapdata.bytes
        if (!path.Contains("_dynamicmapdata.bytes"))
        {
            // Only the first form is replaced: a path holding "data.bytes" is turned into the
            // dynamic map file name, so callers can pass the plain map data path. A path
            // containing neither string is opened unchanged.
            path = path.Replace("data.bytes", "_dynamicmapdata.bytes");
        }

        // One stopwatch times header parsing, then is restarted to time the grid build, and each
        // phase is logged separately.
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        // The handle comes from the resource manager. Once it is open, the outer finally closes it
        // by path on every return or exception.
        FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(path);
        if (filePtrInfo == null)
        {
            SpaceLog.Error("[LoadSpaceDirect] filePtr is null! fileName:" + path);
            return false;
        }

        try
        {
            int fileSize = filePtrInfo.FileSize;
            // The whole file is read into one unmanaged buffer of FileSize bytes. The inner
            // finally frees it after the static map has been filled.
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(fileSize);
            if (buffer == IntPtr.Zero)
            {
                SpaceLog.Error(string.Format("[LoadSpaceDirect] Failed to allocate memory! size:{0}", fileSize));
                return false;
            }

            try
            {
                // After this read, the header and every block's records are parsed straight from
                // memory by pointer, with no further file access.
                FileStreamNI.ReadFile(filePtrInfo.FilePtr, buffer, fileSize);

                byte* src = (byte*)buffer.ToPointer();
                Obf_I.BlockNavMapHead mapHeadInfo = new Obf_I.BlockNavMapHead();
                int mapHeadInfoBytesReadOut = 0;
                // Serialize reads the header from the start of the buffer and reports the number
                // of bytes it used in mapHeadInfoBytesReadOut. Block data begins immediately after
                // those bytes.
                mapHeadInfo.Serialize(src, ref mapHeadInfoBytesReadOut, false);
                SpaceLog.Debug(string.Format("[LoadSpaceDirect] MapHeadInfo: {0}", mapHeadInfo));
                stopWatch.Stop();
                SpaceLog.Debug(string.Format("[LoadSpaceDirect] Parsed header from {0} in {1} ms", path, stopWatch.ElapsedMilliseconds));
                stopWatch.Restart();
                // The static map is sized in grid cells from the header's Width and Height and
                // keeps the file path.
                SceneSpaceStatic staticMap = new SceneSpaceStatic(mapHeadInfo.Width, mapHeadInfo.Height, path);
                // 填充staticMap数据
                int gridCountWidth = mapHeadInfo.BlockCountX;
                // BlockSize is the side length of a square block in cells, and BlockCountX is the
                // number of blocks in one row of the map.
                int gridSubGridCount = mapHeadInfo.BlockSize;
                // Blocks lie back to back in BlockHeads order. Each block holds its normal records
                // followed by its extra height records, and ptr walks across both.
                byte* ptr = src + mapHeadInfoBytesReadOut;
                for (int idx = 0 ; idx < mapHeadInfo.BlockCount; ++idx)
                {
                    Obf_I.BlockHeadInfo block = mapHeadInfo.BlockHeads[idx];
                    // Block indexes are row-major. With BlockCountX 4 and BlockSize 16, block 6 is
                    // block column 2, row 1, so its cells start at global (32, 16).
                    int x = idx % gridCountWidth;
                    int z = idx / gridCountWidth;
                    int baseX = x * gridSubGridCount;
                    int baseZ = z * gridSubGridCount;
                    // 解析普通数据
                    Obf_I.BlockNavGridData* ordinaryData = (Obf_I.BlockNavGridData*)ptr;
                    // Normal records are read in cell order within the block, row by row, one
                    // record per index i.
                    for (int i = 0; i < block.NormalGridCount; ++i)
                    {
                        Obf_I.BlockNavGridData data = ordinaryData[i];
                        // Records with a non-positive Obf_C add no height. They are still stepped
                        // over, because the pointer advances by the full NormalGridCount count below.
                        if (data.HeightCount <= 0)
                            continue;
                        // Record i maps to in-block (i % BlockSize, i / BlockSize). With BlockSize
                        // 16, record 35 in block 6 above is in-block (3, 2), which is global cell
                        // (35, 18).
                        int innerX = i % gridSubGridCount;
                        int innerZ = i / gridSubGridCount;
                        int globalX = baseX + innerX;
                        int globalZ = baseZ + innerZ;
                        // MeshY is stored in hundredths of a unit, so 1234 becomes 12.34.
                        float height = data.MeshY * 0.01f;
                        staticMap.AddHeight(globalX, globalZ, height, data.Walkable);
                    }
                    // The pointer must move by exactly NormalGridCount records. If it moves by
                    // less, the extra height records that follow would be read from the wrong
                    // bytes.
                    ptr += block.NormalGridCount * sizeof(Obf_I.BlockNavGridData);

                    // 解析空中墙数据
                    Obf_I.DynamicHeightInfo* hingeData = (Obf_I.DynamicHeightInfo*)ptr;
                    // Extra height records carry their own global X and Z. They add further height
                    // layers to a cell regardless of the block's layout, and they are added even
                    // when not walkable, with the Walkable flag passed through.
                    for (int i = 0; i < block.OtherHeightCount; ++i)
                    {
                        var data = hingeData[i];
                        int globalX = data.X;
                        int globalZ = data.Z;
                        float height = data.GridData.MeshY * 0.01f;
                        staticMap.AddHeight(globalX, globalZ, height, data.GridData.Walkable);
                    }
                    // Moves past this block's extra records, so ptr lands on the next block's
                    // normal data.
                    ptr += block.OtherHeightCount * sizeof(Obf_I.DynamicHeightInfo);
                }
                // Replaces the shared space. On any earlier return _sceneSpace is left as it was,
                // and Obf_tU has already set it to null before calling this.
                _sceneSpace = new SceneSpaceDynamic(staticMap);
                stopWatch.Stop();
                SpaceLog.Debug(string.Format("[LoadSpaceDirect] Built SceneSpaceDynamic for {0} in {1} ms", path, stopWatch.ElapsedMilliseconds));
                return true;
            }
            finally
            {
                // Freed even if parsing or building throws. The parsed data now lives in the
                // managed map objects.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
        }
        finally
        {
            // The handle is closed by the same path string that was used to open it.
            UT_ResourceLoadManager.Instance.CloseFile(path);
        }
    }

    /// <summary>
    /// 从地图文件中读取指定格子的最高可行走高度（包含空中墙）
    /// </summary>
    /// <param name="mapHeadInfo">地图头信息</param>
    /// <param name="filePtrInfo">地图文件</param>
    /// <param name="mapHeadInfoBytesRead">地图头大小</param>
    /// <param name="gridX">格子X坐标</param>
    /// <param name="gridZ">格子Z坐标</param>
    /// <param name="result_y">可行走高度</param>
    /// <returns>是否可行走</returns>
    private static unsafe bool ReadGridWalkHeight(Obf_I.BlockNavMapHead mapHeadInfo, FilePtrInfo filePtrInfo, int mapHeadInfoBytesRead,
            int gridX, int gridZ, out float result_y)
    {
        // Set first so that every early return reports Obf_aQ.
        result_y = Obf_aQ;

        int gridCountWidth = mapHeadInfo.BlockCountX;
        int gridSubGridCount = mapHeadInfo.BlockSize;
        // Global cell to block and in-block position. With BlockSize 16 and BlockCountX 4, cell
        // (35, 18) is block (2, 1), block index 6, in-block (3, 2).
        int gridBlockX = gridX / gridSubGridCount;
        int gridBlockZ = gridZ / gridSubGridCount;
        int inGridBlockX = gridX % gridSubGridCount;
        int inGridBlockZ = gridZ % gridSubGridCount;
        int gridBlockIdx = gridBlockZ * gridCountWidth + gridBlockX;
        // Only the upper end of the block index is checked here. A block index at or past
        // BlockCount reports not walkable.
        if (gridBlockIdx >= mapHeadInfo.BlockCount)
        {
            return false;
        }
        var gridBlockInfo = mapHeadInfo.BlockHeads[gridBlockIdx];
        // In-block index is row-major. In-block (3, 2) in a 16-wide block is record 35, so its
        // bytes start 35 record sizes after the block's DataOffset.
        int inGridBlockIdx = inGridBlockZ * gridSubGridCount + inGridBlockX;
        // 读取普通数据
        int ordinaryDataOffset = gridBlockInfo.DataOffset + inGridBlockIdx * sizeof(Obf_I.BlockNavGridData);
        int ordinaryDataLen = sizeof(Obf_I.BlockNavGridData);
        IntPtr ordinaryDataBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(ordinaryDataLen);
        try
        {
            // Block offsets are added to StartOffset, so they count from where the map data begins
            // inside the opened handle. Only this one record is read, not the whole block.
            FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset + ordinaryDataOffset, 0);
            int bytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, ordinaryDataBuffer, ordinaryDataLen);
            // A short read gives up with Obf_aQ already set.
            if (bytesRead != ordinaryDataLen)
            {
                return false;
            }
            Obf_I.BlockNavGridData ordinaryData = *(Obf_I.BlockNavGridData*)ordinaryDataBuffer.ToPointer();
            result_y = Obf_aQ;
            // An unwalkable base record leaves the result at Obf_aQ. The extra layers below can
            // still make the cell walkable.
            if (ordinaryData.Walkable)
            {
                result_y = ordinaryData.MeshY * 0.01f;
            }

            // 读取空中墙数据
            if (ordinaryData.HeightCount > 1 && gridBlockInfo.OtherHeightCount > 0)
            {
                // Extra layers are read only when this cell records more than one height and the
                // block has extra records. The block's entire extra list is loaded and scanned for
                // entries at this cell's global coordinates.
                int hingeDataOffset = gridBlockInfo.OtherHeightDataOffset;
                int hingeDataLen = gridBlockInfo.OtherHeightCount * sizeof(Obf_I.DynamicHeightInfo);
                IntPtr hingeDataBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(hingeDataLen);
                try
                {
                    FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset + hingeDataOffset, 0);
                    int hingeBytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, hingeDataBuffer, hingeDataLen);
                    if (hingeBytesRead == hingeDataLen)
                    {
                        Obf_I.DynamicHeightInfo* hingeData = (Obf_I.DynamicHeightInfo*)hingeDataBuffer.ToPointer();
                        for (int i = 0; i < gridBlockInfo.OtherHeightCount; ++i)
                        {
                            var data = hingeData[i];
                            int globalX = data.X;
                            int globalZ = data.Z;
                            if (globalX == gridX && globalZ == gridZ &&
                                data.GridData.Walkable)
                            {
                                float height = data.GridData.MeshY * 0.01f;
                                // The highest walkable layer wins. A base at 2.00 and a walkable
                                // extra layer at 8.50 give 8.50, and a lower extra layer cannot
                                // pull the result down.
                                if (height > result_y)
                                {
                                    result_y = height;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(hingeDataBuffer);
                }
            }

            // Success needs a height strictly above Obf_aQ, which means at least one walkable
            // layer was found.
            if (result_y > Obf_aQ)
            {
                return true;
            }
            result_y = Obf_aQ;
            return false;
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ordinaryDataBuffer);
        }
    }

    /// <summary>
    /// 加载地图路点数据
    /// </summary>
    static bool LoadWayPoints(string fileName)
    {
        // 把data对替换为_waypointruntimedata.bytes
        if (!fileName.Contains("_waypointruntimedata.bytes"))
        {
            // A name containing "_waypointmap" gets "_waypointmap.bytes" swapped for the runtime
            // file. Otherwise "data.bytes" is swapped, as in LoadSpaceDirect. Any other name
            // passes through unchanged.
            if (fileName.Contains("_waypointmap"))
            {
                fileName = fileName.Replace("_waypointmap.bytes", "_waypointruntimedata.bytes");
            }
            else if (fileName.Contains("data.bytes"))
            {
                fileName = fileName.Replace("data.bytes", "_waypointruntimedata.bytes");
            }
        }
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();

        WayPointMapRuntimeData runtimeData;
        // 检查是否要加载PF_AStar中一次加载好的路点运行时数据
        if (!string.IsNullOrEmpty(SingletonMonoBehaviour<PF_AStar>.Instance.MapInfoRawName))
        {
            // When PF_AStar already holds a loaded waypoint file, its data is reused instead of
            // reading the file again. This requires its recorded name to match the mapped name
            // exactly, and a mismatch or missing data fails the whole import.
            if (SingletonMonoBehaviour<PF_AStar>.Instance.MapInfoRawName != fileName)
            {
                SpaceLog.Error("[LoadWayPoints] WayPointMapDataPath mismatch! PF_AStar WayPointMapDataPath:" + SingletonMonoBehaviour<PF_AStar>.Instance.MapInfoRawName +
                               ", fileName:" + fileName);
                return false;
            }
            if (SingletonMonoBehaviour<PF_AStar>.Instance.MapInfo == null)
            {
                SpaceLog.Error("[LoadWayPoints] PF_AStar WayPointMapRuntimeData is null! WayPointMapDataPath:" + SingletonMonoBehaviour<PF_AStar>.Instance.MapInfoRawName);
                return false;
            }
            // 使用从预先加载的地图数据中获取的路点运行时数据
            runtimeData = SingletonMonoBehaviour<PF_AStar>.Instance.MapInfo;
        } else {
            // The existence check comes first, so a map without waypoint data only logs a warning.
            if (!UT_ResourceLoadManager.Instance.IsFileExist(fileName))
            {
                SpaceLog.Warn("[LoadWayPoints] Waypoint data file does not exist: " + fileName);
                return false;
            }
            FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(fileName);
            if (filePtrInfo == null)
            {
                SpaceLog.Error("[LoadWayPoints] filePtr is null! path:" + fileName);
                return false;
            }
            runtimeData = new WayPointMapRuntimeData();
            // The runtime data is read through the open handle, and the handle is closed right
            // after.
            runtimeData.ReadFromFile(filePtrInfo, fileName);
            // 设置完内容后，释放文件指针
            UT_ResourceLoadManager.Instance.CloseFile(fileName);
        }
        stopWatch.Stop();
        SpaceLog.Debug(string.Format("[LoadWayPoints] Loaded waypoint data from {0} in {1} ms", fileName, stopWatch.ElapsedMilliseconds));
        // The import reads heights from _sceneSpace, so this must run after LoadSpaceDirect has
        // built the space.
        return _importWayPointsRuntimeData(runtimeData);
    }

    /// <summary>
    /// 切换地图 - 清理旧地图并加载新地图
    /// </summary>
    public static void Obf_tU(string mapDataPath)
    {
        // 卸载地图
        Obf_TU();

        // Times the load, waypoint import and region build together.
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        // A failed load leaves the map unloaded, with _sceneSpace null and an empty name, because
        // Obf_TU already ran.
        if (!LoadSpaceDirect(mapDataPath))
        {
            Debug.LogError("Failed to load map: " + mapDataPath);
            return;
        }
        // The name is recorded only once the space exists. Obf_Mv includes it in its exception
        // log.
        m_currentSceneDataName = mapDataPath;
        // The result is not checked, so a map without usable waypoint data still finishes setting
        // up.
        LoadWayPoints(mapDataPath);
        // Builds region data centred on the world origin, in one step rather than spread over
        // frames.
        Obf_sv(Vector3.zero, false);
        stopWatch.Stop();
        SpaceLog.Debug(string.Format("Map {0} initialized in {1} ms", mapDataPath, stopWatch.ElapsedMilliseconds));
        SpaceLog.Debug("Map " + mapDataPath + " initialized successfully!");
    }

    /// <summary>
    /// 卸载当前地图
    /// </summary>
    public static void Obf_TU()
    {
        // Dynamic groups, masks and air walls are cleared while _sceneSpace still exists, so that
        // ClearDynamic can still be called on it.
        Obf_YU();
        // Destroys the debug view, which was bound to the old space.
        ClearDebugPath();
        // Both waypoint maps are cleared together so that id lookups and reverse lookups stay in
        // step.
        WayPointID2DataMap.Clear();
        WayPointData2IDMap.Clear();
        _sceneSpace = null;
        m_currentSceneDataName = "";
    }

    /// <summary>
    /// 获取指定位置的最高可行走高度
    /// </summary>
    public static float Obf_uU(float x, float z)
    {
        // Coordinates are truncated toward zero by the int cast, so x = -0.5 lands in cell 0.
        // Obf_VU floors instead and would use cell -1.
        if (_sceneSpace != null && _sceneSpace.GetHighestWalkHeight(null, new RoSceneSpace.IntVector2((int)x, (int)z), out float height))
            return height;
        return Obf_aQ;
    }

    /// <summary>
    /// 获取高质量高度（不依赖格子数据）
    /// </summary>
    public static float Obf_UU(Vector3 worldPos, bool flag = true)
    {
        // With flag set, the nearly-walk height is written into the position and refined by
        // GetSmoothWalkPos, which may change it. With flag clear, the raw nearly-walk height is
        // returned.
        var pos = worldPos.ToSpacePosition();
        if (_sceneSpace != null && _sceneSpace.GetNearlyWalkHeight(null, pos, out float height))
        {
            if (flag)
            {
                pos.Height = height;
                pos = _sceneSpace.GetSmoothWalkPos(pos);
                return pos.Height;
            }
            else {
                return height;
            }
        }
        return Obf_aQ;
    }

    /// <summary>
    /// 检查世界坐标是否可行走
    /// </summary>
    public static bool Obf_vU(Vector3 worldPos)
    {
        var pos = CoordinateSpaceExtensions.ToSpacePosition(worldPos);
        // The height found is discarded, so only the walkable test matters here.
        if (_sceneSpace != null && _sceneSpace.IsWalkable(null, pos, out float height))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查浮点坐标是否属于可行走范围
    /// </summary>
    /// <param name="x">浮点x</param>
    /// <param name="z">浮点z</param>
    /// <returns></returns>
    public static bool Obf_VU(float x, float z)
    {
        // Floors both coordinates, so 3.9 and -0.1 give cells 3 and -1. Any walk height in the
        // cell counts as walkable.
        if (_sceneSpace != null && _sceneSpace.GetHighestWalkHeight(null, RoSceneSpace.IntVector2.Floor(x, z), out float height))
            return true;
        return false;
    }

    /// <summary>
    /// 获取指定位置所在格子的基础地表高度
    /// </summary>
    public static float Obf_wU(float x, float z)
    {
        // With no map loaded, the null-conditional chain falls back to Obf_aQ. The coordinates are
        // floored to a cell as in Obf_VU.
        return _sceneSpace?.GetBaseHeight(Mathf.FloorToInt(x), Mathf.FloorToInt(z)) ?? Obf_aQ;
    }

    /// <summary>
    /// 检查是否可以直线到达目标位置
    /// </summary>
    /// <param name="src_Pos">起点位置</param>
    /// <param name="tar_Pos">目标位置</param>
    /// <returns>是否可以直线到达</returns>
    public static bool Obf_WU(Vector3 src_Pos, Vector3 tar_Pos, out float x, out float z, out float height)
    {
        if (_sceneSpace != null)
        {
            SpacePosition out_pos = default;
            // out_pos receives where the straight walk stopped, whether or not the target was
            // reached. The outputs take its X, Z and Y in that order.
            bool reached = _sceneSpace.DirectWalkFromTo(null, src_Pos.ToSpacePosition(), tar_Pos.ToSpacePosition(), ref out_pos, 1, false);
            x = out_pos.X;
            z = out_pos.Z;
            height = out_pos.Y;
            return reached;
        }
        x = src_Pos.x;
        z = src_Pos.y;
        height = src_Pos.z;
        return false;
    }

    /// <summary>
    ///  检查是否可以直线到达目标位置
    /// </summary>
    /// <param name="src_Pos">起点位置</param>
    /// <param name="tar_Pos">目标位置</param>
    /// <param name="channel">角色id</param>
    /// <returns>是否可以直线到达</returns>
    public static bool Obf_xU(Vector3 src_Pos, Vector3 tar_Pos, int channel)
    {
        if (_sceneSpace != null)
            return _sceneSpace.CheckInDirectPassFromTo(null, src_Pos.ToSpacePosition(), tar_Pos.ToSpacePosition(), channel);
        return false;
    }

    /// <summary>
    /// 沿直线通过，返回是否被阻挡以及停下的位置
    /// </summary>
    public static bool Obf_XU(Vector3 src_Pos, Vector3 tar_Pos, int channel, out float x, out float z, out float height)
    {
        if (_sceneSpace != null)
        {
            SpacePosition result = default;
            // The result is inverted: true means the pass was blocked. result holds where the pass
            // stopped.
            bool passed = _sceneSpace.DirectPassFromTo(null, src_Pos.ToSpacePosition(), tar_Pos.ToSpacePosition(), channel, ref result, true, 0f, false);
            x = result.X;
            z = result.Z;
            height = result.Y;
            return !passed;
        }
        x = tar_Pos.x;
        z = tar_Pos.y;
        height = tar_Pos.z;

        return false;
    }

    /// <summary>
    /// 在指定位置周边搜索可行走的位置
    /// </summary>
    public static bool Obf_yU(Vector3 rVec_Pos, int arg_1, out Vector3 rVec_uRet, int hecto = 0)
    {
        if (_sceneSpace == null)
        {
            rVec_uRet = rVec_Pos;
            return false;
        }
        // The lambda captures height and overwrites it on each successful probe. After the search
        // it holds the height of the last accepted point, or the input y if none was accepted.
        var height = rVec_Pos.y;
        System.Numerics.Vector2 result = default;
        // Searches around the planar start using hecto and arg_1 as the two integer arguments,
        // with a step of 1, the map rectangle as bounds and a limit of 10000. A probe accepts a
        // point that has a nearly-walk height near the current height.
        bool found = SpaceCommon.SearchAround(rVec_Pos.ToSpacePosition().Pos2D, hecto, arg_1, 1f, (point) =>
        {
            if (_sceneSpace.GetNearlyWalkHeight(null, new SpacePosition(point, height), out float y))
            {
                height = y;
                return true;
            }
            return false;
        }, ref result, System.Numerics.Vector2.Zero, new System.Numerics.Vector2(_sceneSpace.Width, _sceneSpace.Height), 10000);
        // The planar result goes back into x and z, with the probed height in y.
        rVec_uRet = new Vector3(result.X, height, result.Y);
        return found;
    }

    #endregion

    //动态障碍物管理

    /// <summary>
    /// 清理全部动态阻挡数据
    /// </summary>
    public static void Obf_YU()
    {
        // Clears the C# caches before the space's own dynamic data. Each step copes with no map
        // being loaded.
        ClearDynamicMasks();
        ClearAirWalls();
        _sceneSpace?.ClearDynamic();
    }

    /// <summary>
    /// 获取当前地图尺寸
    /// </summary>
    public static Vector2 Obf_zU()
    {
        if (_sceneSpace == null) return Vector2.zero;
        // Width and Height are the map size in cells, as used by the bounds checks elsewhere.
        return new Vector2(_sceneSpace.Width, _sceneSpace.Height);
    }

    #region guide

    // guide场景检查角色的位置是否可以站立
    public static bool Obf_ZU(string mapName, float x, float z)
    {
        // Flooring only. No clamping is done, so the cell goes straight to ReadGridWalkHeight.
        return CheckMapWalkable(mapName, Mathf.FloorToInt(x), Mathf.FloorToInt(z));
    }

    /// <summary>
    /// 搜索地图上的可行走位置
    /// </summary>
    /// <param name="mapName"></param>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <param name="result_x"></param>
    /// <param name="result_z"></param>
    /// <param name="result_y"></param>
    /// <returns></returns>
    public static unsafe bool Obf_av(string mapName, float x, float z, out float result_x, out float result_z,
        out float result_y)
    {
        // Outputs default to the input position with height Obf_aQ, so every failure hands back
        // the original coordinates.
        result_x = x;
        result_y = Obf_aQ;
        result_z = z;

        if (string.IsNullOrEmpty(mapName))
        {
            SpaceLog.Error("[SearchMapWalkable] mapName is null or empty!");
            return false;
        }

        // 把data对替换为_dynamicmapdata.bytes
        if (!mapName.Contains("_dynamicmapdata.bytes"))
        {
            // Same name mapping as LoadSpaceDirect, so guide queries read the same dynamic map
            // file.
            mapName = mapName.Replace("data.bytes", "_dynamicmapdata.bytes");
        }

        FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(mapName);
        if (filePtrInfo == null)
        {
            SpaceLog.Error("[SearchMapWalkable] Failed to open file: " + mapName);
            return false;
        }
        SpaceLog.Debug(string.Format("[SearchMapWalkable] Opened file: {0} for searching walkable position near ({1}, {2})", mapName, x, z));

        try
        {
            // 分配足够大的缓冲区读取MapHeadInfo
            IntPtr mapHeadInfoBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(8192);
            // 8192 bytes is the largest header this path accepts. The size check below rejects
            // anything larger before the full header is read into the buffer.
            try
            {
                // 读取MapHeadSize
                int mapHeadSizeBytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, mapHeadInfoBuffer, 4);
                // The first 4 bytes read from the freshly opened handle give the header size.
                if (mapHeadSizeBytesRead != 4)
                {
                    SpaceLog.Error("[SearchMapWalkable] Failed to read MapHeadSize!");
                    return false;
                }

                // 解析mapHeadSize
                int mapHeadInfoSize = System.Runtime.InteropServices.Marshal.ReadInt32(mapHeadInfoBuffer);
                // Marshal.ReadInt32 reads the value in the platform's byte order. Zero, negative
                // or oversized values stop the search.
                if (mapHeadInfoSize <= 0 || mapHeadInfoSize > 8192)
                {
                    SpaceLog.Error(string.Format("[SearchMapWalkable] Invalid MapHeadSize:{0}!", mapHeadInfoSize));
                    return false;
                }

                // 读取完整的MapHeadInfo
                FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset, 0);
                // The header is re-read from StartOffset including the size field, so a size of
                // 120 means 120 bytes counted from the size field itself.
                int headInfoBytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, mapHeadInfoBuffer, mapHeadInfoSize);
                if (headInfoBytesRead != mapHeadInfoSize)
                {
                    SpaceLog.Error("[SearchMapWalkable] Failed to read MapHeadInfo!");
                    return false;
                }

                Obf_I.BlockNavMapHead mapHeadInfo = new Obf_I.BlockNavMapHead();
                int mapHeadInfoActualSize = 0;
                mapHeadInfo.Serialize((byte*)mapHeadInfoBuffer.ToPointer(), ref mapHeadInfoActualSize, false);

                // 验证解析是否正确
                if (mapHeadInfoActualSize != mapHeadInfoSize)
                {
                    // Serialize must consume exactly the declared size. Otherwise the block
                    // offsets cannot be relied on and no cell is read.
                    SpaceLog.Error(string.Format("[SearchMapWalkable] MapHeadInfo size mismatch! expected:{0}, actual:{1}", mapHeadInfoSize, mapHeadInfoActualSize));
                    return false;
                }
                SpaceLog.Debug(string.Format("[SearchMapWalkable] MapHeadInfo: {0}", mapHeadInfo));

                // 检查初始位置是否可行走
                int baseGridX = x < 0 ? 0 : (x >= mapHeadInfo.Width ? mapHeadInfo.Width - 1 : Mathf.FloorToInt(x));
                int baseGridZ = z < 0 ? 0 : (z >= mapHeadInfo.Height ? mapHeadInfo.Height - 1 : Mathf.FloorToInt(z));

                // 首先检查初始位置
                if (ReadGridWalkHeight(mapHeadInfo, filePtrInfo, mapHeadInfoActualSize, baseGridX, baseGridZ, out float initialY))
                {
                    result_x = baseGridX;
                    result_y = initialY;
                    result_z = baseGridZ;
                    return true;
                }

                // 按距离原点的距离排序，逐步向外扩展搜索
                int current_spiral_radius = 1;
                // Rings of radius 1 to 10 around the start. Ring r covers only the border of the
                // (2r+1) by (2r+1) square, 8r cells, so at most 440 more cells are tried, each
                // with its own seek and read.
                int max_spiral_radius = 10; // 最大搜索半径
                while (current_spiral_radius <= max_spiral_radius)
                {
                    // 使用螺旋式向外搜索
                    for (int dx = -current_spiral_radius; dx <= current_spiral_radius; dx++)
                    {
                        for (int dz = -current_spiral_radius; dz <= current_spiral_radius; dz++)
                        {
                            // Border test. Inside a ring the order is dx, then dz, not true
                            // distance, so the first walkable border cell found wins even if a
                            // nearer one comes later.
                            if (Mathf.Abs(dx) == current_spiral_radius || Mathf.Abs(dz) == current_spiral_radius)
                            {
                                int gridX = baseGridX + dx;
                                int gridZ = baseGridZ + dz;

                                // Ring cells off the map are skipped, which can happen near edges
                                // because the start was only clamped.
                                if (gridX >= 0 && gridX < mapHeadInfo.Width && gridZ >= 0 &&
                                    gridZ < mapHeadInfo.Height)
                                {
                                    if (ReadGridWalkHeight(mapHeadInfo, filePtrInfo, mapHeadInfoActualSize, gridX, gridZ, out float y))
                                    {
                                        result_x = gridX;
                                        result_y = y;
                                        result_z = gridZ;
                                        return true;
                                    }
                                }
                            }
                        }
                    }

                    current_spiral_radius += 1;
                }

                // Reached after radius 10 with nothing walkable. The outputs still hold the input
                // coordinates and Obf_aQ.
                SpaceLog.Warn(string.Format("[SearchMapWalkable] No walkable position found near ({0}, {1}) in map {2}", x, z, mapName));
                return false;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(mapHeadInfoBuffer);
            }
        }
        finally
        {
            UT_ResourceLoadManager.Instance.CloseFile(mapName);
        }
    }

    /// <summary>
    /// 检查指定坐标是否可以站立（包含地形和空中墙）
    /// </summary>
    /// <param name="mapName">地图名称</param>
    /// <param name="gridX">格子X坐标</param>
    /// <param name="gridZ">格子Z坐标</param>
    /// <returns>是否可以站立</returns>
    static unsafe bool CheckMapWalkable(string mapName, int gridX, int gridZ)
    {
        // 把data对替换为_dynamicmapdata.bytes
        if (!mapName.Contains("_dynamicmapdata.bytes"))
        {
            mapName = mapName.Replace("data.bytes", "_dynamicmapdata.bytes");
        }

        // Same open, header read and validation as Obf_av, then a single cell test.
        FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(mapName);
        if (filePtrInfo == null)
        {
            SpaceLog.Error("[CheckMapWalkable] filePtr is null! fileName:" + mapName);
            return false;
        }

        try
        {
            // 分配足够大的缓冲区读取MapHeadInfo
            IntPtr mapHeadInfoBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(8192);
            // The buffer is freed in the finally below, and the file is closed in the outer
            // finally.
            try
            {
                // 读取MapHeadSize
                int mapHeadSizeBytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, mapHeadInfoBuffer, 4);
                if (mapHeadSizeBytesRead != 4)
                {
                    SpaceLog.Error("[CheckMapWalkable] Failed to read MapHeadSize!");
                    return false;
                }

                // 解析mapHeadSize
                int mapHeadInfoSize = System.Runtime.InteropServices.Marshal.ReadInt32(mapHeadInfoBuffer);
                if (mapHeadInfoSize <= 0 || mapHeadInfoSize > 8192)
                {
                    SpaceLog.Error(string.Format("[CheckMapWalkable] Invalid MapHeadSize:{0}!", mapHeadInfoSize));
                    return false;
                }

                // 读取完整的MapHeadInfo
                FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset, 0);
                int headInfoBytesRead = FileStreamNI.ReadFile(filePtrInfo.FilePtr, mapHeadInfoBuffer, mapHeadInfoSize);
                if (headInfoBytesRead != mapHeadInfoSize)
                {
                    SpaceLog.Error("[CheckMapWalkable] Failed to read MapHeadInfo!");
                    return false;
                }

                Obf_I.BlockNavMapHead mapHeadInfo = new Obf_I.BlockNavMapHead();
                int mapHeadInfoActualSize = 0;
                mapHeadInfo.Serialize((byte*)mapHeadInfoBuffer.ToPointer(), ref mapHeadInfoActualSize, false);

                // 验证解析是否正确
                if (mapHeadInfoActualSize != mapHeadInfoSize)
                {
                    SpaceLog.Error(string.Format("[CheckMapWalkable] MapHeadInfo size mismatch! expected:{0}, actual:{1}", mapHeadInfoSize, mapHeadInfoActualSize));
                    return false;
                }

                // 检查是否可以站立
                if (ReadGridWalkHeight(mapHeadInfo, filePtrInfo, mapHeadInfoActualSize, gridX, gridZ, out float height))
                {
                    // The height found is not used, only whether any walkable layer exists at the
                    // cell.
                    return true;
                }
                return false;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(mapHeadInfoBuffer);
            }
        }
        finally
        {
            UT_ResourceLoadManager.Instance.CloseFile(mapName);
        }
    }
    #endregion
    #region 空气墙管理
    // 空气墙点数据的缓存
    static readonly Dictionary<int, List<SpacePosition>> _airWallPoints = new Dictionary<int, List<SpacePosition>>();

    /// <summary>
    /// 同步空气墙点数据到场景空间
    /// </summary>
    /// <param name="groupId">空气墙组id</param>
    /// <param name="arg">点数据表</param>
    /// <param name="force_override">是否强制覆盖</param>
    public static void Obf_bv(int groupId, XLua.LuaTable arg, bool force_override = false)
    {
        // A null table changes nothing, not even an existing group.
        if (arg == null) return;
        // Without force_override, an existing group's points are kept and the call returns after
        // logging. With it, a fresh list replaces the old one.
        if (!_airWallPoints.TryGetValue(groupId, out var list) || force_override)
        {
            list = new List<SpacePosition>();
            _airWallPoints[groupId] = list;
        }
        else
        {
            SpaceLog.Debug(string.Format("[SyncAirWallPoints] Air wall positions already exist for group ID:{0}, overriding with new data.", groupId));
            return;
        }
        int itemCount = arg.Length;
        // Lua arrays are 1-based, so indexes run from 1 to Length. Null rows are skipped, and each
        // row's x, y and z fields are converted through ToSpacePosition.
        for (int i = 1; i <= itemCount; i++)
        {
            // Each row table is disposed after reading, which releases its Lua reference.
            using (var recordData = arg.Get<int, XLua.LuaTable>(i))
            {
                if (recordData != null)
                {
                    float x = recordData.Get<float>("x");
                    float y = recordData.Get<float>("y");
                    float z = recordData.Get<float>("z");
                    list.Add(new Vector3(x, y, z).ToSpacePosition());
                }
            }
        }
    }

    public static void Obf_Bv(int groupId, int blockLevel)
    {
        if (_sceneSpace == null)
        {
            SpaceLog.Error("[AddAirWall] Scene space is not initialized!");
            return;
        }
        if (!_airWallPoints.TryGetValue(groupId, out var list))
        {
            SpaceLog.Error(string.Format("[AddAirWall] No air wall positions found for group ID:{0}", groupId));
            return;
        }
        // 已用相同groupId添加过的空气墙直接启用
        var group = _sceneSpace.GetGroup((uint)groupId);
        if (group != null)
        {
            SpaceLog.Debug(string.Format("[AddAirWall] Group ID:{0} already exists.", groupId));
            _sceneSpace.SetDynamicGroupEnable((uint)groupId, true);
        }
        else
        {
            // 添加空气墙数据到场景空间（由于此处新增的阻挡数据会被当成静态数据的，所以直接添加到动态数据中）
            _sceneSpace.AddDynamic((uint)groupId, null, list, null, blockLevel, null);
        }
        // Enabling runs on both branches, so a newly added group is active at once.
        _sceneSpace.SetDynamicGroupEnable((uint)groupId, true);
        SpaceLog.Debug(string.Format("[AddAirWall] Added air wall with group ID:{0}, block level:{1}, point count:{2}", groupId, blockLevel, list.Count));
    }

    /// <summary>
    /// 移除空气墙
    /// </summary>
    /// <param name="groupId"></param>
    public static void Obf_cv(int groupId)
    {
        if (_sceneSpace == null)
        {
            return;
        }
        // Removes the group from the space but keeps its points in _airWallPoints, so Obf_Bv can
        // add it again later.
        _sceneSpace.RemoveGroup((uint)groupId);

        SpaceLog.Debug(string.Format("[RemoveAirWall] Removed air wall with group ID:{0}", groupId));
    }

    // 空气墙特效启用的缓存
    static readonly Dictionary<int, PF_AStar.GridReplacer> _airWallEffects = new Dictionary<int, PF_AStar.GridReplacer>();

    /// <summary>
    /// 添加空气墙的显示特效
    /// </summary>
    /// <param name="groupId"></param>
    public static void Obf_Cv(int groupId)
    {
        if (!_airWallPoints.TryGetValue(groupId, out var list))
        {
            SpaceLog.Error(string.Format("[ShowAirWallEffect] No air wall positions found for group ID:{0}", groupId));
            return;
        }
        if (_airWallEffects.ContainsKey(groupId)) return;

        var gridReplacer = new PF_AStar.GridReplacer();
        // The group id is truncated to ushort, so id 65537 becomes 1.
        gridReplacer.m_iUsId = (ushort)groupId;
        foreach (var point in list)
        {
            // Each point's X and Y are truncated to int grid coordinates.
            gridReplacer.AddReplacerData((int)point.X, (int)point.Y, false, 0, 0);
        }
        // The replacer is cached only after being enabled, so Obf_dv and Obf_Dv act only on groups
        // shown here.
        SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.EnableReplacer(gridReplacer);
        _airWallEffects[groupId] = gridReplacer;
        SpaceLog.Debug(string.Format("[ShowAirWallEffect] Shown air wall effect for group ID:{0}", groupId));
    }

    /// <summary>
    /// 隐藏空气墙的显示特效
    /// </summary>
    /// <param name="groupId"></param>
    public static void Obf_dv(int groupId)
    {
        if (_airWallEffects.TryGetValue(groupId, out var gridReplacer))
        {
            SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.DisableReplacer(gridReplacer);
            _airWallEffects.Remove(groupId);
            SpaceLog.Debug(string.Format("[HideAirWallEffect] Hidden air wall effect for group ID:{0}", groupId));
        }
    }

    /// <summary>
    /// 设置空气墙要使用的材质
    /// </summary>
    /// <param name="groupId"></param>
    /// <param name="matId"></param>
    public static void Obf_Dv(int groupId, int matId)
    {
        if (_airWallEffects.TryGetValue(groupId, out var gridReplacer))
        {
            SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.SetReplacerMatId(gridReplacer, matId);
            SpaceLog.Debug(string.Format("[SetAirWallMatId] Set air wall mat id to {0} for group ID:{1}", matId, groupId));
        }
    }

    /// <summary>
    /// 移除全部空气墙
    /// </summary>
    static void ClearAirWalls()
    {
        // 隐藏全部空气墙
        if (SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance != null)
        {
            // Effects are disabled only if the controller still exists. Both dictionaries are
            // cleared either way.
            foreach (var gridReplacer in _airWallEffects.Values)
            {
                SingletonMonoBehaviour<SceneAirWallEfffectController>.Instance.DisableReplacer(gridReplacer);
            }
        }
        // 清空列表
        _airWallEffects.Clear();
        _airWallPoints.Clear();
    }
    #endregion

    #region 空地障测试

    /// <summary>
    /// Created lazily and bound to the space current at creation. Obf_fv hides and drops it, and
    /// ClearDebugPath destroys its objects.
    /// </summary>
    static SceneSpaceDebugView _pathVisualizer = null;
    // 空地障可视化
    public static void Obf_Ev()
    {
        if (_sceneSpace == null)
            return;
        // Reused across calls, so a view made before a map switch would still refer to the old
        // space if ClearDebugPath had not run.
        if (_pathVisualizer == null)
            _pathVisualizer = new SceneSpaceDebugView(_sceneSpace);
        _pathVisualizer.Show();
    }

    /// <summary>
    /// 移除空地障可视化
    /// </summary>
    public static void Obf_fv()
    {
        _pathVisualizer?.Hide();
        _pathVisualizer = null;
    }

    static void DrawDebugPath(List<SpacePosition> rawPath, Color color, float height = 10f, float xOffset = 0f, float zOffset = 0f, float dirOffset = 0)
    {
        if (_pathVisualizer == null)
            _pathVisualizer = new SceneSpaceDebugView(_sceneSpace);
        // The offsets are packed into a Vector3 in the order xOffset, zOffset, dirOffset.
        _pathVisualizer.MarkPath(rawPath, color, height, new Vector3(xOffset, zOffset, dirOffset));
    }

    static void ClearDebugPath()
    {
        _pathVisualizer?.DestroyAll();
        _pathVisualizer = null;
    }

    #endregion
    #region 动态阻挡遮罩管理

    // 缓存相关数据
    static readonly Dictionary<string, SpaceWalkableRectMaskData> _dynamicMaskCache = new Dictionary<string, SpaceWalkableRectMaskData>();
    /// <summary>
    /// Group ids per mask file. When the last id of a file is removed, the file's cached mask is
    /// dropped too.
    /// </summary>
    static readonly Dictionary<string, List<int>> _dynamicMaskGroups = new Dictionary<string, List<int>>();

    // 添加动态玩法遮罩
    public static void Obf_Gv(int groupId, Vector3 centerPos, float faceAngle, string filePath)
    {
        if (_sceneSpace == null)
        {
            SpaceLog.Error("[AddDynamicMask] Scene space is not initialized!");
            return;
        }
        // 先转换为全小写，防止Windows不区分大小写，比如本来是MapData，读出来变成了MapData/mapdata
        filePath = filePath.ToLower();

        // 没有GroupId转换过程，直接使用
        if (_dynamicMaskCache.TryGetValue(filePath, out var rectMask))
        {
            // A cached mask is applied at once and synchronously.
            ApplyDynamicMask(groupId, centerPos, faceAngle, filePath, rectMask);
        }
        else
        {
            // 上下文底下是传入的GroupId
            var requestSpace = _sceneSpace;
            // requestSpace captures the current space, so a load that finishes after a map switch
            // is dropped instead of being applied to the new map.
            LoadDynamicRectMask(filePath, (loadedMask) => {
                if (_sceneSpace != requestSpace)
                {
                    SpaceLog.Warn("[AddDynamicMask] Scene space changed before mask loaded: " + filePath);
                    return;
                }
                if (loadedMask == null)
                {
                    SpaceLog.Error("[AddDynamicMask] Failed to load dynamic rect mask: " + filePath);
                    return;
                }
                // Cached on the first successful load. Two requests for the same uncached file
                // each start a load, and the later result overwrites the entry.
                _dynamicMaskCache[filePath] = loadedMask;
                ApplyDynamicMask(groupId, centerPos, faceAngle, filePath, loadedMask);
            });
        }
    }

    static void ApplyDynamicMask(int groupId, Vector3 centerPos, float faceAngle, string filePath, SpaceWalkableRectMaskData rectMask)
    {
        if (!_dynamicMaskGroups.TryGetValue(filePath, out var groupIdList))
        {
            groupIdList = new List<int>();
            _dynamicMaskGroups[filePath] = groupIdList;
        }
        // A group id may appear only once per file. Duplicates are logged and ignored.
        if (groupIdList.Contains(groupId))
        {
            SpaceLog.Warn(string.Format("[AddDynamicMask] Group ID:{0} already exists in mask file: {1}", groupId, filePath));
            return;
        }
        groupIdList.Add(groupId);
        // CreateDynamicData places the mask at the converted centre, rotated by faceAngle, and
        // returns the point data and block info that AddDynamic takes.
        rectMask.CreateDynamicData(
            _sceneSpace,
            centerPos.ToSpacePosition(),
            faceAngle,
            out var staticPointData,
            out var blockInfo,
            true
        );
        // Masks are added with block level 0, whereas air walls pass their own level.
        _sceneSpace.AddDynamic((uint)groupId, staticPointData, null, blockInfo, 0, null);
        _sceneSpace.SetDynamicGroupEnable((uint)groupId, true);
        SpaceLog.Debug(string.Format("[AddDynamicMask] Added dynamic mask: {0} with group ID:{1} at ({2}, {3}, {4}) with face angle:{5}",
            filePath, groupId, centerPos.x, centerPos.y, centerPos.z, faceAngle));
    }

    // 移除动态玩法遮罩
    public static void Obf_Hv(int groupId)
    {
        // 搜索groupId在哪个文件中
        string filePathFound = null;
        List<int> groupIdListFound = null;
        // Linear search over all mask files. The first list containing the id wins.
        foreach (var kvp in _dynamicMaskGroups)
        {
            if (kvp.Value.Contains(groupId))
            {
                filePathFound = kvp.Key;
                groupIdListFound = kvp.Value;
                break;
            }
        }
        if (filePathFound != null)
        {
            // The group is removed from the space if one exists, but the id is dropped from the
            // bookkeeping regardless.
            _sceneSpace?.RemoveGroup((uint)groupId);
            groupIdListFound.Remove(groupId);
            SpaceLog.Debug(string.Format("[RemoveDynamicMask] Removed dynamic mask: {0} with group ID:{1}", filePathFound, groupId));
            // The last id of a file frees its cached mask, so the next use of that file loads it
            // again.
            if (groupIdListFound.Count == 0)
            {
                _dynamicMaskGroups.Remove(filePathFound);
                _dynamicMaskCache.Remove(filePathFound);
                SpaceLog.Debug("[RemoveDynamicMask] Cleared dynamic mask cache: " + filePathFound);
            }
        }
    }

    static void AsyncLoadBytes(string path, Action<byte[]> callback)
    {
        // Asynchronous. The callback later receives the bytes, or null when the handle is missing
        // or the asset is not a byte array.
        Singleton<NewResourceManager>.Instance.AsyncLoadAsset(path, (ResHandle assetHandle) =>
        {
            if (assetHandle == null)
            {
                SpaceLog.Error("[AsyncLoadBytes] Failed to load asset: " + path);
                callback(null);
                return;
            }
            byte[] file_data = assetHandle.Asset as byte[];
            if (file_data == null)
            {
                SpaceLog.Error("[AsyncLoadBytes] Failed to get asset: " + path);
                callback(null);
                return;
            }
            SpaceLog.Debug(string.Format("[AsyncLoadBytes] Loaded asset: {0} with size {1} bytes", path, file_data.Length));
            callback(file_data);
        });
    }

    static void LoadDynamicRectMask(string path, Action<SpaceWalkableRectMaskData> callback)
    {
        AsyncLoadBytes(path, (file_data) =>
        {
            if (file_data == null)
            {
                GS_Debug.LogFormat(LogType.Error, false, "模型格子数据加载失败1:" + path + " Error!!!");
                callback(null);
                return;
            }

            // Parses the bytes as a MapProto.SurfaceMaskData message, whose node list supplies one
            // height per mask cell.
            MapProto.SurfaceMaskData parser = MapProto.SurfaceMaskData.Parser.ParseFrom(file_data);
            if (parser == null)
            {
                GS_Debug.LogFormat(LogType.Error, false, "模型格子数据加载失败2:" + path + " Error!!!");
                callback(null);
                return;
            }
            // One height per node. Nodes with an invalid height or not walkable get -10000, far
            // below Obf_Zq. Others convert from hundredths, so 350 becomes 3.5.
            float[] heights = new float[parser.NodeDatas.Count];
            for (int i = 0; i < heights.Length; ++i)
            {
                MapProto.MaskNodeData nodeData = parser.NodeDatas[i];
                if (!nodeData.BHeightValid || nodeData.BWalkAble == false)
                {
                    heights[i] = -10000; // 不可行走
                    continue;
                }
                heights[i] = nodeData.Height * 0.01f; // 无单位的格子高度
            }
            SpaceLog.Debug(string.Format("[LoadDynamicRectMask] Loaded dynamic rect mask: {0} with size {1}x{2}", path, parser.XLength, parser.ZLength));
            // The mask is XLength by ZLength cells with the stated centre, and the heights are
            // passed in node order.
            var rectMask = new SpaceWalkableRectMaskData(parser.XLength, parser.ZLength, new System.Numerics.Vector2(parser.CenterX, parser.CenterZ), heights);
            callback(rectMask);
        });
    }

    // 清除所有动态遮罩缓存
    static void ClearDynamicMasks()
    {
        // Clears only the C# caches. The groups themselves are removed from the space by
        // ClearDynamic in Obf_YU.
        _dynamicMaskCache.Clear();
        _dynamicMaskGroups.Clear();
        SpaceLog.Debug("[ClearDynamicMasks] Cleared all dynamic mask caches.");
    }
    #endregion

    #region 寻路和探路相关

    /// <summary>
    /// 寻找两点间的路径，结果写入路径数据访问器
    /// </summary>
    /// <param name="fromWorldPos">起点</param>
    /// <param name="toWorldPos">终点</param>
    /// <param name="step">查找最大可达终点的步长</param>
    public static void Obf_Jv(Vector3 fromWorldPos, Vector3 toWorldPos, float step = 0.1f)
    {
        // Even with no map, an empty result with count 0 is written, so Lua does not read the
        // previous path.
        if (_sceneSpace == null)
        {
            _setSharedPath(null);
            return;
        }
        var from = fromWorldPos.ToSpacePosition();
        SpacePosition to;
        // 找到沿to的方向最大可达点，wayPointAStarFindPath需要保证终点可达
        if (step <= 0)
        {
            to = toWorldPos.ToSpacePosition();
        }
        else
        {
            // When step > 0, the goal is first replaced by the farthest point reachable toward it,
            // sampled at that step. If none is found the result is an empty path. A step of 0 or
            // less uses the goal as given.
            to = from;
            if (!_sceneSpace.FindMaxReachEnd(null, from, toWorldPos.ToSpacePosition(), ref to, step))
            {
                _setSharedPath(null);
                return;
            }
        }

        List<SpacePosition> fullPath;

        var direction = to - from;
        // Square2D under 2500 means a planar distance under 50, and only then is A* tried first,
        // with limits 1000 and 20000. Points (30, 40) apart give 900 + 1600 = 2500, which is not
        // under 2500, so they go straight to waypoints.
        if (direction.Square2D < 2500)
        {
            if (_sceneSpace.AStarFindPath(null, from, to, out var path, false, 1000, 20000))
            {
                // The A* path is smoothed and its corners pulled in. Passing the count as
                // part_detail_start flags every point 0, meaning detailed.
                var path2 = _sceneSpace.SmoothPathShortest(null, path);
                _offsetPathToWalkable(path2);
                _setSharedPath(path2, path2.Count);
                return;
            }
        }

        var partWayPointPath = _sceneSpace.CreatePathByWayPoints(from, to);
        // StartFindPath(5) fills WayPoints and a detailed path for the first part of the route.
        // Both must be non-empty for a result.
        partWayPointPath.StartFindPath(5);
        if (partWayPointPath.WayPoints != null && partWayPointPath.WayPoints.Count > 0 &&
            partWayPointPath.PartDetailPath != null && partWayPointPath.PartDetailPath.Count > 0)
        {
            List<SpacePosition> detailPath = new List<SpacePosition>(partWayPointPath.PartDetailPath);
            var path8_1 = _sceneSpace.SmoothPathShortest(null, detailPath);
            _offsetPathToWalkable(path8_1);
            // If the detailed part stops before the last waypoint, it is cut to half its length
            // and the remaining waypoints from PartDetailEndPointIdx on are appended as coarse
            // points. For example, 4 kept points plus waypoints 2 to 5 give flags 0,0,0,0,1,2,3,4.
            if (partWayPointPath.PartDetailEndPointIdx < partWayPointPath.WayPoints.Count - 1)
            {
                _cutHalfPath(path8_1);
                fullPath = new List<SpacePosition>(path8_1);
                for (int i = partWayPointPath.PartDetailEndPointIdx; i < partWayPointPath.WayPoints.Count; i++)
                    fullPath.Add(partWayPointPath.WayPoints[i]);
                _setSharedPath(fullPath, path8_1.Count);
            }
            else
            {
                _setSharedPath(path8_1, path8_1.Count);
            }
        }
        else
        {
            // Any failure of the waypoint route also writes an empty path.
            _setSharedPath(null);
        }
    }

    /// <summary>
    /// 获取两点间路径的距离
    /// </summary>
    /// <param name="fromWorldPos"></param>
    /// <param name="toWorldPos"></param>
    public static float Obf_kv(Vector3 fromWorldPos, Vector3 toWorldPos)
    {
        if (_sceneSpace == null)
        {
            // -1 marks no map or no route, while 0 comes from a path shorter than two points.
            return -1;
        }
        var from = fromWorldPos.ToSpacePosition();
        var to = toWorldPos.ToSpacePosition();

        var distance_dir = to - from;
        if (distance_dir.Square2D < 2500)
        {
            // Here A* is called with true where Obf_Jv passes false, and the path is not smoothed
            // before corners are pulled.
            if (_sceneSpace.AStarFindPath(null, from, to, out var path, true, 1000, 20000))
            {
                _offsetPathToWalkable(path);
                return CalculatePathLength(path);
            }
        }

        var partWayPointPath = _sceneSpace.CreatePathByWayPoints(from, to);
        // The two extra true arguments and null are passed as given, and they differ from the call
        // in Obf_Jv.
        partWayPointPath.StartFindPath(5, null, true, true);
        if (partWayPointPath.WayPoints != null && partWayPointPath.WayPoints.Count > 0 &&
           partWayPointPath.PartDetailPath != null && partWayPointPath.PartDetailPath.Count > 0)
        {
            List<SpacePosition> detailPath = new List<SpacePosition>(partWayPointPath.PartDetailPath);
            _offsetPathToWalkable(detailPath);

            // The length includes the halved detail path and straight segments through the
            // remaining waypoints, including the jump from the cut point to the first appended
            // waypoint.
            if (partWayPointPath.PartDetailEndPointIdx < partWayPointPath.WayPoints.Count - 1)
            {
                _cutHalfPath(detailPath);
                for (int i = partWayPointPath.PartDetailEndPointIdx; i < partWayPointPath.WayPoints.Count; i++)
                    detailPath.Add(partWayPointPath.WayPoints[i]);
                return CalculatePathLength(detailPath);
            }
            else
            {
                return CalculatePathLength(detailPath);
            }
        }
        return -1;
    }

    /// <summary>
    /// 计算路径长度（使用xy坐标，忽略高度差异）
    /// </summary>
    /// <param name="path">路径点列表</param>
    /// <returns>路径长度</returns>
    static float CalculatePathLength(List<SpacePosition> path)
    {
        // Fewer than two points give 0. Otherwise Distance2D is summed between neighbours, so
        // (0,0), (3,4), (3,10) gives 5 + 6 = 11.
        if (path == null || path.Count < 2) return 0f;

        float totalLength = 0f;
        for (int i = 1; i < path.Count; i++)
        {
            totalLength += path[i].Distance2D(path[i - 1]);
        }
        return totalLength;
    }

    /// <summary>
    /// 将路径转换为字符串格式（忽略高度差异）
    /// </summary>
    /// <param name="path">路径点列表</param>
    /// <returns>路径字符串表示</returns>
    static string ConvertPathToString(List<SpacePosition> path)
    {
        // Null and empty both print as [].
        if (path == null || path.Count == 0)
        {
            return "[]";
        }
        
        List<string> pathStrings = new List<string>();
        for (int i = 0; i < path.Count; i++)
        {
            var point = path[i];
            // Prints the planar X and Y with one decimal and leaves out Height.
            pathStrings.Add($"({point.X:F1},{point.Y:F1})");
        }
        
        return "[" + string.Join(", ", pathStrings) + "]";
    }

    /// <summary>
    /// 截断路径到一半长度，如果当前长度比一半还小则不修改（忽略高度差异）
    /// </summary>
    /// <param name="path">原始路径列表</param>
    static void _cutHalfPath(List<SpacePosition> path)
    {
        // A path of one point or none is left unchanged.
        if (path == null || path.Count <= 1)
        {
            return;
        }

        // 计算每段路径的长度
        List<float> segmentLengths = new List<float>();
        float totalLength = 0f;
        for (int i = 0; i < path.Count - 1; i++)
        {
            // 使用Euclidean距离计算，忽略高度差异
            float dx = path[i + 1].X - path[i].X;
            // X and Y are the planar coordinates, so height differences do not count toward
            // length.
            float dy = path[i + 1].Y - path[i].Y;
            float segmentLength = Mathf.Sqrt(dx * dx + dy * dy);
            segmentLengths.Add(segmentLength);
            totalLength += segmentLength;
        }

        // The cut falls at half the planar length, measured from the first point.
        float halfLength = totalLength / 2f;

        // 找到截断点
        float currentLength = 0f;
        for (int i = 0; i < segmentLengths.Count; i++)
        {
            // With segments 4, 6 and 2, the total is 12 and half is 6. Segment 1 is the first to
            // reach 6 (4 + 6 ≥ 6), with ratio (6 − 4) / 6 = 1/3. Points after index 1 are dropped
            // and the point a third along that segment is appended.
            if (currentLength + segmentLengths[i] >= halfLength)
            {
                // 截断点在这段线段上，计算插值得到精确截断点
                float ratio = (halfLength - currentLength) / segmentLengths[i];
                // Lerp also blends height, so the cut point takes an interpolated height.
                var cutPoint = SpacePosition.Lerp(path[i], path[i + 1], ratio);
                
                // 截断路径：移除截断点之后的所有点
                path.RemoveRange(i + 1, path.Count - i - 1);
                // 添加截断点
                path.Add(cutPoint);
                return;
            }
            currentLength += segmentLengths[i];
        }
    }

    /// <summary>
    /// 收缩路径拐点：在拐点两侧的线段上寻找可以直接行走连通的点，替换或删除原拐点
    /// </summary>
    /// <param name="path">路径点列表</param>
    static void _offsetPathToWalkable(List<SpacePosition> path)
    {
        // At least one corner is needed, and that takes three points.
        if (path == null || path.Count < 3)
        {
            return;
        }

        // hitPos exists only to satisfy the ref parameter and its value is never read.
        SpacePosition hitPos = default;
        // The bound is re-evaluated each pass, because points may be removed or inserted in the
        // loop.
        for (int i = 0; i < path.Count - 2; i++)
        {
            var prev = path[i];
            var corner = path[i + 1];
            var next = path[i + 2];
            var toCorner = new Vector2(corner.X - prev.X, corner.Y - prev.Y);
            // Negated, toCorner and fromNext become the two directions leaving the corner. Their
            // dot product is at most -0.5 when those directions are 120 degrees or more apart,
            // meaning a turn of 60 degrees or less, and such corners are skipped. A straight line
            // gives -1 and a right angle gives 0.
            var fromNext = new Vector2(corner.X - next.X, corner.Y - next.Y);
            // 拐角过于平缓时不处理
            if (Vector2.Dot(-toCorner.normalized, -fromNext.normalized) <= -0.5f)
                continue;

            float prevLength = toCorner.magnitude;
            float nextLength = fromNext.magnitude;
            float prevDist = 0f;
            float prevRatio = 0f;
            float nextRatio = 0f;
            bool found = false;
            // Whole-unit steps. start slides from prev toward the corner, and for each start, end
            // slides from next toward the corner. The first pair joined by a direct walk wins, so
            // prev straight to next is tried first, and the cost can reach prevLength times
            // nextLength walk checks.
            while (prevDist < prevLength)
            {
                prevRatio = prevDist / prevLength;
                var start = SpacePosition.Lerp(prev, corner, prevRatio);
                float nextDist = 0f;
                while (nextDist < nextLength)
                {
                    nextRatio = nextDist / nextLength;
                    var end = SpacePosition.Lerp(next, corner, nextRatio);
                    // Uses _sceneSpace without a null check. Obf_Jv and Obf_kv return earlier when
                    // no map is loaded.
                    if (_sceneSpace.DirectWalkFromTo(null, start, end, ref hitPos, 1, false))
                    {
                        found = true;
                        break;
                    }
                    nextDist++;
                }
                if (found)
                    break;
                prevDist++;
            }

            if (found)
            {
                // With prev (0,0), corner (4,0) and next (4,4): if start 2 units along connects to
                // next itself, the corner becomes (2,0). If both moved, say 2 and 3 units, it
                // splits into (2,0) and (4,1).
                if (prevRatio == 0f)
                {
                    if (nextRatio == 0f)
                    {
                        // 前后两点直接连通，删除拐点
                        path.RemoveAt(i + 1);
                        // i is decremented so the same prev is paired with the new following
                        // points on the next pass.
                        i--;
                    }
                    else
                    {
                        path[i + 1] = SpacePosition.Lerp(next, corner, nextRatio);
                    }
                }
                else if (nextRatio == 0f)
                {
                    path[i + 1] = SpacePosition.Lerp(prev, corner, prevRatio);
                }
                else
                {
                    // 拐点拆成两个点
                    path[i + 1] = SpacePosition.Lerp(prev, corner, prevRatio);
                    path.Insert(i + 2, SpacePosition.Lerp(next, corner, nextRatio));
                    // With the loop's own increment, this moves i onto the inserted point. The
                    // next corner checked is the original next point, and the segment between the
                    // two new points is not rechecked.
                    i++;
                }
            }
        }
    }

    // 按角度取格子数据时的去重缓存
    static readonly HashSet<int> _visitedGridKeys = new HashSet<int>();

    // 设置当前寻路获取的的共享路径数据访问器
    static LuaArrAccess m_kSharedPathDataAccess = null;
    /// <summary>
    /// Layout: slot 1 holds the point count, and point i uses slots 4i+2 to 4i+5 for X, Height and
    /// Y times 100, truncated, then a flag. The flag is 0 for detailed points and 1, 2, … for
    /// coarse ones. Point (12.5, height 3.25, 7.75) writes 1250, 325, 775.
    /// </summary>
    static void _setSharedPath(List<SpacePosition> path, int part_detail_start = 0)
    {
        if (m_kSharedPathDataAccess == null)
        {
            SpaceLog.Error("_setSharedPath failed, PathDataAccess is null");
            return;
        }
        if (path == null || path.Count == 0)
        {
            // An empty result writes only the count slot as 0. Point slots are not touched.
            m_kSharedPathDataAccess.Obf_OAD(1, 0);
            return;
        }
        for (int i = 0; i < path.Count; ++i)
        {
            var p = path[i];
            m_kSharedPathDataAccess.Obf_OAD(i * 4 + 2, (int)(p.X * 100));
            m_kSharedPathDataAccess.Obf_OAD(i * 4 + 3, (int)(p.Height * 100));
            m_kSharedPathDataAccess.Obf_OAD(i * 4 + 4, (int)(p.Y * 100));
            m_kSharedPathDataAccess.Obf_OAD(i * 4 + 5, i < part_detail_start ? 0 : i + 1 - part_detail_start);
        }
        // The count is written last, after all point slots.
        m_kSharedPathDataAccess.Obf_OAD(1, path.Count);
    }

    /// <summary>
    /// 测试寻路功能
    /// </summary>
    public static void Obf_Yv()
    {
        RoSceneSpace.Test.RoSceneSpaceTest.Run();
    }

    /// <summary>
    /// 测试寻路功能
    /// </summary>
    public static void Obf_zv(Vector3 from_pos, Vector3 to_pos)
    {
        if (_sceneSpace == null)
        {
            SpaceLog.Error("[TestFindPath] _sceneSpace is null! Please call InitMap first.");
            return;
        }

        // 估算推荐搜索范围
        _sceneSpace.EstimateRecommendedSearchRadius();

        SpaceLog.Debug("[TestFindPath] ===== 开始寻路测试 =====");
        SpaceLog.Debug($"[TestFindPath] 起点: ({from_pos.x:F2}, {from_pos.y:F2}, {from_pos.z:F2})");
        SpaceLog.Debug($"[TestFindPath] 终点: ({to_pos.x:F2}, {to_pos.y:F2}, {to_pos.z:F2})");
        SpaceLog.Debug("[TestFindPath] =============================");
        SpaceLog.Debug("");

        // 使用路点寻路（合并与更新测试步骤）
        var partWayPointPath = _sceneSpace.CreatePathByWayPoints(from_pos.ToSpacePosition(), to_pos.ToSpacePosition());

        // 第一次寻路（StartFindPath）
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        // The first search advances three waypoints at a time and is timed on its own for the
        // summary.
        partWayPointPath.StartFindPath(3);
        stopWatch.Stop();

        // 计算时间（微秒）
        double elapsedMicroseconds = stopWatch.ElapsedTicks * 1000000.0 / System.Diagnostics.Stopwatch.Frequency;
        SpaceLog.Debug($"[TestFindPath] 首次寻路耗时: {elapsedMicroseconds:F2} μs ({stopWatch.ElapsedMilliseconds} ms)");

        if (partWayPointPath == null)
        {
            SpaceLog.Error("[TestFindPath] 寻路失败：返回结果为 null");
            return;
        }

        // 打印第一次寻路结果
        SpaceLog.Debug("[TestFindPath] ----- 寻路结果摘要 -----");
        SpaceLog.Debug($"[TestFindPath] 错误码: {partWayPointPath.ErrorCode}");

        if (partWayPointPath.WayPoints != null && partWayPointPath.WayPoints.Count > 0)
        {
            SpaceLog.Debug($"[TestFindPath] 路点数量: {partWayPointPath.WayPoints.Count}");
            for (int i = 0; i < partWayPointPath.WayPoints.Count; i++)
            {
                var wp = partWayPointPath.WayPoints[i].ToUnityPosition();
                SpaceLog.Debug($"[TestFindPath]   路点[{i}]: ({wp.x:F2}, {wp.y:F2}, {wp.z:F2})");
            }
            // Waypoints are drawn red and detail paths green, both 15 units up, and the 0.2 x
            // offset keeps the two overlays apart.
            DrawDebugPath(partWayPointPath.WayPoints, Color.red, 15f, 0.2f);
        }
        else
        {
            SpaceLog.Debug("[TestFindPath] 路点列表: 无");
        }

        if (partWayPointPath.PartDetailPath != null && partWayPointPath.PartDetailPath.Count > 0)
        {
            SpaceLog.Debug($"[TestFindPath] 当前段路径点数量: {partWayPointPath.PartDetailPath.Count}");
            SpaceLog.Debug("[TestFindPath] 前5个路径点:");
            for (int i = 0; i < System.Math.Min(5, partWayPointPath.PartDetailPath.Count); i++)
            {
                var wp = partWayPointPath.PartDetailPath[i].ToUnityPosition();
                SpaceLog.Debug($"[TestFindPath]   路径点[{i}]: ({wp.x:F2}, {wp.y:F2}, {wp.z:F2})");
            }
            if (partWayPointPath.PartDetailPath.Count > 5)
            {
                SpaceLog.Debug($"[TestFindPath]   ... (共{partWayPointPath.PartDetailPath.Count}个点)");
            }
            DrawDebugPath(partWayPointPath.PartDetailPath, Color.green, 15f);
        }
        else
        {
            SpaceLog.Debug("[TestFindPath] 当前段路径列表: 无");
        }

        SpaceLog.Debug($"[TestFindPath] 当前段起始索引: {partWayPointPath.PartDetailStartPointIdx}");
        SpaceLog.Debug($"[TestFindPath] 当前段结束索引: {partWayPointPath.PartDetailEndPointIdx}");
        SpaceLog.Debug($"[TestFindPath] 总路点数: {partWayPointPath.WayPoints?.Count ?? 0}");
        // Progress is the detailed part's end index over the last waypoint index. With no
        // waypoints the denominator is 0.
        SpaceLog.Debug($"[TestFindPath] 当前进度: {partWayPointPath.PartDetailEndPointIdx}/{(partWayPointPath.WayPoints?.Count ?? 1) - 1}");
        SpaceLog.Debug("");

        // 检查第一次寻路是否成功
        if (partWayPointPath.ErrorCode != PathFindErrorCode.None)
        {
            SpaceLog.Error($"[TestFindPath] 寻路失败，错误码: {partWayPointPath.ErrorCode}");
            return;
        }

        // 后续继续推进
        int stepCount = 1;
        // Done once the detailed part's end reaches the last waypoint. A null waypoint list counts
        // as target index 0.
        bool reachedEnd = partWayPointPath.PartDetailEndPointIdx >= (partWayPointPath.WayPoints?.Count ?? 1) - 1;

        while (!reachedEnd)
        {
            SpaceLog.Debug($"[TestFindPath] ===== 继续寻路 第 {stepCount} 步 =====");

            // 获取当前路径点作为新的起点
            SpacePosition currentPos;
            if (partWayPointPath.PartDetailPath != null && partWayPointPath.PartDetailPath.Count > 0)
            {
                // The last detailed point is used only for logging. ContinueFindPath keeps its own
                // state.
                currentPos = partWayPointPath.PartDetailPath[partWayPointPath.PartDetailPath.Count - 1];
            }
            else
            {
                SpaceLog.Error($"[TestFindPath] 第 {stepCount} 步：当前段路径为空，无法继续");
                break;
            }

            var current_pos = currentPos.ToUnityPosition();
            SpaceLog.Debug($"[TestFindPath] 当前位置: ({current_pos.x:F2}, {current_pos.y:F2}, {current_pos.z:F2})");

            // 计时
            var continueStopWatch = System.Diagnostics.Stopwatch.StartNew();
            // Each continuation advances three more waypoints and replaces PartDetailPath.
            partWayPointPath.ContinueFindPath(3);
            continueStopWatch.Stop();

            // 计算时间（微秒）
            double continueElapsedMicroseconds = continueStopWatch.ElapsedTicks * 1000000.0 / System.Diagnostics.Stopwatch.Frequency;
            SpaceLog.Debug($"[TestFindPath] 本次寻路耗时: {continueElapsedMicroseconds:F2} μs ({continueStopWatch.ElapsedMilliseconds} ms)");

            // 打印小段路径
            SpaceLog.Debug($"[TestFindPath] 错误码: {partWayPointPath.ErrorCode}");
            SpaceLog.Debug($"[TestFindPath] 当前段起始索引: {partWayPointPath.PartDetailStartPointIdx}");
            SpaceLog.Debug($"[TestFindPath] 当前段结束索引: {partWayPointPath.PartDetailEndPointIdx}");
            SpaceLog.Debug($"[TestFindPath] 当前进度: {partWayPointPath.PartDetailEndPointIdx}/{(partWayPointPath.WayPoints?.Count ?? 1) - 1}");

            if (partWayPointPath.PartDetailPath != null && partWayPointPath.PartDetailPath.Count > 0)
            {
                SpaceLog.Debug($"[TestFindPath] 当前段路径点数量: {partWayPointPath.PartDetailPath.Count}");
                SpaceLog.Debug("[TestFindPath] 前5个路径点:");
                for (int i = 0; i < System.Math.Min(5, partWayPointPath.PartDetailPath.Count); i++)
                {
                    var wp = partWayPointPath.PartDetailPath[i].ToUnityPosition();
                    SpaceLog.Debug($"[TestFindPath]   路径点[{i}]: ({wp.x:F2}, {wp.y:F2}, {wp.z:F2})");
                }
                DrawDebugPath(partWayPointPath.PartDetailPath, Color.green, 15f);
            }
            else
            {
                SpaceLog.Debug("[TestFindPath] 当前段路径列表: 无");
            }
            SpaceLog.Debug("");

            // 检查是否中途失败
            if (partWayPointPath.ErrorCode != PathFindErrorCode.None)
            {
                SpaceLog.Error($"[TestFindPath] 第 {stepCount} 步：ContinueFindPath 失败，错误码: {partWayPointPath.ErrorCode}");
                break;
            }

            // 检查是否到达终点
            reachedEnd = partWayPointPath.PartDetailEndPointIdx >= (partWayPointPath.WayPoints?.Count ?? 1) - 1;

            // The step counter also caps the loop at 100 continuations.
            stepCount++;

            // 防止无限循环（限制最大步数）
            if (stepCount > 100)
            {
                SpaceLog.Error("[TestFindPath] 超过最大步数限制(100)，强制退出");
                break;
            }
        }

        // 打印最终结果
        SpaceLog.Debug("");
        SpaceLog.Debug("[TestFindPath] ===== 寻路测试完成 =====");
        SpaceLog.Debug($"[TestFindPath] 总共执行步数: {stepCount}");
        SpaceLog.Debug("[TestFindPath] 最终状态: " + (reachedEnd ? "已到达终点" : "未到达终点"));
        SpaceLog.Debug($"[TestFindPath] 最终错误码: {partWayPointPath.ErrorCode}");
        SpaceLog.Debug($"[TestFindPath] 首次寻路耗时: {elapsedMicroseconds:F2} μs ({stopWatch.ElapsedMilliseconds} ms)");

        if (stepCount > 1)
        {
            // 计算每步平均耗时（粗略估计）
            double averageMicroseconds = (stopWatch.ElapsedTicks * 1000000.0 / System.Diagnostics.Stopwatch.Frequency) / stepCount;
            // The average divides the first search's time by the step count, and the continuation
            // timings are not summed in.
            SpaceLog.Debug($"[TestFindPath] 平均每步耗时: 约 {averageMicroseconds:F2} μs");
        }

        SpaceLog.Debug("[TestFindPath] =============================");
    }
    #endregion

    #region 地表寻路障碍物检测射线Fallback
    /// <summary>
    /// 检查从起点到终点是否有障碍物，如有则返回障碍物表面的位置
    /// </summary>
    /// <param name="from">起点位置</param>
    /// <param name="to">终点位置</param>
    /// <param name="bSegmentCheck">是否沿障碍物表面继续检测</param>
    /// <param name="ret_x">障碍物表面位置X坐标</param>
    /// <param name="ret_height">障碍物表面位置高度坐标</param>
    /// <param name="ret_z">障碍物表面位置Z坐标</param>
    /// <returns>是否检测到障碍物</returns>
    public static bool Obf_Ov(Vector3 from, Vector3 to, bool bSegmentCheck, out float ret_x, out float ret_height, out float ret_z)
    {
        // Only colliders on the DynamicObstruct layer count as obstacles.
        LayerMask walk_block_layer_mask = LayerMask.GetMask("DynamicObstruct");

        
        // 计算射线方向和长度
        Vector3 direction = to - from;
        // Below 0.01 units no ray is cast and the start is returned with false.
        float distance = direction.magnitude;
        
        // 如果距离太近，直接返回无障碍
        if (distance < 0.01f)
        {
            ret_x = from.x;
            ret_z = from.z;
            ret_height = from.y;
            return false;
        }
        
        // A single ray from from toward to, limited to the segment's length. The first hit is the
        // obstacle.
        direction = direction.normalized;
        
        // 执行射线检测
        if (Physics.Raycast(from, direction, out RaycastHit hit, distance, walk_block_layer_mask))
        {
            // 检测到障碍物，计算障碍物表面位置
            Vector3 hitPoint = hit.point;
            Vector3 hitNormal = hit.normal;
            
            // With bSegmentCheck, the rest of the move from the hit point is projected onto the
            // surface plane to slide along it. A hit at (5,0,0) with normal (-1,0,0) aiming at
            // (8,0,3) projects (3,0,3) to (0,0,3), giving (4.99,0,3).
            if (bSegmentCheck)
            {
                Vector3 targetDirection = to - hitPoint;
                Vector3 projectedDirection = Vector3.ProjectOnPlane(targetDirection, hitNormal);
                
                // A projected length under 0.01 means the move ran straight into the surface, so
                // there is nothing to slide along.
                if (projectedDirection.sqrMagnitude > 0.0001f)
                {
                    RaycastHit projectedHit;
                    // The second ray starts 0.01 off the surface so it does not hit the same face
                    // at once. If it hits, the result stops 0.01 outside the second surface.
                    if (Physics.Raycast(hitPoint + (hitNormal * 0.01f), projectedDirection.normalized, out projectedHit, projectedDirection.magnitude, walk_block_layer_mask))
                    {
                        ret_x = projectedHit.point.x + projectedHit.normal.x * 0.01f;
                        ret_z = projectedHit.point.z + projectedHit.normal.z * 0.01f;
                        ret_height = projectedHit.point.y + projectedHit.normal.y * 0.01f;
                    }
                    else
                    {
                        ret_x = hitPoint.x + projectedDirection.x + hitNormal.x * 0.01f;
                        ret_z = hitPoint.z + projectedDirection.z + hitNormal.z * 0.01f;
                        ret_height = hitPoint.y + projectedDirection.y + hitNormal.y * 0.01f;
                    }
                }
                else
                {
                    // 目标方向与法向量平行，直接使用法向量偏移
                    ret_x = hitPoint.x + hitNormal.x * 0.01f;
                    ret_z = hitPoint.z + hitNormal.z * 0.01f;
                    ret_height = hitPoint.y + hitNormal.y * 0.01f;
                }
            }
            else
            {
                // 添加偏移效果，使终点位置向外移动一小段(0.01)
                // 这样可以确保终点落在地面上，而不是障碍物内部
                ret_x = hitPoint.x + hitNormal.x * 0.01f;
                ret_z = hitPoint.z + hitNormal.z * 0.01f;
                ret_height = hitPoint.y + hitNormal.y * 0.01f;
            }
            
            // True whenever the first ray hit, whether or not the slide was clear.
            return true; // 检测到障碍物
        }
        else
        {
            // 没有检测到障碍物，返回目标位置
            ret_x = to.x;
            ret_z = to.z;
            ret_height = to.y;
            return false; // 没有障碍物
        }
    }
    #endregion

    #region 数控

    // 在多个目标中寻找最容易到达的1个目标
    public static bool Obf_Mv(
        Vector3 worldSrcPos,
        XLua.LuaTable worldPosList,
        float reachDistance,
        float reachHeightDiff,
        out float pos_x,
        out float pos_z,
        out float highest,
        out int index)
    {
        if (_sceneSpace == null)
        {
            // All outputs are zeroed and index is -1 when no map is loaded.
            pos_x = pos_z = highest = 0;
            index = -1;
            return false;
        }

        // The list is a static shared across calls and is cleared first, so no targets are carried
        // over.
        m_FindMostReachableTargetPositions.Clear();
        int count = worldPosList.Length;
        for (int i = 1; i <= count; ++i)
        {
            using (var row = worldPosList.Get<int, XLua.LuaTable>(i))
            {
                if (row != null)
                {
                    float worldX = row.Get<float>("x");
                    float worldY = row.Get<float>("y");
                    float worldZ = row.Get<float>("z");
                    // Lua gives y as up, so the position is built as (x, z, y), with the planar
                    // pair first and height last.
                    m_FindMostReachableTargetPositions.Add(new SpacePosition(worldX, worldZ, worldY));
                }
            }
        }
        SpacePosition tar_pos = default;
        try
        {
            // index refers into the shared list, and a negative value means no target was found.
            // 100 and 1000 are passed as given.
            index = _sceneSpace.FindMostReachableTarget(null, worldSrcPos.ToSpacePosition(), m_FindMostReachableTargetPositions, reachDistance, reachHeightDiff, ref tar_pos, 100, 1000);
        }
        catch (System.Exception e)
        {
            // An exception is logged with the scene and inputs, and the call then reports failure
            // instead of propagating it.
            Debug.LogError($"[RoSpace] FindMostReachableTarget exception: {e.Message}, scene={m_currentSceneDataName}, " +
                $"reachDistance={reachDistance}, reachHeightDiff={reachHeightDiff}, targetCount={m_FindMostReachableTargetPositions.Count}, " +
                $"startPos=({worldSrcPos.x:F1},{worldSrcPos.y:F1},{worldSrcPos.z:F1})");
            pos_x = pos_z = highest = 0;
            index = -1;
            return false;
        }

        // 没找到用直线距离排序做最终检查寻找最近目标
        if (index < 0)
        {
            // Fallback: sorts target indices by planar squared distance and takes the first one
            // Obf_tv reports reachable from the start cell. Targets at distances 10, 3 and 7 are
            // tried in order 1, 2, 0.
            List<int> sorted_indices = new(m_FindMostReachableTargetPositions.Count);
            var src = worldSrcPos.ToSpacePosition();
            for (int i = 0; i < m_FindMostReachableTargetPositions.Count; ++i)
            {
                sorted_indices.Add(i);
            }
            sorted_indices.Sort((a, b) =>
            {
                var dir_a = m_FindMostReachableTargetPositions[a] - src;
                var dir_b = m_FindMostReachableTargetPositions[b] - src;
                return dir_a.Square2D.CompareTo(dir_b.Square2D);
            });
            // Truncation is used for the start cell, and the target cells are truncated the same
            // way below.
            int start_x = (int)worldSrcPos.x;
            int start_z = (int)worldSrcPos.z;
            foreach (var i in sorted_indices)
            {
                var pos = m_FindMostReachableTargetPositions[i];
                if (Obf_tv(start_x, start_z, (int)pos.X, (int)pos.Y))
                {
                    index = i;
                    tar_pos = pos;
                    break;
                }
            }
            if (index < 0)
            {
                pos_z = highest = pos_x = 0;
                return false;
            }
        }
        // The outputs take tar_pos's X, Z and Y in the same order as Obf_WU.
        pos_x = tar_pos.X;
        pos_z = tar_pos.Z;
        highest = tar_pos.Y;
        return true;
    }

    static List<SpacePosition> m_FindMostReachableTargetPositions = new List<SpacePosition>();

    // 共享的怪物路点数据访问器
    static LuaArrAccess m_kSharedMonsterWayPointsAccess = null;

    /// <summary>
    /// 设置共享的怪物路点数据访问器
    /// </summary>
    /// <param name="accessObject">怪物路点数据访问器对象</param>
    public static void Obf_nv(LuaArrAccess accessObject)
    {
        // Kept until replaced. Obf_Nv writes all its results through this object.
        m_kSharedMonsterWayPointsAccess = accessObject;
    }

    /// <summary>
    /// 查找最近的MonsterWayPoints，基于RoSceneSpace提供的FindNearestMonsterWayPoints方法
    /// </summary>
    /// <param name="x">起始x坐标</param>
    /// <param name="z">起始z坐标</param>
    /// <param name="searchRadius">搜索半径</param>
    /// <param name="is_3d">是否考虑高度</param>
    /// <returns>是否成功设置数据到SharedMonsterWayPointsAccess</returns>
    public static bool Obf_Nv(float x, float z, int searchRadius, bool is_3d = false)
    {
        if (m_kSharedMonsterWayPointsAccess == null)
        {
            // Without an access object nothing is written, not even a zero count.
            Debug.LogError("FindNearestMonsterWayPoints: m_kSharedMonsterWayPointsAccess is null! Please call SetSharedMonsterWayPointsAccess first.");
            return false;
        }

        if (_sceneSpace == null)
        {
            Debug.LogError("FindNearestMonsterWayPoints: _sceneSpace is null!");
            // A count of 0 is written so Lua sees no results.
            m_kSharedMonsterWayPointsAccess.Obf_OAD(1, 0);
            return false;
        }

        // Clamped to [0, Width] and [0, Height], both ends inclusive, so x = 300 on a 256-wide map
        // becomes 256.
        x = Mathf.Clamp(x, 0, _sceneSpace.Width);
        z = Mathf.Clamp(z, 0, _sceneSpace.Height);
        // Obf_uU truncates to a cell and may return Obf_aQ. The height is then normalised by
        // HeightToNormalizeValue into the walk position.
        float height = Obf_uU(x, z);
        var fromWay = new SimpleWalkPos(Mathf.FloorToInt(x), Mathf.FloorToInt(z), SpaceCommon.HeightToNormalizeValue(height));

        var foundWayPoints = _sceneSpace.FindNearestMonsterWayPoints(fromWay, searchRadius, is_3d);
        if (foundWayPoints == null || foundWayPoints.Count == 0)
        {
            m_kSharedMonsterWayPointsAccess.Obf_OAD(1, 0);
            return false;
        }

        int count = foundWayPoints.Count;
        // Layout: slot 1 holds the count and slot i+2 the waypoint id. A result with no known id
        // writes 0 in its slot but still counts.
        m_kSharedMonsterWayPointsAccess.Obf_OAD(1, count);
        for (int i = 0; i < count; ++i)
        {
            // The reverse map is filled by _importWayPointsRuntimeData from the same packed values
            // the space uses.
            if (!WayPointData2IDMap.TryGetValue(foundWayPoints[i], out uint way_point_id))
            {
                SpaceLog.Error($"not found way point id for way point data {foundWayPoints[i]}");
                m_kSharedMonsterWayPointsAccess.Obf_OAD(i + 2, 0);
                continue;
            }
            m_kSharedMonsterWayPointsAccess.Obf_OAD(i + 2, (int)way_point_id);
        }
        return true;
    }

    // 用于查询一个路点的xy坐标
    public static void Obf_ov(int wayPointId, out int x, out int z)
    {
        // An unknown id is logged and gives (0, 0).
        if (!WayPointID2DataMap.TryGetValue((uint)wayPointId, out var wayPointData))
        {
            SpaceLog.Error($"not found way point data for way point id {wayPointId}");
            x = 0;
            z = 0;
            return;
        }
        // Decodes the packed cell. Its Y is the z cell, and the normalised height is not returned.
        var pos = SimpleWalkPos.Decode(wayPointData);
        x = pos.X;
        z = pos.Y;
    }
    #endregion

    #region 格子数据

    // 格子数据访问器，每个格子 {格子x，格子z，高度*1000，层索引，是否多层数据，阻挡等级}
    static LuaArrAccess m_kSharedGridDataAccess = null;

    /// <summary>
    /// 获取矩形范围内的全部格子数据
    /// </summary>
    /// <param name="minX">最小格子x</param>
    /// <param name="minZ">最小格子z</param>
    /// <param name="maxX">最大格子x</param>
    /// <param name="maxZ">最大格子z</param>
    public static void Obf_pv(int minX, int minZ, int maxX, int maxZ)
    {
        if (m_kSharedGridDataAccess == null)
        {
            // Without an access object nothing is written, not even the count.
            Debug.LogError("GetAllGridDataByRect: m_kSharedGridDataAccess is null! Please call SetSharedGridDataAccess first.");
            return;
        }
        if (_sceneSpace == null)
        {
            Debug.LogError("GetAllGridDataByRect: _sceneSpace is null! Map not initialized.");
            m_kSharedGridDataAccess.Obf_OAD(1, 0);
            return;
        }

        // The rectangle is inclusive on both ends and is not clipped to the map here. (0,0) to
        // (2,1) visits 6 cells, x outer and z inner, and each cell may write several records or
        // none.
        int gridCount = 0;
        List<float> heights = new List<float>();
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                _writeGridData(x, z, heights, ref gridCount);
            }
        }
        // The record count goes in slot 1 after all records.
        m_kSharedGridDataAccess.Obf_OAD(1, gridCount);
    }

    /// <summary>
    /// 沿目标朝向及其左右偏转的多条射线，获取目标附近的格子数据
    /// </summary>
    /// <param name="centerX">中心格子x</param>
    /// <param name="centerZ">中心格子z</param>
    /// <param name="radius">射线长度</param>
    /// <param name="direction">朝向</param>
    /// <param name="angleStep">每条射线偏转的角度</param>
    /// <param name="sampleCount">每条射线的采样数</param>
    /// <param name="rayCount">额外射线数量</param>
    public static void Obf_Pv(int centerX, int centerZ, float radius, Vector3 direction, int angleStep, int sampleCount, int rayCount)
    {
        if (m_kSharedGridDataAccess == null)
        {
            Debug.LogError("GetTargetNearGridDataByAngle: m_kSharedGridDataAccess is null!");
            return;
        }
        if (_sceneSpace == null)
        {
            Debug.LogError("GetTargetNearGridDataByAngle: _sceneSpace is null!");
            m_kSharedGridDataAccess.Obf_OAD(1, 0);
            return;
        }

        int gridCount = 0;
        // The key set is a static shared across calls, so it is cleared before and after use.
        _visitedGridKeys.Clear();
        List<float> heights = new List<float>();
        // Ray 0 follows direction, and later rays alternate sides. Ray 1 is at -angleStep, ray 2
        // at +angleStep, ray 3 at -2·angleStep and ray 4 at +2·angleStep.
        for (int ray = 0; ray <= rayCount; ray++)
        {
            Vector3 rayDir = direction;
            if (ray > 0)
            {
                // 左右交替偏转
                int sign = ray % 2 == 0 ? 1 : -1;
                int angle = sign * ((ray + 1) / 2) * angleStep;
                rayDir = Quaternion.Euler(0f, angle, 0f) * direction;
            }
            rayDir.Normalize();
            // Samples run from the far end inward at distance radius·s/sampleCount. With radius 4
            // and sampleCount 4 the distances are 4, 3, 2, 1, and the centre itself is never
            // sampled.
            for (int s = sampleCount; s >= 1; s--)
            {
                float posX = centerX + rayDir.x * radius * s / sampleCount;
                float posZ = centerZ + rayDir.z * radius * s / sampleCount;
                // Points on the negative side of the centre get +0.5 before flooring, which pulls
                // them toward the centre cell. With centre 10, posX 9.3 becomes 9.8 and stays in
                // cell 9, while 9.6 becomes 10.1 and lands in cell 10.
                if (posX < centerX)
                    posX += 0.5f;
                if (posZ < centerZ)
                    posZ += 0.5f;
                int gridX = Mathf.FloorToInt(posX);
                int gridZ = Mathf.FloorToInt(posZ);
                // Keys are added before the bounds check, so an off-map cell is remembered and
                // skipped on every later ray.
                int key = gridX * 100000 + gridZ;
                if (!_visitedGridKeys.Add(key))
                    continue;
                if (gridX < 0 || gridX >= _sceneSpace.Width || gridZ < 0 || gridZ >= _sceneSpace.Height)
                    continue;
                _writeGridData(gridX, gridZ, heights, ref gridCount);
            }
        }
        m_kSharedGridDataAccess.Obf_OAD(1, gridCount);
        _visitedGridKeys.Clear();
    }

    // 写入一个格子的全部可行走层数据，没有多层数据时写入基础地表
    static void _writeGridData(int gridX, int gridZ, List<float> heights, ref int gridCount)
    {
        // With no multi-layer heights, a single record is written with layer 0 and flag 0, and
        // only when the base height is at least Obf_Zq.
        if (!_sceneSpace.FetchGridAllWalkableHeights(gridX, gridZ, heights))
        {
            float baseHeight = _sceneSpace.GetBaseHeight(gridX, gridZ);
            if (baseHeight >= Obf_Zq)
            {
                // The block level is looked up at the specific height, so each layer of a cell can
                // report its own level.
                int blockLevel = _sceneSpace.GetBlockLevel(gridX, gridZ, baseHeight);
                _writeGridRecord(gridCount, gridX, gridZ, baseHeight, 0, 0, blockLevel);
                gridCount++;
            }
            return;
        }

        int layer = 0;
        foreach (float height in heights)
        {
            int blockLevel = _sceneSpace.GetBlockLevel(gridX, gridZ, height);
            // One record per walkable height, with layers numbered 0, 1, 2 … in the order the
            // space returned them and the multi-layer flag set to 1.
            _writeGridRecord(gridCount, gridX, gridZ, height, layer++, 1, blockLevel);
            gridCount++;
        }
    }

    static void _writeGridRecord(int recordIndex, int gridX, int gridZ, float height, int layer, int isMultiLayer, int blockLevel)
    {
        // Six slots per record after the count slot. Record 2 uses slots 14 to 19 for x, z,
        // height×1000 truncated (2.5 gives 2500), layer, multi-layer flag and block level.
        int offset = recordIndex * 6;
        m_kSharedGridDataAccess.Obf_OAD(offset + 2, gridX);
        m_kSharedGridDataAccess.Obf_OAD(offset + 3, gridZ);
        m_kSharedGridDataAccess.Obf_OAD(offset + 4, (int)(height * 1000f));
        m_kSharedGridDataAccess.Obf_OAD(offset + 5, layer);
        m_kSharedGridDataAccess.Obf_OAD(offset + 6, isMultiLayer);
        m_kSharedGridDataAccess.Obf_OAD(offset + 7, blockLevel);
    }

    #endregion

    /// <summary>
    /// Filled by _importWayPointsRuntimeData and cleared on unload. Values are packed SimpleWalkPos
    /// data, cell plus normalised height.
    /// </summary>
    static readonly Dictionary<uint, ulong> WayPointID2DataMap = new Dictionary<uint, ulong>();  // 用于查询waypoint的xy坐标

    /// <summary>
    /// Two waypoints with the same cell and height pack to the same key, and the one imported later
    /// keeps the entry.
    /// </summary>
    static readonly Dictionary<ulong, uint> WayPointData2IDMap = new Dictionary<ulong, uint>();    // 用于查询监控模块需要的waypointid

    /// <summary>
    /// 基于路点运行时数据创建路点、路点连接和怪物映射
    /// </summary>
    private static bool _importWayPointsRuntimeData(WayPointMapRuntimeData runtime_data)
    {
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();

        // Both maps are rebuilt from scratch for each import.
        WayPointID2DataMap.Clear();
        WayPointData2IDMap.Clear();

        // These are reused as the ref targets of GetBaseLayerHeight and overwritten on each
        // successful lookup.
        float height = 0f;
        float heightOther = 0f;
        foreach (var kvp in runtime_data.m_kWayPointNodeDict)
        {
            var data = kvp.Value;
            var intVec2 = new IntVector2(data.PosX, data.PosZ);
            // Only nodes with a non-null link list and a base height at their Layer are imported.
            // Others get no id mapping, links or monsters.
            if (data.LinkDataList != null && _sceneSpace.GetBaseLayerHeight(intVec2, ref height, data.Layer))
            {
                var pos = new SimpleWalkPos(intVec2.X, intVec2.Y, SpaceCommon.HeightToNormalizeValue(height));

                // 添加路点映射到查找表
                WayPointID2DataMap[(uint)data.Id] = pos.Data;
                WayPointData2IDMap[pos.Data] = (uint)data.Id;

                // 链接其它路点
                foreach (var link in data.LinkDataList)
                {
                    // Links to ids missing from the dictionary, or without a height, are skipped.
                    // Cost is scaled by 1000 and truncated, so 1.5 becomes 1500.
                    if (runtime_data.m_kWayPointNodeDict.TryGetValue((uint)link.PointId, out var other))
                    {
                        var intVec2Other = new IntVector2(other.PosX, other.PosZ);
                        if (_sceneSpace.GetBaseLayerHeight(intVec2Other, ref heightOther, other.Layer))
                        {
                            var otherPos = new SimpleWalkPos(intVec2Other.X, intVec2Other.Y, SpaceCommon.HeightToNormalizeValue(heightOther));
                            // 添加路点连接
                            _sceneSpace.AddWayPointLink(pos, otherPos, (int)(link.Cost * 1000));
                        }
                    }
                }

                // 添加怪物列表
                if (data.MonsterIdDict != null)
                {
                    foreach (var (monsterId, _) in data.MonsterIdDict)
                    {
                        // Each monster id is attached to this waypoint's packed position, and the
                        // dictionary's values are ignored.
                        _sceneSpace.AddMonsterToWayPoint(monsterId, pos.Data);
                    }
                }
            }
        }
        stopWatch.Stop();
        SpaceLog.Debug(string.Format("[LoadWayPoints] _importWayPointsRuntimeData {0} waypoints loaded in {1} ms", WayPointID2DataMap.Count, stopWatch.ElapsedMilliseconds));

        // Always true once the loop finishes. Skipped nodes do not cause failure.
        return true;
    }

    #region 区域功能

    /// <summary>
    /// _desireAreaSize is the row stride of the Lua array (2·desire+1), and _realAreaSize is the
    /// side of the square actually filled (2·real+1). Area cell (i, j) lives in slot stride·j + i +
    /// 1.
    /// </summary>
    static int _desireAreaSize = 0;//玩法创建的大小
    static int _realAreaSize = 0;//区域真实得大小
    static int _realAreaRadius = 0;
    /// <summary>
    /// _areaCenter is the player's area cell, (real, real). _areaPlayerGrid is the player's world
    /// cell, used to turn area cells into world cells.
    /// </summary>
    static Vector2Int _areaCenter = default;
    static Vector2Int _areaPlayerGrid = default;

    // 区域数据访问器，用于存储4096x4096区域的寻路程度
    static LuaArrAccess m_kSharedReachableAreaAccess = null;    // [区域索引key] [寻路情况(1,可寻路0未知-1不可寻路)]

    /// <summary>
    /// 设置路径数据访问器的引用（由LuaManager的静态构造函数调用）
    /// </summary>
    /// <param name="accessObject">路径数据访问器对象</param>
    public static void Obf_xv(LuaArrAccess accessObject)
    {
        // The Lua side supplies this object. Until it does, Obf_Jv only logs an error.
        m_kSharedPathDataAccess = accessObject;
    }


    /// <summary>
    /// 设置格子数据访问器的引用（由LuaManager的静态构造函数调用）
    /// </summary>
    /// <param name="accessObject">格子数据访问器对象</param>
    public static void Obf_Xv(LuaArrAccess accessObject)
    {
        m_kSharedGridDataAccess = accessObject;
    }

    /// <summary>
    /// 设置区域数据访问器的引用（由LuaManager的静态构造函数调用）
    /// </summary>
    /// <param name="accessObject">区域数据访问器对象</param>
    public static void Obf_qv(LuaArrAccess accessObject)
    {
        m_kSharedReachableAreaAccess = accessObject;
    }

    /// <summary>
    /// The eight neighbours, diagonals included, used both for seeding and for the flood.
    /// </summary>
    static readonly Vector2Int[] _neighbourDirs =
    {
        new Vector2Int(-1, -1), new Vector2Int(0, -1), new Vector2Int(1, -1),
                new Vector2Int(-1, 0), new Vector2Int(1, 0),
        new Vector2Int(-1, 1), new Vector2Int(0, 1), new Vector2Int(1, 1)
    };

    /// <summary>
    /// 更新区域数据
    /// </summary>
    /// <param name="real_size">当前逻辑空间数据的大小</param>
    /// <param name="desire_size">玩法需求的大小</param>
    /// <param name="x">玩家x坐标</param>
    /// <param name="height">玩家高度</param>
    /// <param name="z">玩家z坐标</param>
    public static void Obf_Qv(int real_size, int desire_size, float x, float height, float z)
    {
        if (m_kSharedReachableAreaAccess == null)
        {
            Debug.LogError("UpdateReachableArea: m_kSharedReachableAreaAccess is null! Please call SetSharedReachableAreaAccess first.");
            return;
        }
        if (_sceneSpace == null)
        {
            Debug.LogError("UpdateReachableArea: _sceneSpace is null!");
            return;
        }
        // With real 5 and desire 8, the stride is 17, the filled square is 11 by 11, and the
        // centre (5,5) is slot 17·5 + 5 + 1 = 91.
        _desireAreaSize = desire_size * 2 + 1;
        _realAreaSize = real_size * 2 + 1;
        _realAreaRadius = real_size;
        _areaCenter.Set(real_size, real_size);
        _areaPlayerGrid = new Vector2Int(Mathf.FloorToInt(x), Mathf.FloorToInt(z));

        // 0未知 -1不可到达 1可到达
        // 先全部变成未知
        for (int i = 0; i < _realAreaSize; i++)
        {
            // Every slot of the real square is reset to 0 (unknown), row by row. Slots of the
            // wider stride outside the square are left untouched.
            for (int j = 0; j < _realAreaSize; j++)
            {
                var index = _desireAreaSize * j + i + 1;
                m_kSharedReachableAreaAccess.Obf_OAD(index, 0);
            }
        }
        //将玩家位置坐标对应区域设置为已寻路
        var centerIndex = _desireAreaSize * _areaCenter.y + _areaCenter.x + 1;
        m_kSharedReachableAreaAccess.Obf_OAD(centerIndex, 1);

        // 向周围检测
        Queue<Vector2Int> dirtyQueue = new(500);

        // The centre's eight neighbours are judged against the centre first, and only reachable
        // ones seed the flood.
        foreach (Vector2Int temp_dir in _neighbourDirs)
        {
            var temp_v2 = temp_dir + _areaCenter;
            var isReachable = IsAreaStepReachable(_areaCenter, temp_v2, height) ? 1 : -1;
            var index = _desireAreaSize * temp_v2.y + temp_v2.x + 1;
            m_kSharedReachableAreaAccess.Obf_OAD(index, isReachable);
            if (isReachable > 0)
            {
                dirtyQueue.Enqueue(temp_v2);
            }
        }

        // 根据周边遍历更新
        SpreadReachableArea(dirtyQueue, height);
    }

    /// <summary>
    /// 搜索途径已寻路点，更新寻路情况
    /// </summary>
    /// <param name="dirtyQueue"></param>
    private static void SpreadReachableArea(Queue<Vector2Int> dirtyQueue, float height)
    {
        // Area cells must lie within [0, _realAreaSize) on both axes.
        var minX = 0;
        var maxX = _realAreaSize;

        // The radius test compares squared offsets with (real+1)². With real 5 the limit is 36, so
        // offset (5,3) with 34 passes and the corner (5,5) with 50 fails.
        var range = (_realAreaRadius + 1) * (_realAreaRadius + 1);
        // Breadth-first flood. A slot is judged only while it is still 0. Reachable slots are
        // queued to spread further, and unreachable ones are marked -1 and stop the flood there.
        while (dirtyQueue.Count > 0)
        {
            //取一个出来判断周边8个是否可达
            var selectTarget = dirtyQueue.Dequeue();
            foreach (Vector2Int temp_dir in _neighbourDirs)
            {
                var checkPos = temp_dir + selectTarget;
                if (checkPos.x < minX || checkPos.x >= maxX || checkPos.y < minX || checkPos.y >= maxX)
                    continue;
                var isTempDirInSphere = (checkPos - _areaCenter).sqrMagnitude <= range;
                if (!isTempDirInSphere)
                    continue;
                var checkIndex = _desireAreaSize * checkPos.y + checkPos.x + 1;
                if (m_kSharedReachableAreaAccess.Obf_oAD(checkIndex) != 0)
                    continue;
                // Each step is judged against the neighbour it was reached from, not the player,
                // so height can change gradually over many steps.
                var isReachable = IsAreaStepReachable(selectTarget, checkPos, height) ? 1 : -1;
                m_kSharedReachableAreaAccess.Obf_OAD(checkIndex, isReachable);
                if (isReachable > 0)
                {
                    dirtyQueue.Enqueue(checkPos);
                }
            }
        }
    }

    static bool IsAreaStepReachable(Vector2Int aPos, Vector2Int bPos, float height)
    {
        if (_sceneSpace == null)
            return false;
        // Area cells become world cells by offsetting from the player cell. With the player at
        // (100, 200) and centre (5, 5), area (6, 5) is world (101, 200).
        var check_temp_dir = _areaPlayerGrid + aPos - _areaCenter;
        var check_player_dir = _areaPlayerGrid + bPos - _areaCenter;
        if (!_sceneSpace.GetHighestWalkHeight(null, new RoSceneSpace.IntVector2(check_player_dir.x, check_player_dir.y), out float temp_high))
            return false;
        if (!_sceneSpace.GetHighestWalkHeight(null, new RoSceneSpace.IntVector2(check_temp_dir.x, check_temp_dir.y), out float player_high))
            return false;
        // A step is allowed when the two highest walk heights differ by at most 2. Heights 3.0 and
        // 4.8 pass, 3.0 and 5.5 fail, and a cell with no walk height fails.
        return Mathf.Abs(temp_high - player_high) <= 2f;
    }

    #endregion

    #region 路径功能

    /// <summary>
    /// 构建以指定位置为中心的区域数据
    /// </summary>
    /// <param name="center">中心位置</param>
    /// <param name="bRebuildInFrameStep">是否分帧构建</param>
    public static void Obf_sv(Vector3 center, bool bRebuildInFrameStep = false)
    {
        if (_sceneSpace == null)
        {
            return;
        }
        
        // 开始统计
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        
        SpacePosition centerPos = center.ToSpacePosition();

        // The centre is the planar position truncated to int. The null and four zeros are passed
        // as given, and bRebuildInFrameStep is passed through unchanged.
        _sceneSpace.BuildRegionData((int)centerPos.X, (int)centerPos.Y, null, 0, 0, 0, 0, bRebuildInFrameStep);

        // 结束统计并打印结果
        stopWatch.Stop();
        SpaceLog.Debug(string.Format("[BuildRegionData] Built region data for center position {0} in {1} ms", center, stopWatch.ElapsedMilliseconds));
    }

    // 清理区域数据
    public static void Obf_Sv()
    {
        // With no map loaded this does nothing.
        _sceneSpace?.ClearRegionData();
    }

    // 检查两点是否可达,并且为区域点坐标
    public static bool Obf_tv(int from_x, int from_z, int to_x, int to_z)
    {
        // With no map loaded this answers true.
        if (_sceneSpace == null)
            return true;
        return _sceneSpace.IsWalkableAndCanArriveTo(null, from_x, from_z, to_x, to_z);
    }
    #endregion

    #region 探路

    /// <summary>
    /// 探路：沿直线向目标行走，停在边角格子时修正终点位置
    /// </summary>
    public static bool Obf_Tv(Vector3 src_Pos, Vector3 tar_Pos, out float x, out float z, out float height)
    {
        if (_sceneSpace == null)
        {
            x = src_Pos.x;
            z = src_Pos.y;
            height = src_Pos.z;
            return false;
        }

        // 是否成功找到路径
        SpacePosition out_pos = default;
        // out_pos receives the stop point whether or not the walk reached the target.
        var success = _sceneSpace.DirectWalkFromTo(null, src_Pos.ToSpacePosition(), tar_Pos.ToSpacePosition(), ref out_pos, 1, false);
        
        // height receives out_pos.Y and is used below as the planar z: it is compared with
        // src_Pos.z and floored as the grid z. z takes out_pos.Z.
        x = out_pos.X;
        z = out_pos.Z;
        height = out_pos.Y;
        
        // 没有移动
        if (Mathf.Abs(x - src_Pos.x) < 0.001f && Mathf.Abs(height - src_Pos.z) < 0.001f)
        {
            // Reached when the stop point is within 0.001 of the source on both planar axes, in
            // which case no correction is made.
            return false;
        }

        // 获取当前位置的格子坐标，检查是否在边界线上
        var currentGridX = Mathf.FloorToInt(x);
        var currentGridZ = Mathf.FloorToInt(height);
        var currentCornerType = GetCurrentLocationCornerType(currentGridX, currentGridZ);
        if (currentCornerType != CornerType.None)
        {
            // Moves the stop point off the cell's diagonal boundary, along the line from the
            // source.
            AdjustForCornerType(ref x, ref height, currentCornerType, currentGridX, currentGridZ, src_Pos.x, src_Pos.z);

            // 修边后重新寻找可站立的点，因为修边点不一定可寻路
            Vector3 moveDir = tar_Pos - src_Pos;
            moveDir.y = 0f;
            moveDir.Normalize();
            // The arguments and outputs cross z and height to match the usage above. The planar
            // value held in height goes in as Obf_uv's z and comes back through resultZ.
            if (Obf_uv(x, z, height, moveDir.x, moveDir.z, out float retX, out float retY, out float retZ))
            {
                x = retX;
                z = retY;
                height = retZ;
            }
        }
        
        // Returns the walk's own success even when the position has been adjusted.
        return success;
    }

    /// <summary>
    /// 沿移动方向前后及周边搜索最近的可站立位置
    /// </summary>
    /// <param name="x">x坐标</param>
    /// <param name="height">高度</param>
    /// <param name="z">z坐标</param>
    /// <param name="directionX">方向x分量</param>
    /// <param name="directionZ">方向z分量</param>
    /// <returns>是否找到了与原位置不同的位置</returns>
    public static bool Obf_uv(float x, float height, float z, float directionX, float directionZ, out float resultX, out float resultHeight, out float resultZ)
    {
        resultX = x;
        resultHeight = height;
        resultZ = z;
        var center = new System.Numerics.Vector2(x, z);
        SegmentWalkChecker.Instance(center.Y);

        // Steps of 0.05 out to 10 units, checking forward before backward at each distance, for
        // about 200 distances. A hit at distance 0 is the point itself and returns false because
        // nothing moved.
        for (float i = 0; i <= 10; i += _kEdgeOffset) // 沿着方向检查多个点，不让角色走死
        {
            if (Obf_Uv(x + (i * directionX), height, z + (i * directionZ)))
            {
                resultX = x + (i * directionX);
                resultZ = z + (i * directionZ);
                // The height of the found point is refined through Obf_UU with smoothing on.
                resultHeight = Obf_UU(new Vector3(resultX, height, resultZ), true);
                return i > 0;
            }
            if (Obf_Uv(x - (i * directionX), height, z - (i * directionZ)))
            {
                resultX = x - (i * directionX);
                resultZ = z - (i * directionZ);
                resultHeight = Obf_UU(new Vector3(resultX, height, resultZ), true);
                return i > 0;
            }
        }

        // 再试试其他方向
        System.Numerics.Vector2 retPos = default;
        // Falls back to SearchAround from the start with integer arguments 10 and 10, step 0.05,
        // within the map rectangle and a limit of 10000.
        if (SpaceCommon.SearchAround(
            center, 10, 10, _kEdgeOffset,
            (p) => Obf_Uv(p.X, height, p.Y), ref retPos,
            System.Numerics.Vector2.Zero, new System.Numerics.Vector2(_sceneSpace.Width, _sceneSpace.Height), 10000)) {
            resultX = retPos.X;
            resultZ = retPos.Y;
            resultHeight = Obf_UU(new Vector3(resultX, height, resultZ), true);
            return true;
        }
        // 没找到可走位置
        return false;
    }

    /// <summary>
    /// 检查指定位置是否可以站立（边角格子上要求离开边界线一段距离）
    /// </summary>
    /// <param name="x"></param>
    /// <param name="height"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static bool Obf_Uv(float x, float height, float z)
    {
        // The first requirement is a nearly-walk height at this position.
        if (!_sceneSpace.GetNearlyWalkHeight(null, new SpacePosition(x, z, height), out _))
        {
            return false;
        }

        int gridX = Mathf.FloorToInt(x);
        int gridZ = Mathf.FloorToInt(z);

        // 检查是否在边界线上
        CornerType cornerType = GetCurrentLocationCornerType(gridX, gridZ);
        if (cornerType == CornerType.None)
        {
            // 不在边角格子上，直接可站立
            return true;
        }

        // 检查小数部分是否在对应边界线的有效范围内
        float fractionX = x - gridX;
        float fractionZ = z - gridZ;
        // Each case keeps the point on the open side of a diagonal set 0.05 into the cell.
        // NorthWest needs fx ≥ fz + 0.05, so (0.6, 0.5) passes and (0.5, 0.5) fails. NorthEast
        // needs fx + fz ≤ 0.95, and a three-wall cell open to the north needs fz ≥ max(fx, 1 − fx)
        // + 0.05, which is 0.55 at fx 0.5.
        switch (cornerType)
        {
            case CornerType.NorthWest:
                return fractionX >= fractionZ + _kEdgeOffset;
            case CornerType.NorthEast:
                return fractionX + fractionZ <= 0.95f;
            case CornerType.SouthEast:
                return fractionX <= fractionZ - _kEdgeOffset;
            case CornerType.SouthWest:
                return fractionX + fractionZ >= 1.05f;
            case CornerType.ThreeWallsNorth:
                return fractionZ >= Mathf.Max(fractionX + _kEdgeOffset, 1f - fractionX + _kEdgeOffset);
            case CornerType.ThreeWallsEast:
                return fractionX >= Mathf.Max(fractionZ + _kEdgeOffset, 1f - fractionZ + _kEdgeOffset);
            case CornerType.ThreeWallsSouth:
                return fractionZ <= Mathf.Min(fractionX - _kEdgeOffset, 1f - fractionX - _kEdgeOffset);
            case CornerType.ThreeWallsWest:
                return fractionX <= Mathf.Min(fractionZ - _kEdgeOffset, 1f - fractionZ - _kEdgeOffset);
            default:
                return false;
        }
    }

    /// <summary>
    /// 获取当前位置的边界线类型
    /// </summary>
    /// <param name="gridX">格子X坐标</param>
    /// <param name="gridZ">格子Z坐标</param>
    /// <returns>边界类型</returns>
    private static CornerType GetCurrentLocationCornerType(int gridX, int gridZ)
    {
        // With no map loaded, every cell counts as plain.
        if (_sceneSpace == null) return CornerType.None;

        // 检查当前格子是否可行走
        if (!Obf_VU(gridX + 0.5f, gridZ + 0.5f))
        {
            return CornerType.None; // 当前格子不可行走
        }

        // 检查四个方向的行走状态
        bool west = Obf_VU(gridX - 0.5f, gridZ + 0.5f);   // 西侧格子
        bool east = Obf_VU(gridX + 1.5f, gridZ + 0.5f);   // 东侧格子  
        bool north = Obf_VU(gridX + 0.5f, gridZ + 1.5f);  // 北侧格子
        bool south = Obf_VU(gridX + 0.5f, gridZ - 0.5f);  // 南侧格子

        int cornerNum = 0;

        // 统计不可行走的方向数量
        if (!west) cornerNum++;
        if (!east) cornerNum++;
        if (!north) cornerNum++;
        if (!south) cornerNum++;

        // 根据不可行走的方向数量和位置确定边界类型
        if (cornerNum == 3)
        {
            // Three blocked sides: the cell is named after the single open side.
            if (west) return CornerType.ThreeWallsWest;
            if (east) return CornerType.ThreeWallsEast;
            if (north) return CornerType.ThreeWallsNorth;
            if (south) return CornerType.ThreeWallsSouth;
        }
        else if (cornerNum == 2)
        {
            // Two blocked sides that meet at a corner name that corner. Opposite pairs (west and
            // east, or north and south) and one or four blocked sides give None.
            if (!west && !north) return CornerType.NorthWest;
            if (!east && !north) return CornerType.NorthEast;
            if (!east && !south) return CornerType.SouthEast;
            if (!west && !south) return CornerType.SouthWest;
        }

        return CornerType.None;
    }

    /// <summary>
    /// 计算线段相交点
    /// </summary>
    /// <param name="x1">线段1起点X</param>
    /// <param name="z1">线段1起点Z</param>
    /// <param name="x2">线段1终点X</param>
    /// <param name="z2">线段1终点Z</param>
    /// <param name="x3">线段2起点X</param>
    /// <param name="z3">线段2起点Z</param>
    /// <param name="x4">线段2终点X</param>
    /// <param name="z4">线段2终点Z</param>
    /// <param name="intersectionX">交点X坐标</param>
    /// <param name="intersectionZ">交点Z坐标</param>
    /// <param name="t">参数t</param>
    /// <param name="u">参数u</param>
    /// <returns>是否相交</returns>
    private static bool CalcSegmentIntersection(float x1, float z1, float x2, float z2, 
                                      float x3, float z3, float x4, float z4,
                                      out float intersectionX, out float intersectionZ, 
                                      out float t, out float u)
    {
        intersectionX = 0;
        intersectionZ = 0;
        
        // Direction vectors of the two segments in the XZ plane.
        float dx1 = x2 - x1;
        float dz1 = z2 - z1;
        float dx2 = x4 - x3;
        float dz2 = z4 - z3;
        
        // det is the 2D cross product of the directions. Below 0.0001 the segments count as
        // parallel and t and u are set to _kInfinity, which callers test for.
        float det = dx1 * dz2 - dz1 * dx2;
        
        if (Mathf.Abs(det) < _kEpsilon)
        {
            // 线段平行或共线
            t = _kInfinity;
            u = _kInfinity;
            return false;
        }
        
        float dx3 = x3 - x1;
        float dz3 = z3 - z1;
        
        // t runs along segment 1 and u along segment 2, each 0 to 1 within its segment.
        // (0,0)–(2,2) against (0,2)–(2,0) gives det -8, t = u = 0.5 and the hit (1,1).
        t = (dx3 * dz2 - dz3 * dx2) / det;
        u = (dx3 * dz1 - dz3 * dx1) / det;
        
        // t and u are still returned when the hit falls outside either segment, so callers can use
        // the crossing of the infinite lines.
        if (t < 0 || t > 1 || u < 0 || u > 1)
        {
            return false;
        }
        
        intersectionX = x1 + t * dx1;
        intersectionZ = z1 + t * dz1;
        
        return true;
    }

    /// <summary>
    /// 计算局部坐标下线段离开单位格子的t参数
    /// </summary>
    private static void CalcCellExitT(float fStartX, float fStartZ, float fEndX, float fEndZ, out float fT, int nExtTOff = 0)
    {
        // nExtTOff 1 nudges t forward, 0 leaves it, and any other value pulls it back. The nudge
        // is at least 0.0001, or 0.0001 divided by the longer axis span, so a span of 0.5 gives
        // 0.0002.
        float fExtTOff = 0;
        switch (nExtTOff)
        {
            case 1:  // 如果t交点在0到1之间最好要往右边偏移一小段
                fExtTOff = Mathf.Max(_kEpsilon, _kEpsilon / Mathf.Max(Mathf.Abs(fEndX - fStartX), Mathf.Abs(fEndZ - fStartZ)));
                break;
            case 0:
                break;
            default:   // 如果t交点在0到1之间最好要往左边偏移一小段
                fExtTOff = -Mathf.Max(_kEpsilon, _kEpsilon / Mathf.Max(Mathf.Abs(fEndX - fStartX), Mathf.Abs(fEndZ - fStartZ)));
                break;
        }
        fT = 0;
        // For a start outside the unit cell's x range, t is where the segment crosses x = 0 or x =
        // 1, and the same is done for z. The later crossing is kept. A start inside both ranges
        // gives t = 0, and (-0.5, 0.5) to (1.5, 0.5) gives 0.25.
        if (fStartX < 0)
        {
            fT = (-fStartX / (fEndX - fStartX)) + fExtTOff;
            fT = Mathf.Min(1, fT);
        }
        else if (fStartX >= 1)
        {
            fT = ((fStartX - 1) / (fStartX - fEndX)) + fExtTOff;
            fT = Mathf.Min(1, fT);
        }
        
        if (fStartZ < 0)
        {
            fT = Mathf.Max(fT, ((-fStartZ) / (fEndZ - fStartZ)) + fExtTOff);
        }
        else if (fStartZ >= 1)
        {
            fT = Mathf.Max(fT, ((fStartZ - 1) / (fStartZ - fEndZ)) + fExtTOff);
            fT = Mathf.Min(1, fT);
        }
    }

    /// <summary>
    /// 使用相交计算法沿移动方向修正位置，使其离开边界线
    /// </summary>
    /// <param name="x">修正的X坐标</param>
    /// <param name="z">修正的Z坐标</param>
    /// <param name="cornerType">边界类型</param>
    /// <param name="gridX">格子X坐标</param>
    /// <param name="gridZ">格子Z坐标</param>
    /// <param name="src_x">原始X坐标</param>
    /// <param name="src_z">原始Z坐标</param>
    private static void AdjustForCornerType(ref float x, ref float z, CornerType cornerType, 
                                             int gridX, int gridZ, float src_x, float src_z)
    {
        if (cornerType == CornerType.None) return;

        // 转换到局部坐标系
        float localX = x - gridX;
        float localZ = z - gridZ;
        float localSrcX = src_x - gridX;
        float localSrcZ = src_z - gridZ;

        // 如果移动向量为0，无法修正
        float moveX = localX - localSrcX;
        float moveZ = localZ - localSrcZ;
        // Movement under 0.001 leaves the point unchanged. The negated comparison also returns
        // when the length is NaN.
        if (!(Mathf.Sqrt(moveX * moveX + moveZ * moveZ) > 0.001f)) return;
        
        switch (cornerType)
        {
            // Each case first returns if the point already meets Obf_Uv's test, with three-wall
            // bounds capped at 0.9999 or floored at 0.0001 so points at the far edge still pass.
            // Otherwise the move is clipped against the boundary diagonals.
            case CornerType.ThreeWallsNorth:
                // 三面墙北面修正：确保z大于max(x+偏移, 1-x+偏移)
                if (localZ >= Mathf.Min(Mathf.Max(localX + _kEdgeOffset, 1 - localX + _kEdgeOffset), 0.9999f))
                    return;
                _adjustByTwoSegments(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    0f, _kEdgeOffset, 0.95f, 1f,
                    _kEdgeOffset, 1f, 1f, _kEdgeOffset);
                break;
            case CornerType.ThreeWallsEast:
                // 三面墙东面修正：确保x大于max(z+偏移, 1-z+偏移)
                if (localX >= Mathf.Min(Mathf.Max(localZ + _kEdgeOffset, 1 - localZ + _kEdgeOffset), 0.9999f))
                    return;
                _adjustByTwoSegments(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    _kEdgeOffset, 0f, 1f, 0.95f,
                    1f, _kEdgeOffset, _kEdgeOffset, 1f);
                break;
            case CornerType.ThreeWallsSouth:
                // 三面墙南面修正：确保z小于min(x-偏移, 1-x-偏移)
                if (localZ <= Mathf.Max(Mathf.Min(localX - _kEdgeOffset, 1 - localX - _kEdgeOffset), _kEpsilon))
                    return;
                _adjustByTwoSegments(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    _kEdgeOffset, 0f, 1f, 0.95f,
                    0f, 0.95f, 0.95f, 0f);
                break;
            case CornerType.ThreeWallsWest:
                // 三面墙西面修正：确保x小于min(z-偏移, 1-z-偏移)
                if (localX <= Mathf.Max(Mathf.Min(localZ - _kEdgeOffset, 1 - localZ - _kEdgeOffset), _kEpsilon))
                    return;
                _adjustByTwoSegments(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    0f, _kEdgeOffset, 0.95f, 1f,
                    0.95f, 0f, 0f, 0.95f);
                break;
            // Source (0.8, 0.2) moving to (0.3, 0.6): 0.3 is less than 0.65, so the move is
            // clipped where it meets x = z + 0.05, at about (0.49, 0.44).
            case CornerType.NorthWest:
                // 西北角修正
                if (localX >= localZ + _kEdgeOffset)
                    return;
                _adjustByOneSegment(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    _kEdgeOffset, 0f, 1f, 0.95f);
                break;
            case CornerType.NorthEast:
                // 东北角修正
                if (localX + localZ <= 0.95f)
                    return;
                _adjustByOneSegment(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    0f, 0.95f, 0.95f, 0f);
                break;
            case CornerType.SouthEast:
                // 东南角修正
                if (localX <= localZ - _kEdgeOffset)
                    return;
                _adjustByOneSegment(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    0f, _kEdgeOffset, 0.95f, 1f);
                break;
            case CornerType.SouthWest:
                // 西南角修正
                if (localX + localZ >= 1.05f)
                    return;
                _adjustByOneSegment(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ,
                    _kEdgeOffset, 1f, 1f, _kEdgeOffset);
                break;
        }
    }

    /// <summary>
    /// 与两条边界线相交修正位置（三面墙格子），都不相交时沿移动方向离开格子
    /// </summary>
    private static void _adjustByTwoSegments(ref float x, ref float z, CornerType cornerType, int gridX, int gridZ, float src_x, float src_z,
        float localSrcX, float localSrcZ, float localX, float localZ,
        float ax1, float az1, float ax2, float az2,
        float bx1, float bz1, float bx2, float bz2)
    {
        // Diagonal a is tried before b, and the && stops at the first real hit. hitX and hitZ then
        // come from whichever segment was actually met.
        if (!CalcSegmentIntersection(localSrcX, localSrcZ, localX, localZ, ax1, az1, ax2, az2, out float hitX, out float hitZ, out float tA, out float uA) &&
            !CalcSegmentIntersection(localSrcX, localSrcZ, localX, localZ, bx1, bz1, bx2, bz2, out hitX, out hitZ, out float tB, out float uB))
        {
            // Neither diagonal is met within the move. If a boundary line is crossed within its
            // own extent at some t outside 0 to 1, the point moves to that t on the extended move
            // line, with the smaller |t| winning when both qualify.
            float t = tA;
            if (uA >= 0f && uA <= 1f)
            {
                // 两条边界线都在延长线上相交时取较近的一个
                if (uB >= 0f && uB <= 1f && Mathf.Abs(tB) < Mathf.Abs(tA))
                {
                    t = tB;
                }
            }
            else if (uB >= 0f && uB <= 1f)
            {
                t = tB;
            }
            else if (_exitCellAlongMove(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ, out t))
            {
                return;
            }
            // Also reached after _exitCellAlongMove reports no cell change, in which case its t is
            // used. t = 0 puts the point back at the source.
            hitX = localSrcX + t * (localX - localSrcX);
            hitZ = localSrcZ + t * (localZ - localSrcZ);
        }
        // 使用相交计算结果作为新位置
        x = gridX + hitX;
        z = gridZ + hitZ;
    }

    /// <summary>
    /// 与一条斜边界线相交修正位置（两面墙格子），不相交时沿移动方向离开格子
    /// </summary>
    private static void _adjustByOneSegment(ref float x, ref float z, CornerType cornerType, int gridX, int gridZ, float src_x, float src_z,
        float localSrcX, float localSrcZ, float localX, float localZ,
        float x1, float z1, float x2, float z2)
    {
        // A parallel move gives t = u = _kInfinity, so t becomes 1 and the stop point is kept.
        // When u is in range but t lies outside 0 to 1, that t is used on the extended move line.
        if (!CalcSegmentIntersection(localSrcX, localSrcZ, localX, localZ, x1, z1, x2, z2, out float hitX, out float hitZ, out float t, out float u))
        {
            if (u < 0f || u > 1f)
            {
                // Only the parallel case carries the _kInfinity marker, because any real crossing
                // gives a finite t.
                if (t >= _kInfinity)
                {
                    // 方向平行，直接走到终点
                    t = 1f;
                }
                else if (_exitCellAlongMove(ref x, ref z, cornerType, gridX, gridZ, src_x, src_z, localSrcX, localSrcZ, localX, localZ, out t))
                {
                    return;
                }
            }
            hitX = localSrcX + t * (localX - localSrcX);
            hitZ = localSrcZ + t * (localZ - localSrcZ);
        }
        x = gridX + hitX;
        z = gridZ + hitZ;
    }

    /// <summary>
    /// 沿移动方向离开当前格子，若进入了新的格子则返回true，新格子仍是边角格子时继续修正
    /// </summary>
    private static bool _exitCellAlongMove(ref float x, ref float z, CornerType cornerType, int gridX, int gridZ, float src_x, float src_z,
        float localSrcX, float localSrcZ, float localX, float localZ, out float t)
    {
        // Called with nExtTOff -1, so t is pulled slightly back from the crossing. t ≤ 0 reports
        // no exit, and the caller then uses that t.
        CalcCellExitT(localSrcX, localSrcZ, localX, localZ, out t, -1);
        if (t <= 0f)
            return false;
        x = gridX + localSrcX + t * (localX - localSrcX);
        z = gridZ + localSrcZ + t * (localZ - localSrcZ);
        // 检查新的网格坐标是否与原始坐标不同
        int newGridX = Mathf.FloorToInt(x);
        int newGridZ = Mathf.FloorToInt(z);
        // x and z have already been moved to the crossing point before the same-cell check returns
        // false.
        if (newGridX == gridX && newGridZ == gridZ)
            return false;
        // 新的格子仍有边角时继续修正
        CornerType newCornerType = GetCurrentLocationCornerType(newGridX, newGridZ);
        // The recursion can pass through several corner cells in a row. Each level needs movement
        // over 0.001 and a change of cell to go further.
        if (newCornerType != CornerType.None)
        {
            // The new cell is corrected by its own corner type; the source position stays the
            // original start.
            AdjustForCornerType(ref x, ref z, newCornerType, newGridX, newGridZ, src_x, src_z);
        }
        return true;
    }

    // 格子的边界线类型
    private enum CornerType
    {
        /// <summary>
        /// None covers open cells and blocked sides that do not form a corner. Two-wall names give
        /// the blocked corner, and three-wall names give the single open side.
        /// </summary>
        None,
        NorthWest,
        NorthEast,
        SouthEast,
        SouthWest,
        ThreeWallsNorth,
        ThreeWallsEast,
        ThreeWallsSouth,
        ThreeWallsWest,
    }
    #endregion

}
