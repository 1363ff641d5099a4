using System.Collections.Generic;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

/// <summary>
/// A waypoint of the monster map as PF_AStar reads it: id, cell and height layer.
/// </summary>
public class WayPointReference
{
    public uint m_iWayPointId;
    public int m_iSourceX;
    public int m_iSourceZ;
    public int m_iHeightLayer;
}

/// <summary>
/// The monster waypoint map PF_AStar loads (the runtime waypoint file), with its waypoints by id.
/// </summary>
public class PF_MonsterMapInfo : WayPointMapRuntimeData
{
    public Dictionary<uint, WayPointReference> m_kWayPointDic = new Dictionary<uint, WayPointReference>();
    private readonly List<uint> m_kRangeList = new List<uint>();

    public void LoadWayPointMap(FilePtrInfo filePtrInfo, string path)
    {
        ReadFromFile(filePtrInfo, path);
        m_kWayPointDic.Clear();
        foreach (var pair in m_kWayPointNodeDict)
        {
            m_kWayPointDic[pair.Key] = new WayPointReference { m_iWayPointId = pair.Key, m_iSourceX = pair.Value.PosX, m_iSourceZ = pair.Value.PosZ, m_iHeightLayer = pair.Value.Layer };
        }
    }

    /// <summary>
    /// The distance from cell (x, z) on layer to the waypoint the cell refers to; 0 when it refers
    /// to none.
    /// </summary>
    public float GetMoveCost(int x, int z, int layer)
    {
        uint wayRef = GetWayPointRef(x, z, layer);
        if (wayRef == 0 || !m_kWayPointDic.TryGetValue(wayRef, out WayPointReference point))
            return 0f;
        return Mathf.Sqrt((point.m_iSourceX - x) * (point.m_iSourceX - x) + (point.m_iSourceZ - z) * (point.m_iSourceZ - z));
    }

    /// <summary>
    /// Waypoints within limit of (x, z), nearest first (only those with monsters when
    /// onlyMonsterPoints); heightType is the nearest one's layer, count how many were found. The
    /// list is reused by the next call.
    /// </summary>
    public List<uint> GetWayPointInCircleRange(float x, float z, int limit, out int heightType, out int count, bool onlyMonsterPoints)
    {
        m_kRangeList.Clear();
        foreach (var pair in m_kWayPointDic)
        {
            WayPointReference point = pair.Value;
            float dx = point.m_iSourceX - x, dz = point.m_iSourceZ - z;
            if (dx * dx + dz * dz > limit * limit)
                continue;
            if (onlyMonsterPoints && (!m_kWayPointNodeDict.TryGetValue(pair.Key, out var node) || node.MonsterIdDict == null || node.MonsterIdDict.Count == 0))
                continue;
            m_kRangeList.Add(pair.Key);
        }
        m_kRangeList.Sort((a, b) => Distance(a, x, z).CompareTo(Distance(b, x, z)));
        count = m_kRangeList.Count;
        heightType = count > 0 ? m_kWayPointDic[m_kRangeList[0]].m_iHeightLayer : 0;
        return m_kRangeList;
    }

    private float Distance(uint id, float x, float z)
    {
        WayPointReference point = m_kWayPointDic[id];
        return (point.m_iSourceX - x) * (point.m_iSourceX - x) + (point.m_iSourceZ - z) * (point.m_iSourceZ - z);
    }

    /// <summary>
    /// Cell of a grid index (x * height + z, as GetGridIndex).
    /// </summary>
    public void GetXZ(int gridIndex, out int x, out int z)
    {
        x = (int)(gridIndex / m_uHeight);
        z = (int)(gridIndex % m_uHeight);
    }

    public void Clear()
    {
        m_kWayPointDic.Clear();
        Release();
    }
}
