using System;
using System.Collections.Generic;
using System.Text;
using HappyEngine.Runtime;
using SceneEditor.Data;
using UnityEngine;

public static class WayPointConvert
{
    /// <summary>
    /// Shared builders make these methods unsafe to call from more than one thread at once.
    /// </summary>
    private static StringBuilder s_kBuilder = new();
    private static StringBuilder s_kMapBuilder = new();

    public static byte[] Serialize(WayPointMap mapData)
    {
        return null;
    }
    
    public static void Deserialize(IntPtr handle, Dictionary<uint, Obf_cc> outValue)
    {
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
            // MonsterPointToString clears s_kBuilder, not s_kMapBuilder, so nesting it here is
            // safe for the map text.
            s_kMapBuilder.AppendLine(MonsterPointToString(pair.Value));
        }
        
        return s_kMapBuilder.ToString();
    }

    public static string RuntimeDataToString(WayPointMapRuntimeData data)
    {
        s_kBuilder.Clear();
            
        s_kBuilder.AppendLine($"WayPointRuntimeData: width:{data.m_uWidth}, height:{data.m_uHeight}");
        // Both operands are uint, so the product wraps before the widening to long.
        long normalDataCount = data.m_uWidth * data.m_uHeight;
        s_kBuilder.AppendLine($"normalDataCount:{normalDataCount}");
        int index = 0;
        for (ulong i = 0; i < data.m_uWidth; i++)
        {
            for (ulong j = 0; j < data.m_uHeight; j++)
            {
                // Each cell costs one file seek and read, so this dump is slow on large maps.
                uint wayPointRef = data.GetWayPointRef((int)i, (int)j, 0);
                s_kBuilder.AppendLine($"\t index:{index}, x:{i}, z:{j}, wayPointRef:{wayPointRef}");

                // Layers are listed upward from 1 and the scan stops at the first missing one, so
                // a layer after a gap is not printed.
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
        foreach (var pair in data.m_kWayPointNodeDict)
        {
            var point = pair.Value;
            s_kBuilder.AppendLine($"{point}");
        }
        
        return s_kBuilder.ToString();
    }
}
