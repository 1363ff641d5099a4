/*
 * Releases a Live2D render handle a set time after it was assigned. Start and UpdateLive2dId
 * record the process time, and LateUpdate frees the handle through RD_RenderSetting once
 * m_iTotalTime milliseconds have passed. OnDestroy frees any handle still held.
 */
using System;
using HappyEngine.Base;
using UnityEngine;
using XLua;

// 动态头像渲染组件
[XLua.LuaCallCSharp(GenFlag.No)] //混淆生成规则
public class UI_Live2d : MonoBehaviour
{
    [NonSerialized]
    public int iHandleId = -1; //当前被渲染的实例id
    //自动销毁时间
    public int m_iTotalTime = 2000;
    
    float fProcessBeginTime;//记录当前所播放的时间
    bool bRuningTimer = false;
    
    void Start()
    {
        bRuningTimer = true;
        fProcessBeginTime = UT_TimeManager.Instance.GetProcessTime();
    }
		
    private void LateUpdate()
    {
        if (!bRuningTimer)
        {
            return;
        }
        // Process time is multiplied by 1000 to compare against the millisecond total, so 2000
        // releases after 2 seconds. While no handle is held, the timer keeps running.
        if ((UT_TimeManager.Instance.GetProcessTime() - fProcessBeginTime) * 1000>= m_iTotalTime)
        {
            if (iHandleId > 0)
            {
                bRuningTimer = false;
                RD_RenderSetting.DeallocByID((int)RenderType.Live2DRender, iHandleId, false);
                iHandleId = -1;
            }
        }
    }
			
    public void UpdateLive2dId(int iViewId)
    {
        if (iViewId <= 0) 
        { 
            return; 
        }
        // Passing the id already held neither restarts the timer nor frees anything.
        if (iHandleId == iViewId)
        {
            return;
        }
        fProcessBeginTime = UT_TimeManager.Instance.GetProcessTime();
        if (iHandleId > 0)
        {
            RD_RenderSetting.DeallocByID((int)RenderType.Live2DRender, iHandleId, false);
        }
        iHandleId = iViewId;
        bRuningTimer = true;
    }

    private void OnDestroy()
    {
        if (iHandleId > 0)
        {
            RD_RenderSetting.DeallocByID((int)RenderType.Live2DRender, iHandleId, false);
            iHandleId = -1;
        }
    }
}
