/*
 * Converts waypoint map data into the flat binary layout that WayPointMapRuntimeData reads, reads
 * its node section back, and formats editor and runtime map data as text. Serialize first gathers
 * every value as ints and sums the node sizes, so it can allocate one buffer of the right length.
 * It then copies the ints and has each node write itself after them. The text helpers share two
 * static builders. WayPointMapToString uses its own builder because it calls MonsterPointToString,
 * which clears the other one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HappyEngine.Runtime;
using SceneEditor.Data;
using UnityEngine;

public static class WayPointConvert
{
    /// <summary>
    /// Reused across calls: each returned string is a separate copy, but the next call clears this
    /// builder.
    /// </summary>
    private static StringBuilder s_kBuilder = new();
    private static StringBuilder s_kMapBuilder = new();

    /// <summary>
    /// Writes the runtime file that WayPointMapRuntimeData.ReadFromFile reads: width, height, the
    /// cell count and one ground waypoint per cell (cells in MKMapGridRefs order, x * height + z),
    /// the higher layers as (gridLayerKey, waypoint) pairs, then the waypoint count and the nodes.
    /// </summary>
    public static unsafe byte[] Serialize(WayPointMap mapData)
    {
        // Used only for its key packing; a fresh instance holds no nodes or layers.
        var keyHelper = new WayPointMapRuntimeData();
        var ints = new List<int> { (int)mapData.MIWidth, (int)mapData.MIHeight, mapData.MKMapGridRefs.Count };
        var layers = new List<int>();
        for (int i = 0; i < mapData.MKMapGridRefs.Count; i++)
        {
            GridLayerData gridData = mapData.MKMapGridRefs[i];
            ints.Add(gridData.MIWayPointRef);
            foreach (LayerData layerData in gridData.LayerDatas)
            {
                // Cell i maps back to x = i / height and z = i % height, the inverse of
                // GetGridIndex. With height 4, cell 9 gives x 2, z 1.
                layers.Add(keyHelper.BuildGridLayerKey(i / (int)mapData.MIHeight, i % (int)mapData.MIHeight, layerData.MILayerIndex));
                layers.Add(layerData.MIWayPointRef);
            }
        }
        // The number of pairs is stored before the pairs, not the number of ints.
        ints.Add(layers.Count / 2);
        ints.AddRange(layers);
        ints.Add(mapData.MKMonsterPoints.Count);
        var nodes = new List<WayPointNodeInfo>();
        // InitFromMonsterPoint adds each node's encoded size to this total, and the total sizes
        // the buffer below.
        int nodeBytes = 0;
        foreach (var pair in mapData.MKMonsterPoints)
        {
            var node = new WayPointNodeInfo();
            node.InitFromMonsterPoint(pair.Value, ref nodeBytes);
            nodes.Add(node);
        }
        // A 2 by 2 map with one higher layer and one node gives 11 ints (2, 2, 4, four refs, 1,
        // key, ref, 1), so 44 bytes come before the node bytes.
        byte[] bytes = new byte[ints.Count * 4 + nodeBytes];
        // BlockCopy copies the raw bytes of the ints in the machine's byte order.
        Buffer.BlockCopy(ints.ToArray(), 0, bytes, 0, ints.Count * 4);
        fixed (byte* start = bytes)
        {
            byte* ptr = start + ints.Count * 4;
            foreach (WayPointNodeInfo node in nodes)
            {
                int size = 0;
                // With true, the node writes itself at ptr and reports its length in size, which
                // moves ptr on to the next node.
                node.Serialize(ptr, ref size, true);
                ptr += size;
            }
        }
        return bytes;
    }
    
    /// <summary>
    /// Reads the waypoint part of a runtime file at handle (the count, then the nodes) into outValue;
    /// a repeated id keeps the first node.
    /// </summary>
    public static unsafe void Deserialize(IntPtr handle, Dictionary<uint, WayPointNodeInfo> outValue)
    {
        // handle must point at the waypoint count, past the grid and layer blocks that Serialize
        // writes before it.
        int* data = (int*)handle.ToPointer();
        int count = data[0];
        byte* ptr = (byte*)(data + 1);
        for (int i = 0; i < count; i++)
        {
            int size = 0;
            var node = new WayPointNodeInfo();
            // With false, Serialize fills the node from ptr. Each node's length comes from its own
            // data, so nodes can only be read in order.
            node.Serialize(ptr, ref size, false);
            ptr += size;
            outValue.TryAdd(node.Id, node);
        }
    }

    public static string MonsterPointToString(MonsterPoint point)
    {
        s_kBuilder.Clear();
            
        s_kBuilder.AppendLine($"monsterPoint: id:{point.MLId}, pos:{point.MIPosX}, {point.MIPosZ}, layer:{point.MILayer}");
        s_kBuilder.AppendLine("\t linkData:");
        for (int ii = 0; ii < point.MKLinks.Count; ii++)
        {
            var link = point.MKLinks[ii];
            s_kBuilder.AppendLine($"\t\t i:{ii}, target:{link.MITarget}, cost:{link.MFCost}");
        }
        s_kBuilder.AppendLine("\t monsterIdData:");
        for (int ii = 0; ii < point.MKMonsterIds.Count; ii++)
        {
            s_kBuilder.AppendLine($"\t\t i:{ii}, monsterId:{point.MKMonsterIds[ii]}");
        }

        return s_kBuilder.ToString();
    }

    public static string WayPointMapToString(WayPointMap mapData)
    {
        s_kMapBuilder.Clear();
            
        s_kMapBuilder.AppendLine($"WayPointMapData: width:{mapData.MIWidth}, height:{mapData.MIHeight}");
        s_kMapBuilder.AppendLine($"normalDataCount:{mapData.MKMapGridRefs.Count}");
        for (int i = 0; i < mapData.MKMapGridRefs.Count; i++)
        {
            GridLayerData layerData = mapData.MKMapGridRefs[i];
            s_kMapBuilder.AppendLine($"\t i:{i}, wayPointRef:{layerData.MIWayPointRef}");
            for (int j = 0; j < layerData.LayerDatas.Count; j++)
            {
                LayerData layerData1 = layerData.LayerDatas[j];
                s_kMapBuilder.AppendLine($"\t\t layer:{layerData1.MILayerIndex}, wayPointRef:{layerData1.MIWayPointRef}");
            }
        }

        s_kMapBuilder.AppendLine("MonsterPointInfo:");
        foreach (var pair in mapData.MKMonsterPoints)
        {
            s_kMapBuilder.AppendLine(MonsterPointToString(pair.Value));
        }
        
        return s_kMapBuilder.ToString();
    }

    public static string RuntimeDataToString(WayPointMapRuntimeData data)
    {
        s_kBuilder.Clear();
            
        s_kBuilder.AppendLine($"WayPointRuntimeData: width:{data.m_uWidth}, height:{data.m_uHeight}");
        long normalDataCount = data.m_uWidth * data.m_uHeight;
        s_kBuilder.AppendLine($"normalDataCount:{normalDataCount}");
        int index = 0;
        for (ulong i = 0; i < data.m_uWidth; i++)
        {
            for (ulong j = 0; j < data.m_uHeight; j++)
            {
                // Layer 0 is read from the open grid file, with one seek and one read per cell.
                uint wayPointRef = data.GetWayPointRef((int)i, (int)j, 0);
                s_kBuilder.AppendLine($"\t index:{index}, x:{i}, z:{j}, wayPointRef:{wayPointRef}");

                // Layers are probed upward from 1 and listing stops at the first missing key, so a
                // cell with layers 1 and 3 but no layer 2 shows only layer 1.
                for (int k = 1; k < 128; k++)
                {
                    int iIndex = data.BuildGridLayerKey((int)i, (int)j, k);
                    if (!data.m_kGridLayerDict.TryGetValue(iIndex, out uint pointRef))
                        break;
                    
                    s_kBuilder.AppendLine($"\t\t layer:{k}, pointRef:{pointRef}");
                
                }
                index++;
            }
        }
        
        s_kBuilder.AppendLine("MonsterPointInfo:");
        // Nodes are printed through their own ToString, in dictionary order.
        foreach (var pair in data.m_kWayPointNodeDict)
        {
            var point = pair.Value;
            s_kBuilder.AppendLine($"{point}");
        }
        
        return s_kBuilder.ToString();
    }
}
