/*
 * Holds the skill-aiming state and passes it to subscribers. While a skill is being released,
 * Update sends the mouse position every frame, reports changes in whether the pointer is over a
 * UI-layer object, and treats a left or right click as the end of aiming, which raises the release
 * event and then sets the state back to Regular. Leaving the releasing state opens a 0.2 second
 * window reported by IsSkillReleaseDelay. A separate pair of fields tracks one pressed drag button
 * per lock group.
 */
using System;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.EventSystems;

public class SkillInputManager : Singleton<SkillInputManager>
{
    private SkillState m_SkillReleaseState;
    private int m_SkillId = -1;//技能唯一Id
    private int m_Target = -1;    //技能瞄准类型
    /// <summary>
    /// Time.time until which a release counts as recent; -1 makes IsSkillReleaseDelay false from
    /// the start.
    /// </summary>
    private float m_EscFrame = -1;

    public event Action<int, int, bool> m_OnSkillSightReleaseChanged;
    public event Action<bool> m_OnSkillButtonStateChanged;

    //技能瞄准类型变化的事件
    public event Action<UnityEngine.Vector2> m_OnSkillSightChanged;
    /// <summary>
    /// Last value from IsMouseButtonDown, which is true while the pointer is over a UI-layer
    /// object.
    /// </summary>
    private bool m_IsPreKey = false;

    private GameObject _skillBtnSelectedGo;//所有技能按钮所共有，当正在选择技能时，不影响mouse0的按键检测
    private UIDragButton curUIButton = null;
    private int curUIButtonId = 0;

    public void Update()
    {
        if (m_SkillReleaseState == SkillState.ReleasingSkill)
        {
            UpdateMousePos();
            UpdateStateKeyDown();
            UpdateCLickSkillButton(); 
        }

        if (Input.GetMouseButtonUp(1))
        {
            // Releasing the right button closes any open delay window at once.
            m_EscFrame = 0;
        }
    }

    //设置技能释放阶段
    public void SetSkillReleaseState(int state, int skillId = -1, int target = -1)
    {
        var lastState = m_SkillReleaseState;
        m_SkillReleaseState = (SkillState)state;

        if (state == (int)SkillState.ReleasingSkill)
        {
            // Leaving ReleasingSkill starts a 0.2 s window, e.g. a release at 10.0 keeps
            // IsSkillReleaseDelay true until 10.2.
            MyInput.m_VerticalInit = true;
        }
        else
        {
            MyInput.m_VerticalInit = false;

            if (lastState == SkillState.ReleasingSkill)
            {
                m_EscFrame = Time.time + 0.2f;
            }
        }

        m_SkillId = skillId;
        m_Target = target;
    }

    public bool IsSkillReleaseDelay()
    {
        return Time.time < m_EscFrame;
    }

    public int GetSkillReleaseState()
    {
        return (int)m_SkillReleaseState;
    }

    public int GetReleasingSkillId()
    {
        return m_SkillId;
    }

    public int GetReleasingSkillTarget()
    {
        return m_Target;
    }

    public void SetSkillBtnSelectedGameObject(GameObject go)
    {
        _skillBtnSelectedGo = go;
    }

    public void CastSkillButtonState(bool isPress)
    {
        if (this.m_OnSkillSightReleaseChanged != null)
        {
            // The flag is true only for a left click made while the pointer was not over UI.
            m_OnSkillSightReleaseChanged(m_SkillId, m_Target, isPress);
        }
    }

    public void AddOnSkillSightReleaseChanged(Action<int, int, bool> onSkillChange)
    {
        m_OnSkillSightReleaseChanged += onSkillChange;
    }

    public void RemoveOnSkillSightReleaseChanged(Action<int, int, bool> onSkillChange)
    {
        m_OnSkillSightReleaseChanged -= onSkillChange;
    }

    public void AddOnSkillbttonChanged(Action<bool> onSkillChange)
    {
        m_OnSkillButtonStateChanged += onSkillChange;
    }

    public void RemoveOnSkillbttonChanged(Action<bool> onSkillChange)
    {
        m_OnSkillButtonStateChanged -= onSkillChange;
    }

    public void AddOnSkillSightChanged(Action<Vector2> onSkillChange)
    {
        m_OnSkillSightChanged += onSkillChange;
    }

    public void RemoveOnSkillSightChanged(Action<Vector2> onSkillChange)
    {
        m_OnSkillSightChanged -= onSkillChange;
    }
    private void UpdateMousePos()
    {
        if (m_OnSkillSightChanged != null)
        {
            m_OnSkillSightChanged(Input.mousePosition);
        }
    }

    /// <summary>
    /// Raises the event only on a change, not every frame.
    /// </summary>
    private void UpdateStateKeyDown()
    {
        bool isPresskey = IsMouseButtonDown();
        if (isPresskey != m_IsPreKey)
        {
            m_IsPreKey = isPresskey;
            if (m_OnSkillButtonStateChanged != null)
            {
                m_OnSkillButtonStateChanged(m_IsPreKey);
            }
        }
    }

    private void UpdateCLickSkillButton()
    {
        // Clicks on the skill button currently selected in the EventSystem do not end aiming.
        if (_skillBtnSelectedGo != null && EventSystem.current.currentSelectedGameObject == _skillBtnSelectedGo)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A left click confirms only away from UI; any click leaves the releasing state, which
            // starts the delay window.
            CastSkillButtonState(m_IsPreKey == false);
            this.SetSkillReleaseState((int)SkillState.Regular);
        }
        else if (Input.GetMouseButtonDown(1))
        {
            CastSkillButtonState(false);
            this.SetSkillReleaseState((int)SkillState.Regular);
        }
    }

    public bool IsSkillButtonSelected()
    {
        return m_IsPreKey;
    }

    /// <summary>
    /// Returns true when any object in the input module's raycast results is on the UI layer. It
    /// does not read mouse buttons.
    /// </summary>
    private bool IsMouseButtonDown()
    {
        var pointer_event_data = EventSystem.current;
        if (pointer_event_data != null && pointer_event_data.currentInputModule != null)
        {
            int layer = LayerMask.NameToLayer("UI");
            bool overLayerUI = false;
            var results = EventSystem.current.currentInputModule.raycastResult;
            if (results.Count > 0)
            {
                foreach (var raycastResult in results)
                {
                    if (raycastResult.gameObject != null && raycastResult.gameObject.layer == layer)
                    {
                        overLayerUI = true;
                        break;
                    }
                }
            }
            return overLayerUI;
        }
        return false;
    }

    /// <summary>
    /// Only one button stays pressed: switching to another button sends a pointer-up to the
    /// previous one.
    /// </summary>
    public void UpdateLockGroupId(int lockGroupId, UIDragButton skillButton)
    {
        curUIButtonId = lockGroupId;

        //取消上一次的
        if (curUIButton != null && curUIButton != skillButton)
        {
            curUIButton.OnPointerUp(new PointerEventData(EventSystem.current));
        }

        curUIButton = skillButton;
    }

    public bool IsButtonPress(int lockGroupId)
    {
        // ClearCurLockGroupId sets the id to 0, so after a clear IsButtonPress(0) is true.
        return lockGroupId == curUIButtonId;
    }

    public void ClearCurLockGroupId()
    {
        curUIButtonId = 0;
        curUIButton = null;
    }

    public UIDragButton GetCurSkillButton()
    {
        return curUIButton;
    }
}
