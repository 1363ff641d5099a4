/*
 * Loads a model's grid mask data by resource name, caches it under sequential integer ids, and
 * stamps the model's walkability and height cells into an A* grid replacer at a given position and
 * rotation. Lua calls LoadAndGetId first to get an id. It then calls AddObstacleAt or AddObstacle
 * with that id, and RemoveObstacle with the replacer that comes back. The two maps are shared
 * static state; Clear empties both but leaves the id counter running.
 */
using System;
using System.Runtime.CompilerServices;

using HappyEngine;
using HappyEngine.Base;
using MapProto;
using UnityEngine;
using XLua;
using System.Collections.Generic;

[LuaWhiteList]
[Hotfix(Flag = HotfixFlagInValue.No)]
public static class ModelAstarHelper
{
    /// <summary>
    /// 资源名与唯一Id 映射
    /// </summary>
    public static Dictionary<string, int> ResourceIdMap = new Dictionary<string, int>();
    /// <summary>
    /// 模型格子数据Id与数据 映射
    /// </summary>
    public static Dictionary<int, SurfaceMaskData> MaskDataMap = new Dictionary<int, SurfaceMaskData>();
    /// <summary>
    /// Clear does not reset this counter, so ids handed out before a Clear are not handed out
    /// again.
    /// </summary>
    private static int s_iNextId = 1;// 编号
    /// <summary>
    /// 清除数据
    /// </summary>
    [LuaExportWhiteList]
    public static void Clear()
    {
        MaskDataMap.Clear();
        ResourceIdMap.Clear();
    }
    /// <summary>
    /// Data is stored only after both the load and the parse succeed. A failure records nothing, so
    /// a later call with the same name tries the load again.
    /// </summary>
    private static SurfaceMaskData LoadMaskData(string a)
    {
        var b = UT_ResourceLoadManager.Instance.LoadUserData(a);
        if (b == null)
        {
            GS_Debug.LogFormat(LogType.Error, false, "模型格子数据加载失败1:" + a + " Error!!!");
            return null;
        }
        var c = SurfaceMaskData.Parser.ParseFrom(b);
        if (c == null)
        {
            GS_Debug.LogFormat(LogType.Error, false, "模型格子数据加载失败2:" + a + " Error!!!");
            return null;
        }
        ResourceIdMap.Add(a, s_iNextId);
        MaskDataMap.Add(s_iNextId, c);
        s_iNextId += 1;//只加
        return c;
    }
    /// <summary>
    /// 加载数据 并发送缓存
    /// </summary>
    /// <param name="a">资源名</param>
    /// <returns>唯一Id</returns>
    [LuaExportWhiteList]
    public static int LoadAndGetId(string a)
    {
        // A cached name returns its id at once; otherwise the data is loaded, and -1 means the
        // resource was missing or failed to parse.
        int b;
        if (ResourceIdMap.TryGetValue(a, out b))
        {
            return b;
        }
        else if (LoadMaskData(a) == null)
        {
            return -1;
        }
        return ResourceIdMap[a];
    }
    /// <summary>
    /// 返回刚加进去的AstarGrid
    /// </summary>
    [LuaExportWhiteList]
    public static PF_AStar.GridReplacer AddObstacleAt(
        PF_AStar.GridReplacer a,
        int b,
        float c,
        float d,
        float e,
        float g,
        int h)
    {
        // Lua-facing form of AddObstacle: c, d and e make the base point, g is the yaw in degrees
        // and h is the priority layer.
        return AddObstacle(a, b,
            new Vector3(c, d, e), g, h);
    }
    /// <summary>
    /// 返回刚加进去的AstarGrid
    /// </summary>
    /// <param name="a">你要把障碍添加到的上一个AstarGrid 没有传入null</param>
    /// <param name="b">唯一简易模型数据表Id</param>
    /// <param name="c">增加障碍的基准坐标 <基础格子中心点>叠加c是新添加的障碍块</param>
    /// <param name="d">需要旋转的角度</param>
    /// <param name="e">加入到第几层 返回唯一表key 0是没有 1默认 -1是我自己用</param>
    [Hotfix(Flag = HotfixFlagInValue.No)]
    public static PF_AStar.GridReplacer AddObstacle(
        PF_AStar.GridReplacer a,
        int b,
        Vector3 c,
        float d,
        int e
    )
    {
        SurfaceMaskData f;
        if (!MaskDataMap.TryGetValue(b, out f))
        {
            GS_Debug.LogFormat(LogType.Error, false, "没有找到Id为:" + b + "的物体格子信息 Error!!!");
            return null;
        }
        // With no replacer passed in, a fresh one is taken from PF_AStar and registered before any
        // cells are written.
        if (a == null)
        {
            a = PF_AStar.Instance.GetUsableGridReplacer();
            PF_AStar.Instance.AddGridReplacerImp(a, true);
        }
        PF_AStar.Instance.RemoveGridReplacerExceptActiveReplacer(a);
        a.m_iPriority = e;
        Vector3 h = new Vector3(f.CenterX, 0, f.CenterZ);
        // Yaw about the world up axis, applied to each cell's offset from the mask centre.
        Quaternion i = Quaternion.AngleAxis(d, Vector3.up);
        // Worked case: centre (2,0,2), cell (3,0,2), d = 90 and c = (10,0,10) give offset (1,0,0),
        // which rotates to (0,0,-1), so the cell lands at grid (10, 9) after rounding.
        for (int l = f.NodeDatas.Count, n = 0; n < l; n += 1)
        {
            MaskNodeData o = f.NodeDatas[n];
            // Cells without a valid height are skipped and leave the grid untouched at their
            // position.
            if (!o.BHeightValid)
            {
                continue;
            }
            Vector3 p = new Vector3(o.X, 0, o.Z);
            Vector3 r = i * (p - h) + c;
            // Positions are rounded to whole grid indices, so two rotated cells can round to the
            // same index; the height is passed scaled by ten.
            a.AddReplacerData(Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.z), o.BWalkAble, (byte)o.GridLevel, (o.Height * 10));
        }
        // Runs once, after every cell has been added to the replacer.
        PF_AStar.Instance.FillGridReplacerIndexmap(a);
        return a;
    }
    /// <summary>
    /// 把障碍缓存清除
    /// </summary>
    [LuaExportWhiteList]
    public static void RemoveObstacle(PF_AStar.GridReplacer a)
    {
        PF_AStar.Instance.DoRemoveGridReplacer(a, true);
    }
}
