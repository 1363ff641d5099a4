/*
 * Drives a control whose Animator follows a leftward drag. OnDrag accumulates leftward movement
 * into a 0-to-1 percent, and Update eases an Animator blend value toward it. A drag that lasts
 * long enough ends by fixing an arrow rotation from that percent and firing the finish callback.
 * Reset sets the duration and distance thresholds and the Animator bool key. After a finish,
 * further drags are ignored until Reset is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIAnimation;
using System;

using XLua;

// 宠物笼子抽卡按钮

[LuaWhiteList]
public class PetRecruitDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform touchRect;
    public Animator animator;
    public UIAnimatorRotation controlRotation;

    public float MaxDragValue = 130f;
    public string AnimatorBlendKey = "Blend";
    /// <summary>
    /// Arrow angles at percent 0 and percent 1; OnEndDrag interpolates between them.
    /// </summary>
    public float startArrowAngle = -47f;
    public float endArrowAngle = 47f;
    /// <summary>
    /// Update uses deltaTime times smoothSpeed as the Lerp factor; at 60 fps that is about 0.25, so
    /// each frame closes roughly a quarter of the remaining gap.
    /// </summary>
    public float smoothSpeed = 15f;
    
    [LuaExportWhiteList]
    public System.Action _finishAction;
    [LuaExportWhiteList]
    public System.Action<float> _dragAction;
    [LuaExportWhiteList]
    public System.Action _beginDragAction;
    [LuaExportWhiteList]
    public System.Action _InValidDragAction;

    private float m_CurValue = 0f;
    private bool m_Finished = false;
    private bool m_DragStart = false;
    private string m_AnimaKey;
    private float m_minDragTime = 0.3f;
    /// <summary>
    /// Leftward pixels needed to reach a percent of 1.
    /// </summary>
    private int m_finishValue = 360;
    private float m_BeginTime;

    private float m_tempPercent = 0f;

    private float smoothPercent = 0;

    /// <summary>
    /// Clears all progress and sets the thresholds and Animator bool key that the drag handlers
    /// use; the blend value is set back to 0 at once.
    /// </summary>
    [LuaExportWhiteList]
    public void Reset(float minDragTime, int finishValue, string animaKey)
    {        
        m_CurValue = 0f;
        m_tempPercent = 0f;
        smoothPercent = 0f;
        m_Finished = false;
        m_DragStart = false;
        m_minDragTime = minDragTime;
        m_finishValue = finishValue;
        m_AnimaKey = animaKey;
        animator.enabled = true;
        SetAnimatorValue(0f);
    }

    #region Touchs Event

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(m_Finished)
        {
            return;
        }
        if (touchRect != null)
        {
            // A drag that starts outside touchRect is ignored until the next begin-drag.
            if(!RectTransformUtility.RectangleContainsScreenPoint(touchRect, eventData.position, eventData.pressEventCamera))
            {
                m_DragStart = false;
                return;
            }
        }
        m_BeginTime = Time.time;
        m_DragStart = true;
        if (_beginDragAction != null)
        {
            _beginDragAction();
        }
        animator.SetBool(m_AnimaKey, true);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_DragStart)
        {
            return;
        }
        if(m_Finished)
        {
            return;
        }

        // Drags that end within m_minDragTime are discarded. Value and percent go back to zero
        // while m_DragStart stays set, so Update eases the blend back toward 0.
        if (Time.time - m_BeginTime <= m_minDragTime)
        {
            m_CurValue = 0f;
            m_tempPercent = 0f;
            if (_InValidDragAction != null)
            {
                _InValidDragAction();
            }
            return;
        }

        animator.SetBool(m_AnimaKey, false);
        animator.enabled = false;

        // 强制播放指定动画
        var angle = startArrowAngle + (endArrowAngle-startArrowAngle) * m_tempPercent;
        // With the default angles, a percent of 0.25 gives -47 + 94 × 0.25 = -23.5 degrees.
        controlRotation.InitialRotation_Angle = new Vector3(0, 0, angle);
        
        m_Finished = true;
        if (_finishAction != null)
        {
            _finishAction();
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if(!m_DragStart)
        {
            return;
        }
        if(m_Finished)
        {
            return;
        }
        
        // Moving left (negative delta.x) raises the value. With finishValue 360, 90 px to the left
        // gives 0.25, and moving right never takes the value below 0.
        m_CurValue -= data.delta.x;
        // 切成扇形表现
        m_CurValue = Mathf.Clamp(m_CurValue, 0f, m_finishValue);
        m_tempPercent = Mathf.Clamp01(m_CurValue / m_finishValue);
        
        if (_dragAction != null)
        {
            _dragAction(m_tempPercent);
        }
    }
    #endregion


    public void Update()
    {
        if (!m_DragStart || m_Finished)
        {
            return;
        }
        
        smoothPercent = Mathf.Lerp(smoothPercent, m_tempPercent, Time.deltaTime * smoothSpeed);
        SetAnimatorValue(smoothPercent);
    }

    public void SetAnimatorValue(float value)
    {
        animator.SetFloat(AnimatorBlendKey, value);
    }
}
