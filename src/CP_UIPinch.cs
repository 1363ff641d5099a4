/*
 * Reports two-finger pinch gestures that begin on this graphic, which draws no geometry of its
 * own. Each Update checks the touch count. On the first frame with two touches it raycasts both
 * positions once, and only when both hit this object does it track the finger distance. It then
 * calls OnPinch each frame with the midpoint and the change in distance. Any frame without exactly
 * two touches ends the gesture and allows a new start check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CP_UIPinch : Graphic
{
    public Action<float, float, float> OnPinch;

    private float m_fValue;

    private bool m_bPinch;

    private bool m_bStart;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }

    private void Update()
    {
        DoPinch();
    }

    private void OnDestroy()
    {
        OnPinch = null;
    }

    private void DoPinch()
    {
        //双指滑动
        if (TouchInputHelper.TouchCount == 2)
        {
            Touch finger0 = TouchInputHelper.GetTouch(0);
            Touch finger1 = TouchInputHelper.GetTouch(1);
            if (m_bPinch)
            {
                //缩放程度
                float value = Vector2.Distance(finger0.position, finger1.position);
                //缩放中心
                Vector2 center = (finger0.position + finger1.position) * 0.5f;
                float deltaValue = value - m_fValue;
                // Changes of 0.1 pixels or less are not reported, but m_fValue still moves, so
                // tiny steps are never summed into one report; from a distance of 100 to 103 the
                // call gets 3.
                if (OnPinch != null && Mathf.Abs(deltaValue) > 0.1f)
                {
                    OnPinch(center.x, center.y, deltaValue);
                }

                m_fValue = value;
            }
            else if (!m_bStart)
            {
                bool pass0 = IsTouchRayHitSelf(finger0.position);
                bool pass1 = IsTouchRayHitSelf(finger1.position);
                // Set whether or not the fingers hit, so a missed start is not retried until the
                // touch count leaves two.
                m_bStart = true;
                if (pass0 && pass1)
                {
                    m_bPinch = true;
                    m_fValue = Vector2.Distance(finger0.position, finger1.position);
                }
            }

            return;
        }

        //重置缩放状态
        if (m_bPinch)
        {
            m_bPinch = false;
            m_fValue = 0;
        }

        m_bStart = false;
    }

    private bool IsTouchRayHitSelf(Vector2 screenPosition)
    {
        EventSystem eventSystem = EventSystem.current;
        PointerEventData pEventData = new PointerEventData(eventSystem);
        pEventData.position = screenPosition;
        // The shared static list is cleared before each raycast so results from an earlier call do
        // not count.
        s_raycastResults.Clear();
        eventSystem.RaycastAll(pEventData, s_raycastResults);

        foreach (RaycastResult item in s_raycastResults)
        {
            if (item.gameObject == this.gameObject)
            {
                return true;
            }
        }

        return false;
    }

    public bool TouchOnMapCenter(Vector2 screenPos)
    {
        return IsTouchRayHitSelf(screenPos);
    }

    private static List<RaycastResult> s_raycastResults = new List<RaycastResult>();
}
