using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

/// <summary>
/// PF_AStar's map half: loading the scene's block-nav map, the per-cell records its queries read,
/// and the cell answers with the dynamic replacers laid over them.
/// </summary>
public partial class PF_AStar
{
    private PF_SDKMap m_kMapInfo;

    /// <summary>
    /// One height layer of a cell as the queries read it; heights in mesh units.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GridNormalData
    {
        public short m_sMeshY;
        public short m_sHighestMeshY;
        public byte m_cLayerCount;
        public byte m_cHeightLayer;
        public byte m_cCornerType;
        public bool m_bIsEmpty;
        public byte m_cObstacleType;
    }

    /// <summary>
    /// The scene's block-nav map (Obf_I.DynamicMapData) behind the per-cell records: a record is
    /// made from the block data on each read and stays at its address until RefreshDynamicData.
    /// </summary>
    public unsafe class DynamicMapData
    {
        public struct GridMapWidth
        {
            public int m_iGridMapWidth;
            public int m_iGridMapHeight;
        }

        public readonly Obf_I.DynamicMapData m_kMapData;
        public GridMapWidth GridMapWidthData;
        // Added to every grid index asked for.
        public int m_iGridIndexOffsetX;
        public int m_iGridIndexOffsetZ;
        private readonly Dictionary<long, IntPtr> m_kNormalDataDict = new Dictionary<long, IntPtr>();

        private DynamicMapData(Obf_I.DynamicMapData mapData)
        {
            m_kMapData = mapData;
            GridMapWidthData.m_iGridMapWidth = mapData.MapHeadInfo.Width;
            GridMapWidthData.m_iGridMapHeight = mapData.MapHeadInfo.Height;
        }

        /// <summary>
        /// Parses the map file; without loadAll its blocks are loaded around the focus as it moves.
        /// </summary>
        public static DynamicMapData Load(string fileName, FilePtrInfo filePtrInfo, bool loadAll)
        {
            var mapData = Obf_I.DynamicMapData.ParseFromFilePtr(fileName, filePtrInfo, loadAll);
            if (mapData == null)
                return null;
            mapData.EnableDynamicLoad = !loadAll;
            if (!loadAll)
                mapData.SetFileRelativePath(fileName);
            return new DynamicMapData(mapData);
        }

        public void GetXzByGridIndex(int x, int z, out int blockX, out int blockZ)
        {
            int blockSize = m_kMapData.MapHeadInfo.BlockSize;
            blockX = (x + m_iGridIndexOffsetX) / blockSize;
            blockZ = (z + m_iGridIndexOffsetZ) / blockSize;
        }

        /// <summary>
        /// Records are made afresh from the block data on every read, so there is nothing to bring
        /// up to date here.
        /// </summary>
        public void UpdateGridHeightDataByMeshY(int blockX)
        {
        }

        /// <summary>
        /// Layer heightLayer of cell (x, z), loading its block if needed; null off the map or for a
        /// layer the cell lacks.
        /// </summary>
        public GridNormalData* GetOrLoadGridNormalDataByGridIndex(int x, int z, int heightLayer)
        {
            x += m_iGridIndexOffsetX;
            z += m_iGridIndexOffsetZ;
            if (x < 0 || z < 0 || x >= GridMapWidthData.m_iGridMapWidth || z >= GridMapWidthData.m_iGridMapHeight || heightLayer < 0)
                return null;
            Obf_I.BlockNavGridData* cell = m_kMapData.GetGridMapData(x, z);
            if (cell == null)
                return null;
            int layerCount = Math.Max(1, cell->HeightCount);
            if (heightLayer >= layerCount)
                return null;
            Obf_I.BlockNavGridData data = *cell;
            short highest = cell->MeshY;
            if (layerCount > 1)
            {
                highest = short.MinValue;
                for (int layer = 0; layer < layerCount; layer++)
                {
                    Obf_I.DynamicHeightInfo* info = m_kMapData.GetDynamicHeightInfo(x, z, layer);
                    if (info == null)
                        continue;
                    highest = Math.Max(highest, info->GridData.MeshY);
                    if (layer == heightLayer)
                        data = info->GridData;
                }
            }
            long key = ((long)x << 32) | ((long)z << 8) | (long)heightLayer;
            if (!m_kNormalDataDict.TryGetValue(key, out IntPtr ptr))
            {
                ptr = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(sizeof(GridNormalData), MemoryTag.MapData);
                m_kNormalDataDict.Add(key, ptr);
            }
            var record = (GridNormalData*)ptr;
            record->m_sMeshY = data.MeshY;
            record->m_sHighestMeshY = highest;
            record->m_cLayerCount = (byte)layerCount;
            record->m_cHeightLayer = (byte)heightLayer;
            record->m_cCornerType = (byte)cell->CornerType;
            record->m_bIsEmpty = !data.Walkable;
            record->m_cObstacleType = (byte)data.GridLevel;
            return record;
        }

        /// <summary>
        /// The layer of cell (x, z) whose height is nearest to meshY.
        /// </summary>
        public GridNormalData* TryFindNearestMeshYData(int x, int z, short meshY)
        {
            GridNormalData* baseData = GetOrLoadGridNormalDataByGridIndex(x, z, 0);
            if (baseData == null || baseData->m_cLayerCount == 1)
                return baseData;
            if (!m_kMapData.TryGetHeight(x + m_iGridIndexOffsetX, z + m_iGridIndexOffsetZ, meshY, out ushort layer, out short height))
                return null;
            return GetOrLoadGridNormalDataByGridIndex(x, z, layer);
        }

        /// <summary>
        /// Block columns next to each other (or the same).
        /// </summary>
        public bool IsNeighborGridBlock(int blockX1, int blockX2)
        {
            return Math.Abs(blockX1 - blockX2) <= 1;
        }

        public void ResetServerIndexCenterPos(float x, float z)
        {
            m_kMapData.SetFocusPos(x, z);
        }

        /// <summary>
        /// Loads and evicts blocks around the focus (when streaming).
        /// </summary>
        public void UpdateValidGridMeshY()
        {
            m_kMapData.Update();
        }

        public void RefreshDynamicData()
        {
            foreach (var pair in m_kNormalDataDict)
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(pair.Value);
            m_kNormalDataDict.Clear();
        }

        public void Clear()
        {
            RefreshDynamicData();
            m_kMapData.Destroy();
        }
    }

    /// <summary>
    /// Loads the scene's block-nav map: a "...data.bytes" name (or one without ".bytes") is read as
    /// its "_dynamicmapdata.bytes" file. Whatever map was loaded before is unloaded first.
    /// </summary>
    public void InitSceneMapInfo(string mapname, bool loadAllBlocks)
    {
        if (string.IsNullOrEmpty(mapname))
            return;
        if (!mapname.EndsWith(".bytes"))
            mapname += ".bytes";
        string fileName = GetDynamicMapDataExcelFileName(mapname);
        if (fileName == null || (fileName == m_sMapInfoRawName && m_kMapInfo != null))
            return;
        UninitData();
        FilePtrInfo filePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(fileName);
        if (filePtrInfo == null)
        {
            UnityEngine.Debug.LogError("InitSceneMapInfo filePtr is null! fileName:" + fileName);
            return;
        }
        DynamicMapData dynamicMapData = DynamicMapData.Load(fileName, filePtrInfo, loadAllBlocks);
        m_sMapInfoRawName = fileName;
        if (dynamicMapData == null)
        {
            UnityEngine.Debug.LogError("InitSceneMapInfo parse failed! fileName:" + fileName);
            return;
        }
        m_kMapInfo = Singleton<PF_SDKMap>.Instance;
        m_kMapInfo.Init(this, fileName, dynamicMapData);
        m_kNeighborOffsets = new Vector2[]
        {
            new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(-1, 0),
            new Vector2(1, 0), new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1),
        };
        m_fUpdateDynamicInfoTime = 0f;
    }

    /// <summary>
    /// Cell (x, z) on heightLayer has a floor and can be walked on: inside the grid, not forced
    /// blocked by AddCanNotArriveMapBlock (cell keys of Coord2Index), and, with useReplacer, as the
    /// replacers over it say.
    /// </summary>
    public bool CheckServerNavigateAccessCurrentPoint(int x, int z, int heightLayer, bool useReplacer)
    {
        if (IsValidPos(x, z) || m_kServerCastFilterForceCellPosBlock.Contains(Coord2Index(x, z)))
        {
            return false;
        }
        GridDynamicData data = GetDynamicGridInfo(x, z, heightLayer, useReplacer);
        return data.m_bHasHerdle && data.m_bWalkable;
    }

    internal float GetGridBaseMeshHeight(int x, int z, int heightLayer, bool useReplacer)
    {
        return GetDynamicGridInfo(x, z, heightLayer, useReplacer).m_fGridBaseMeshHeight;
    }

    public bool CanMoveInCell(Vector3 pos)
    {
        GridDynamicData data;
        if (!GetGridInfoWithOutConvert(pos, out data))
        {
            return false;
        }
        return data.m_bHasHerdle && data.m_bWalkable && Util.CanMoveBetweenHeights(Util.TransformMeshHeight(pos.y), (int)data.m_fGridBaseMeshHeight);
    }

    private GridDynamicData GetDynamicGridInfo(int x, int z, int heightLayer)
    {
        return GetDynamicGridInfo(x, z, heightLayer, true);
    }

    /// <summary>
    /// A cell's layer as the walk sees it. The highest-priority replacer over the cell (with
    /// useReplacer) gives its floor at its base height plus the cell's own; otherwise the map's
    /// record does, without a floor where the cell is shielded. All zero when there is no data.
    /// </summary>
    private unsafe GridDynamicData GetDynamicGridInfo(int x, int z, int heightLayer, bool useReplacer)
    {
        GridDynamicData data = new GridDynamicData();
        if (m_kMapInfo == null || IsValidPos(x, z))
        {
            return data;
        }
        if (useReplacer)
        {
            GridReplacer replacer = FindReplacerGrid(x, z);
            GridReplacer.ReplacerData replacerData;
            if (replacer != null && replacer.TryGetReplacerData(x, z, out replacerData))
            {
                data.m_sHeightLayer = (byte)heightLayer;
                data.m_bHasHerdle = true;
                data.m_bWalkable = replacerData.m_bWalkable;
                data.m_iObstacleType = replacerData.m_iEffectId;
                data.m_fGridBaseMeshHeight = replacer.m_fBaseHeight + replacerData.m_fHeight;
                data.m_sFloorMeshY = (ushort)data.m_fGridBaseMeshHeight;
                data.m_sCeilMeshY = (ushort)short.MaxValue;
                return data;
            }
        }
        GridNormalData* normalDataPtr = m_kMapInfo.GetOrLoadGridDataPtr(x, z, heightLayer);
        if (normalDataPtr == null)
        {
            return data;
        }
        data.m_sHeightLayer = normalDataPtr->m_cHeightLayer;
        data.m_iObstacleType = normalDataPtr->m_cObstacleType;
        data.m_bHasHerdle = !m_kMapInfo.IsShielded(x, z);
        data.m_bWalkable = data.m_bHasHerdle && !normalDataPtr->m_bIsEmpty;
        data.m_fGridBaseMeshHeight = normalDataPtr->m_sMeshY;
        data.m_sFloorMeshY = (ushort)normalDataPtr->m_sMeshY;
        GridNormalData* upperPtr = heightLayer + 1 < normalDataPtr->m_cLayerCount ? m_kMapInfo.GetOrLoadGridDataPtr(x, z, heightLayer + 1) : null;
        data.m_sCeilMeshY = (ushort)(upperPtr != null ? upperPtr->m_sMeshY : short.MaxValue);
        return data;
    }

    /// <summary>
    /// The cell under pos on the layer nearest pos.y; false off the grid or without data.
    /// </summary>
    private unsafe bool GetGridInfoWithOutConvert(Vector3 pos, out GridDynamicData data)
    {
        data = new GridDynamicData();
        int x = GetXByPosition(pos.x);
        int z = GetXByPosition(pos.z);
        if (m_kMapInfo == null || IsValidPos(x, z))
        {
            return false;
        }
        GridNormalData* normalDataPtr = m_kMapInfo.DynamicMapData.TryFindNearestMeshYData(x, z, Util.TransformMeshHeight(pos.y));
        if (normalDataPtr == null)
        {
            return false;
        }
        data = GetDynamicGridInfo(x, z, normalDataPtr->m_cHeightLayer);
        return true;
    }

    /// <summary>
    /// Redraws the debug grid while it is shown.
    /// </summary>
    private void RefreshBlockDebugInfo()
    {
        if (m_kSceneGridGo != null && m_kSceneGridGo.activeSelf)
        {
            ShowDebugGrid();
        }
    }

    /// <summary>
    /// While the waypoint spheres are shown, each stays visible only while its cell can be walked
    /// on.
    /// </summary>
    private void RefreshWayPointDebugInfo()
    {
        if (m_kWayPointSpheresGo == null || !m_kWayPointSpheresGo.activeSelf || m_kWayPointMap == null)
        {
            return;
        }
        foreach (var kv in m_kWayPointSphereDic)
        {
            WayPointReference wayPoint;
            if (kv.Value != null && m_kWayPointMap.m_kWayPointDic.TryGetValue(kv.Key, out wayPoint))
            {
                kv.Value.SetActive(CheckServerNavigateAccessCurrentPoint(wayPoint.m_iSourceX, wayPoint.m_iSourceZ, wayPoint.m_iHeightLayer, true));
            }
        }
    }

    private sealed partial class WalkOnSegmentContext
    {
        /// <summary>
        /// A point can be stood on within a step of the height so far, which then follows it.
        /// </summary>
        public bool IsWalkablePoint(System.Numerics.Vector2 point, float t, float length)
        {
            Vector3 pos = new Vector3(point.X, m_height, point.Y);
            GridDynamicData data;
            if (!m_this.CanMoveInCell(pos) || !m_this.GetGridInfoWithOutConvert(pos, out data))
            {
                return false;
            }
            m_height = data.m_fGridBaseMeshHeight / BlackPointUtil.UnitConvert;
            return true;
        }
    }
}
