using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The server-navigation view of the loaded grid that PF_AStar queries (its m_kMapInfo): the
/// block-nav map data, cells shielded from navigation, whether diagonal steps may pass between two
/// blocked sides per layer, and straight walks across the layers.
/// </summary>
public class PF_SDKMap : Singleton<PF_SDKMap>
{
    private PF_AStar m_kOwner;
    private readonly HashSet<int> m_kShieldSet = new HashSet<int>();
    private readonly Dictionary<int, bool> m_kDiagonalCanPassDict = new Dictionary<int, bool>();

    public string MapInfoRawName { get; private set; }
    public int MapInfoWidth { get; private set; }
    public int MapInfoHeight { get; private set; }
    public PF_AStar.DynamicMapData DynamicMapData { get; private set; }

    public void Init(PF_AStar owner, string rawName, PF_AStar.DynamicMapData data)
    {
        m_kOwner = owner;
        MapInfoRawName = rawName;
        DynamicMapData = data;
        MapInfoWidth = data.GridMapWidthData.m_iGridMapWidth;
        MapInfoHeight = data.GridMapWidthData.m_iGridMapHeight;
        m_kShieldSet.Clear();
        m_kDiagonalCanPassDict.Clear();
    }

    /// <summary>
    /// Drops the cell records made so far, so the next reads take the current block data.
    /// </summary>
    public void UpdateAllLayerDynamicData()
    {
        DynamicMapData?.RefreshDynamicData();
    }

    public unsafe PF_AStar.GridNormalData* GetOrLoadGridDataPtr(int x, int z, int heightLayer)
    {
        return DynamicMapData == null ? null : DynamicMapData.GetOrLoadGridNormalDataByGridIndex(x, z, heightLayer);
    }

    public void SetServerNavigateDiagonalCanPass(bool canPass, int layerIndex)
    {
        m_kDiagonalCanPassDict[layerIndex] = canPass;
    }

    /// <summary>
    /// A shielded cell has no floor for navigation.
    /// </summary>
    public void SetHasHerdle(bool isShield, int x, int z)
    {
        if (isShield)
            m_kShieldSet.Add(PF_AStar.Coord2Index(x, z));
        else
            m_kShieldSet.Remove(PF_AStar.Coord2Index(x, z));
    }

    public bool IsShielded(int x, int z)
    {
        return m_kShieldSet.Contains(PF_AStar.Coord2Index(x, z));
    }

    public bool IsCanMoveMultipleLayers(float x, float y, int layer, ref float lastX, ref float lastY, ref int heightType, int skillLevel)
    {
        int endLayer = heightType;
        bool reached = Walk(x, y, layer, ref lastX, ref lastY, ref endLayer, true);
        bool arrived = reached && (heightType < 0 || endLayer == heightType);
        heightType = endLayer;
        return arrived;
    }

    public bool TryGetRayHeight(float x, float y, int heightLayer, ref float targetX, ref float targetY, int skillLevel)
    {
        int endLayer = heightLayer;
        return Walk(x, y, heightLayer, ref targetX, ref targetY, ref endLayer, true);
    }

    public bool TryGetRayHeightMultilayer(float beginX, float beginY, int beginLayer, float endX, float endY, int endLayer, int skillLevel, bool ignoreMoveBlock)
    {
        int arrivedLayer = beginLayer;
        return Walk(beginX, beginY, beginLayer, ref endX, ref endY, ref arrivedLayer, !ignoreMoveBlock) && arrivedLayer == endLayer;
    }

    /// <summary>
    /// Walks the straight line from (x, y) on layer toward (toX, toY) a tenth of a cell at a time;
    /// each new cell is entered on a walkable layer within one step of the height so far (same
    /// layer first, then one up, then one down), and a diagonal cell change also needs a side cell
    /// unless the layer lets diagonals pass. On a block, toX/toY are the last point reached.
    /// layer is the layer walked on at the end. skillLevel does not change what may be walked here.
    /// </summary>
    private bool Walk(float x, float y, int layer, ref float toX, ref float toY, ref int endLayer, bool useReplacer)
    {
        int cellX = (int)x, cellZ = (int)y;
        endLayer = layer;
        if (!m_kOwner.CheckServerNavigateAccessCurrentPoint(cellX, cellZ, layer, useReplacer))
        {
            toX = x;
            toY = y;
            return false;
        }
        float length = Mathf.Sqrt((toX - x) * (toX - x) + (toY - y) * (toY - y));
        int steps = Mathf.Max(1, Mathf.CeilToInt(length * 10f));
        float lastX = x, lastY = y;
        for (int i = 1; i <= steps; i++)
        {
            float px = x + (toX - x) * i / steps, py = y + (toY - y) * i / steps;
            int nx = (int)px, nz = (int)py;
            if (nx != cellX || nz != cellZ)
            {
                if (!StepTo(cellX, cellZ, nx, nz, ref layer, useReplacer))
                {
                    toX = lastX;
                    toY = lastY;
                    endLayer = layer;
                    return false;
                }
                cellX = nx;
                cellZ = nz;
            }
            lastX = px;
            lastY = py;
        }
        endLayer = layer;
        return true;
    }

    private bool StepTo(int fromX, int fromZ, int toX, int toZ, ref int layer, bool useReplacer)
    {
        if (fromX != toX && fromZ != toZ)
        {
            bool canPass;
            m_kDiagonalCanPassDict.TryGetValue(layer, out canPass);
            int sideLayer = layer;
            if (!canPass && !StepTo(fromX, fromZ, toX, fromZ, ref sideLayer, useReplacer) && !StepTo(fromX, fromZ, fromX, toZ, ref sideLayer, useReplacer))
                return false;
        }
        float fromHeight = m_kOwner.GetGridBaseMeshHeight(fromX, fromZ, layer, useReplacer);
        foreach (int next in new[] { layer, layer + 1, layer - 1 })
        {
            if (next < 0 || !m_kOwner.CheckServerNavigateAccessCurrentPoint(toX, toZ, next, useReplacer))
                continue;
            if (Util.CanMoveBetweenFloatHeights(fromHeight, m_kOwner.GetGridBaseMeshHeight(toX, toZ, next, useReplacer)))
            {
                layer = next;
                return true;
            }
        }
        return false;
    }
}
