/*
 * Finds monster and NPC colliders lying between the camera and the focused player and reports them
 * to Lua by UUID through OnOcclusionCallBack. A true flag means the collider is occluding now, and
 * false means it has stopped. InitGame must run first to fetch the main camera and focus transform
 * and to enable work. DoUpdate, called from outside, runs the check once every iTickInterval
 * calls. Each check fills one hash set and compares it with the previous one, then swaps the two
 * sets so none is allocated per check. DeInit reports false for everything still tracked and
 * resets all state.
 */
using System;
using System.Collections.Generic;

using Game.Collider;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;
using XLua;

[ExecuteInEditMode]
[LuaCallCSharp]
[LuaWhiteList]
public class LC_CamOcclusionManager : Singleton<LC_CamOcclusionManager>
{
    public Camera rCameraIns;
    public Transform rCameraTargetTransform;

    private int iTick;
    private bool isWorking;

    /// <summary>
    /// LUA用来处理遮挡
    /// </summary>
    [LuaExportWhiteList]
    public Action<long, bool> OnOcclusionCallBack;

    /// <summary>
    /// OverlapBox的BoxSize
    /// </summary>
    Vector3 vBoxSize = new Vector3(15, 15, 0);

    /// <summary>
    /// 筛选Collider的Layer
    /// </summary>
    public LayerMask rLayer = UT_Layer.MASK_MONSTER | UT_Layer.MASK_NPC;

    /// <summary>
    /// 当前被遮挡的碰撞体
    /// </summary>
    private HashSet<CP_ColliderBase> CurrentCollider = new HashSet<CP_ColliderBase>();

    /// <summary>
    /// 另一个列表，读写分离，处理无GC Alloc
    /// </summary>
    private HashSet<CP_ColliderBase> TempCollider = new HashSet<CP_ColliderBase>();

    /// <summary>
    /// 存储OverlapBox监测到的碰撞体
    /// </summary>
    private Collider[] vBuffer = new Collider[100];

    /// <summary>
    /// Ids added by AddIgnoreId are skipped by every later check; only DeInit clears them.
    /// </summary>
    private HashSet<long> IgnoreId = new HashSet<long>();

    /// <summary>
    /// 相机每N帧检测一次
    /// </summary>
    private int iTickInterval = 2;

    #region LuaInterface

    [LuaExportWhiteList]
    public void InitGame()
    {
        rCameraIns = LC_WorldManager.Instance.m_kMainCamera;
        rCameraTargetTransform = LC_WorldManager.Instance.GetPlayerInFocus();
        isWorking = true;
    }

    [LuaExportWhiteList]
    public void DeInit()
    {
        rCameraIns = null;
        rCameraTargetTransform = null;
        // Every tracked collider is reported false before clearing, so Lua can restore anything it
        // hid.
        foreach (CP_ColliderBase collider in CurrentCollider)
        {
            OnOcclusionCallBack?.Invoke(collider.m_iUUID, false);
        }
        CurrentCollider.Clear();
        TempCollider.Clear();
        IgnoreId.Clear();
        iTick = 0;
        isWorking = false;
    }

    /// <summary>
    /// With the default interval of 2, iTick goes 1 and then 2, so the check runs on every second
    /// call and the counter returns to 0.
    /// </summary>
    public void DoUpdate()
    {
        if (!isWorking)
            return;
        if (rCameraIns == null || rCameraTargetTransform == null)
            return;

        iTick++;

        if (iTick >= iTickInterval)
        {
            iTick = 0;
            UpdateCollider();
        }
    }

    /// <summary>
    /// 检测相机射线内的碰撞体并处理遮挡
    /// </summary>
    private void UpdateCollider()
    {
        Vector3 rCameraPos = rCameraIns.transform.position;
        Vector3 rTargetPos = rCameraTargetTransform.position;
        // The box is 15 by 15 across, and its length is the camera-to-target distance plus 5. It
        // is centred at the midpoint and turned along dir, so it reaches 2.5 past each end; for a
        // distance of 20 the half extents are (7.5, 7.5, 12.5).
        Vector3 dir =  rTargetPos - rCameraPos;
        float distance = dir.magnitude;
        vBoxSize.z = distance + 5;
        Vector3 rCenterPos = rCameraPos + dir * 0.5f;
        Quaternion rBoxRotation = Quaternion.LookRotation(dir.normalized);

        // At most 100 hits fit in vBuffer, so any overlaps beyond that are not seen in this check.
        int iBufferSize = Physics.OverlapBoxNonAlloc(rCenterPos, vBoxSize * 0.5f, vBuffer, rBoxRotation, rLayer,
            QueryTriggerInteraction.Ignore);

        TempCollider.Clear();

        for (int i = 0; i < iBufferSize; i++)
        {
            CP_ColliderBase collider = CP_ColliderBase.GetColliderScript(vBuffer[i]);

            if(collider == null)
                continue;
            if(IgnoreId.Contains(collider.m_iUUID))
                continue;

            TempCollider.Add(collider);
        }

        // Every collider currently in the box is reported true on each check, not just the new
        // ones, so the Lua handler gets repeated calls.
        foreach (CP_ColliderBase element in TempCollider)
        {
            OnOcclusionCallBack?.Invoke(element.m_iUUID, true);
        }

        // False goes only to colliders tracked last time that are missing now.
        foreach (CP_ColliderBase element in CurrentCollider)
        {
            if(TempCollider.Contains(element))
                continue;
            OnOcclusionCallBack?.Invoke(element.m_iUUID, false);
        }

        // After the swap, CurrentCollider holds this check's result and the old set is reused as
        // the scratch set next time.
        HashSet<CP_ColliderBase> tempHashSet = CurrentCollider;
        CurrentCollider = TempCollider;
        TempCollider = tempHashSet;
    }

    [LuaExportWhiteList]
    public void AddIgnoreId(List<long> ignoreList)
    {
        foreach (var id in ignoreList)
        {
            IgnoreId.Add(id);
        }
    }

    public void SetTick(int interval)
    {
        // Values below 1 are clamped to 1, so 0 or a negative interval runs the check on every
        // DoUpdate call.
        iTickInterval = Mathf.Max(1, interval);
    }

    [LuaExportWhiteList]
    public bool IsWorking()
    {
        return isWorking;
    }
    #endregion
}
