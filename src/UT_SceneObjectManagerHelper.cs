/*
 * Lets Lua create and query SceneObjectManager instances through a shared buffer instead of call
 * arguments. Each method reads its inputs from numbered slots of m_LuaArr, and Obf_Ed writes its
 * results back into the same buffer. Created managers live in m_ManagerMap under their hash code,
 * which Lua keeps as the handle for later calls. Obf_ed must install the buffer before any method
 * that reads slots runs, and a call with an unknown handle logs an error and returns false or
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;
using HappyEngine.ShawnLib;
using HappyEngine.ShawnLib.Utility;
using System.Diagnostics;

[XLua.LuaCallCSharp(GenFlag.No)]
public static class UT_SceneObjectManagerHelper
{
    /// <summary>
    /// Maps each handle to its manager; an entry stays, and keeps its manager referenced, until
    /// Obf_cd removes it.
    /// </summary>
    private static Dictionary<int, SceneObjectManager> m_ManagerMap = new Dictionary<int, SceneObjectManager>();

    private const string m_strError1 = "对象没找到";
    private const string m_strError2 = "对象没找到要删除的对象";
    /// <summary>
    /// The shared argument and result buffer set by Obf_ed; every method here starts its slot
    /// numbers at 1.
    /// </summary>
    private static LuaArrAccess m_LuaArr;

    /// <summary>
    /// Slots 1 to 4 give the area's origin and size and slot 5 its type; the method returns the new
    /// handle.
    /// </summary>
    public static int Obf_Bd()
    {
        float x = (float)m_LuaArr.Obf_pAD(1);
        float y = (float)m_LuaArr.Obf_pAD(2);
        float width = (float)m_LuaArr.Obf_pAD(3);
        float height = (float)m_LuaArr.Obf_pAD(4);
        int type = m_LuaArr.Obf_oAD(5);
        SceneObjectManager mgr = new SceneObjectManager(new Vector2(x, y), width, height, type);
        int hashCode = mgr.GetHashCode();
        // Dictionary.Add throws if a stored manager already has this hash code, so an existing
        // handle is never silently replaced.
        m_ManagerMap.Add(hashCode, mgr);
        return hashCode;
    }

    /// <summary>
    /// Takes the handle directly rather than from the buffer; an unknown handle only logs
    /// m_strError2.
    /// </summary>
    public static void Obf_cd(int nMgrIndex)
    {
        if (!m_ManagerMap.Remove(nMgrIndex))
        {
            UnityEngine.Debug.LogError(m_strError2);
        }
    }

    /// <summary>
    /// Slot 1 holds the handle, slot 2 the object id, slots 3 to 6 its rectangle and slot 7 its
    /// tags. The method returns what mgr.Add reports, or false for an unknown handle.
    /// </summary>
    public static bool Obf_Cd()
    {
        int nMgrIndex = m_LuaArr.Obf_oAD(1);
        SceneObjectManager mgr;
        if (!m_ManagerMap.TryGetValue(nMgrIndex, out mgr))
        {
            UnityEngine.Debug.LogError(m_strError1);
            return false;
        }

        long id = (long)m_LuaArr.Obf_pAD(2);
        float x = (float)m_LuaArr.Obf_pAD(3);
        float y = (float)m_LuaArr.Obf_pAD(4);
        float width = (float)m_LuaArr.Obf_pAD(5);
        float height = (float)m_LuaArr.Obf_pAD(6);
        int tags = m_LuaArr.Obf_oAD(7);

        GeoUtility.AABBRect rect = new GeoUtility.AABBRect();
        rect.x = x;
        rect.y = y;
        rect.width = width;
        rect.height = height;

        return mgr.Add(id, ref rect, tags, null);
    }

    /// <summary>
    /// Reads the handle and id from slots 1 and 2, then removes that id from the manager.
    /// </summary>
    public static void Obf_dd()
    {
        int nMgrIndex = m_LuaArr.Obf_oAD(1);
        long id = (long)m_LuaArr.Obf_pAD(2);
        SceneObjectManager mgr;
        if (!m_ManagerMap.TryGetValue(nMgrIndex, out mgr))
        {
            UnityEngine.Debug.LogError(m_strError1);
            return;
        }
        mgr.Remove(id);
    }

    /// <summary>
    /// Slots 1 to 4 give the handle, the id and the new x and y, which go to mgr.Modify.
    /// </summary>
    public static void Obf_Dd()
    {
        int nMgrIndex = m_LuaArr.Obf_oAD(1);
        long id = (long)m_LuaArr.Obf_pAD(2);
        float x = (float)m_LuaArr.Obf_pAD(3);
        float y = (float)m_LuaArr.Obf_pAD(4);
        SceneObjectManager mgr;
        if (!m_ManagerMap.TryGetValue(nMgrIndex, out mgr))
        {
            UnityEngine.Debug.LogError(m_strError1);
            return;
        }
        Vector2 position = new Vector2(x, y);
        mgr.Modify(id, ref position);
    }

    /// <summary>
    /// Must run first, because every slot-reading method dereferences m_LuaArr.
    /// </summary>
    public static void Obf_ed(LuaArrAccess luaArr)
    {
        m_LuaArr = luaArr;
    }

    /// <summary>
    /// Reused by every Obf_Ed call and cleared first, so results never carry over. As a set, it
    /// holds each object only once, in HashSet enumeration order.
    /// </summary>
    private static HashSet<SceneObjectManager.IObjectData> m_resultBuffer = new HashSet<SceneObjectManager.IObjectData>();
    public static void Obf_Ed()
    {
        int nMgrIndex = m_LuaArr.Obf_oAD(1);
        SceneObjectManager mgr;
        if (!m_ManagerMap.TryGetValue(nMgrIndex, out mgr))
        {
            UnityEngine.Debug.LogError(m_strError1);
            return;
        }
        float x = (float)m_LuaArr.Obf_pAD(2);
        float y = (float)m_LuaArr.Obf_pAD(3);
        float width = (float)m_LuaArr.Obf_pAD(4);
        float height = (float)m_LuaArr.Obf_pAD(5);
        // Slot 6 caps how many objects Overlap collects, and slot 7 is passed on as the TagsFilter
        // value.
        int maxCount = m_LuaArr.Obf_oAD(6);
        int tagsFilter = m_LuaArr.Obf_oAD(7);

        GeoUtility.AABBRect queryRect = new GeoUtility.AABBRect();
        queryRect.x = x;
        queryRect.y = y;
        queryRect.width = width;
        queryRect.height = height;

        m_resultBuffer.Clear();
        mgr.Overlap(ref queryRect, maxCount, (SceneObjectManager.TagsFilter)tagsFilter, m_resultBuffer);

        // Slot 1 is reset to 0 first, so a query with no hits leaves 0 there.
        m_LuaArr.Obf_PAD(1, 0d);
        if (m_resultBuffer.Count > 0)
        {
            int supportCount = 1;
            foreach (var data in m_resultBuffer)
            {
                // Stops before writing past the value Obf_NAD returns. For example, with 3 there,
                // ids go to slots 2 and 3, and the third hit logs an error and stops.
                if (supportCount >= m_LuaArr.Obf_NAD())
                {
                    HappyEngine.GS_Debug.LogFormat(LogType.Error, true, "OverLapTest ret array capacity is not enough, need {0} but only {1}", supportCount, m_LuaArr.Obf_NAD());
                    break;
                }

                supportCount++;
                m_LuaArr.Obf_PAD(supportCount, (double)data.id);
            }

            // Slot 1 ends as the last written slot index, one more than the id count; two ids in
            // slots 2 and 3 leave 3.
            m_LuaArr.Obf_PAD(1, (double)supportCount);
        }
    }

    /// <summary>
    /// Calls to this method remain only in builds that define UNITY_EDITOR.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Obf_fd()
    {
        foreach (var pair in m_ManagerMap)
        {
        }
    }
}
