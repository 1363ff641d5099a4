/*
 * Holds one monster waypoint node: its id, grid position, layer, a map from monster id to an int
 * reference, and its outgoing links. A node is filled either from editor data by
 * InitFromMonsterPoint or from a raw buffer by Serialize. Serialize can also write the node as a
 * flat run of 32-bit ints: Id, PosX, PosZ, Layer, the monster count and key/value pairs, then the
 * link count and PointId/Cost pairs. GetByteSize and InitFromMonsterPoint report that run's size
 * at four bytes per int, which callers use to size the buffer. Dispose resets the node for pooling
 * and returns its links to the WayPointLink pool.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HappyEngine.Base;
using SceneEditor.Data;
using UnityEngine;

/// <summary>
/// 怪物路点节点数据 - 支持从编辑器数据构建以及按 int 序列化/反序列化
/// </summary>
public class WayPointNodeInfo : IPool, IDisposable
{
    public uint Id;
    public int PosX;
    public int PosZ;
    public int Layer;
    // 怪物 ID -> 路点引用
    public Dictionary<int, int> MonsterIdDict;
    // 连接列表
    public List<WayPointLink> LinkDataList;

    /// <summary>
    /// One builder is shared by every instance; ToString clears it first, so each call returns only
    /// its own text.
    /// </summary>
    private static StringBuilder s_stringBuilder = new StringBuilder();

    public void Dispose()
    {
        Id = 0u;
        PosX = 0;
        PosZ = 0;
        Layer = 0;
        // The dictionary is only emptied and kept for reuse, while the link list is dropped after
        // its links go back to the pool.
        MonsterIdDict?.Clear();
        if (LinkDataList != null)
        {
            foreach (WayPointLink link in LinkDataList)
            {
                HObjectPool<WayPointLink>.Push(link);
            }
            LinkDataList.Clear();
            LinkDataList = null;
        }
    }

    public void Revive()
    {
    }

    public override string ToString()
    {
        s_stringBuilder.Clear();
        s_stringBuilder.AppendLine(string.Format("wayPointNodeInfo: id:{0}, pos:{1}, {2}, layer:{3}", Id, PosX, PosZ, Layer));
        s_stringBuilder.AppendLine("LinkDataList");
        if (LinkDataList != null)
        {
            for (int i = 0; i < LinkDataList.Count; i++)
            {
                WayPointLink link = LinkDataList[i];
                s_stringBuilder.AppendLine(string.Format("\t Cost:{0}, target:{1}", link.Cost, link.PointId));
            }
        }
        s_stringBuilder.AppendLine("MonsterIdDict:");
        if (MonsterIdDict != null)
        {
            foreach (KeyValuePair<int, int> pair in MonsterIdDict)
            {
                s_stringBuilder.AppendLine(string.Format("\t id:{0}, wayPointRef:{1}", pair.Key, pair.Value));
            }
        }
        return s_stringBuilder.ToString();
    }

    /// <summary>
    /// 获取序列化所需字节数
    /// </summary>
    public int GetByteSize()
    {
        // 4 个基础字段 + 字典数量 + 连接数量
        int intCount = 6;
        // The starting 6 covers the four base fields plus the two count ints, which are written
        // even when a collection is null.
        if (MonsterIdDict != null)
        {
            intCount += MonsterIdDict.Count * 2;
        }
        if (LinkDataList != null)
        {
            intCount += LinkDataList.Count * 2;
        }
        // Example: 2 monsters and 3 links give 6 + 4 + 6 = 16 ints, or 64 bytes, matching what
        // Serialize writes.
        return intCount * 4;
    }

    /// <summary>
    /// 从编辑器怪物点数据构建，并累加所需字节数
    /// </summary>
    public void InitFromMonsterPoint(MonsterPoint point, ref int byteSize)
    {
        int intCount = 0;
        Id = point.MLId;
        PosX = (int)point.MIPosX;
        PosZ = (int)point.MIPosZ;
        Layer = (int)point.MILayer;
        intCount += 4;

        MonsterIdDict = new Dictionary<int, int>(point.MKMonsterIds.Count);
        intCount++;
        foreach (long monsterId in point.MKMonsterIds)
        {
            // Duplicate ids in the editor list are dropped by TryAdd and not counted, so the size
            // matches the entries Serialize will write; every reference value starts at 0.
            if (MonsterIdDict.TryAdd((int)monsterId, 0))
            {
                intCount += 2;
            }
        }

        LinkDataList = new List<WayPointLink>(point.MKLinks.Count);
        intCount++;
        foreach (MonsterPointLink pointLink in point.MKLinks)
        {
            // Links here are created with new rather than taken from the pool, though Dispose
            // still pushes them into it.
            WayPointLink link = new WayPointLink { PointId = (int)pointLink.MITarget, Cost = pointLink.MFCost };
            LinkDataList.Add(link);
            intCount += 2;
        }

        // byteSize is added to, not replaced, so a caller can sum the sizes of many nodes in one
        // variable.
        byteSize = byteSize + intCount * 4;
    }

    /// <summary>
    /// 按 int 读写节点数据
    /// </summary>
    /// <param name="buffer">数据缓冲区</param>
    /// <param name="byteSize">本次读写的字节数</param>
    /// <param name="write">true 为写入，false 为读取</param>
    public unsafe void Serialize(byte* buffer, ref int byteSize, bool write)
    {
        // The buffer is addressed as ints starting at this node and must hold at least
        // GetByteSize() bytes.
        int* data = (int*)buffer;
        int offset = 0;
        if (write)
        {
            data[offset++] = (int)Id;
            data[offset++] = PosX;
            data[offset++] = PosZ;
            data[offset++] = Layer;

            data[offset++] = MonsterIdDict == null ? 0 : MonsterIdDict.Count;
            if (MonsterIdDict != null)
            {
                foreach (KeyValuePair<int, int> pair in MonsterIdDict)
                {
                    data[offset++] = pair.Key;
                    data[offset++] = pair.Value;
                }
            }

            data[offset++] = LinkDataList == null ? 0 : LinkDataList.Count;
            if (LinkDataList != null)
            {
                foreach (WayPointLink link in LinkDataList)
                {
                    data[offset++] = link.PointId;
                    // Cost goes through an int cast, so only its integer part is kept if it
                    // carries a fraction.
                    data[offset++] = (int)link.Cost;
                }
            }
        }
        else
        {
            Id = (uint)data[offset++];
            PosX = data[offset++];
            PosZ = data[offset++];
            Layer = data[offset++];

            int monsterCount = data[offset++];
            // A count of 0 leaves MonsterIdDict untouched: null on a new node, empty after
            // Dispose.
            if (monsterCount > 0)
            {
                MonsterIdDict = new Dictionary<int, int>(monsterCount);
                for (int i = 0; i < monsterCount; i++)
                {
                    int monsterId = data[offset++];
                    int wayPointRef = data[offset++];
                    // A duplicate id is logged and skipped, keeping the first value, but its two
                    // ints are still consumed so the offset stays aligned.
                    if (MonsterIdDict.ContainsKey(monsterId))
                    {
                        Debug.LogError(string.Format("MonsterId Conflict! monsterId:{0}, id:{1}, posX:{2}, posZ:{3}, layer:{4}", monsterId, Id, PosX, PosZ, Layer));
                    }
                    else
                    {
                        MonsterIdDict.Add(monsterId, wayPointRef);
                    }
                }
            }

            int linkCount = data[offset++];
            // As with monsters, a count of 0 leaves LinkDataList untouched, which is null after
            // Dispose.
            if (linkCount > 0)
            {
                LinkDataList = new List<WayPointLink>(linkCount);
                for (int i = 0; i < linkCount; i++)
                {
                    // Links come from the pool, pairing with the push in Dispose.
                    WayPointLink link = HObjectPool<WayPointLink>.Pop();
                    link.PointId = data[offset++];
                    link.Cost = data[offset++];
                    LinkDataList.Add(link);
                }
            }
        }
        // Unlike InitFromMonsterPoint, this sets byteSize to the bytes just consumed, so the
        // caller can advance its pointer by it to reach the next node.
        byteSize = offset * 4;
    }
}
