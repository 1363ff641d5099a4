/*
 * Turns mouse and touch input into camera, zoom, hover and click notifications, delivered through
 * static delegates that other code assigns. Each frame, Update reads Shift/Ctrl, forwards mouse
 * deltas and left-button changes, sends the wheel to updateMapScale and, outside phone mode, runs
 * processPCViewLogic, which chooses between a camera drag, a click, hold-to-move and hover. Touch
 * gestures arrive instead through the EasyTouch events that StartTouchInput subscribes. Both paths
 * pick what is under the pointer with GetTouchRayData, which returns nothing until StartTouchInput
 * has run and reuses one shared hit buffer. Every field is static, so all instances share one
 * input state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using HappyEngine.Base;
using Game.Collider;
using HUDUber;

[System.Serializable]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public partial class MyInput : EasyTouch
{
    // PC默认视角
    public static int m_iPCCam = 1;
    // 默认操作方式
    public static int m_iOPMode = 2;   
    /// <summary>
    /// Set back to true when a drag ends and whenever a hold-to-move press reloads its countdown.
    /// </summary>
    public static bool m_isNormal = true;

    /// <summary>
    /// Action fields raised by this class; every call site uses ?.Invoke or checks for null first,
    /// so leaving one unassigned just drops that notification.
    /// </summary>
    public static Action m_okTouch;
    public static Action<Vector2> m_okOffSet;
    public static Action<Vector2> m_okDrag;
    public static Action m_okStartDrag;
    public static Action m_okEndDrag;
    public static Action<Vector2> m_okOnStartDoubleTouch;
    public static Action<Vector3> m_okViewChanged;
    public static Action m_okPCViewChanged;
    public static Action m_emEndViewChanged;
    public static Action<Vector2> m_emOnOffSetViewChanged;
    public static Action<float> m_emOnViewScaleChanged;
    /// <summary>
    /// Receives a zoom step (wheel delta, pinch delta × 0.1 or Ctrl-drag height × 0.02) plus a flag
    /// that every call here sets to true.
    /// </summary>
    public static Action<float,bool> m_okMapScaled;
    /// <summary>
    /// Arguments: hit point, the target's collider script or null for plain ground, true for a
    /// click or hold and false for hover, and the surface normal.
    /// </summary>
    public static Action<Vector3, CP_ColliderBase, bool,Vector3> m_okOnMouseTouch;
    public static Action<Vector3> m_okOnMouseMove;
    public static Action<Vector2> m_okOnMouseMoveDelta;
    public static Action<bool> onMouseLeftChange;

    /// <summary>
    /// Maps a UUID to an int that is cast to MyTouchType; GetTouchRayData skips targets mapped to
    /// MyOp, and while this is null it reports only ground hits.
    /// </summary>
    public static Func<long, int> m_GetOPtypeByUUIDToOPTypeFunc = null;
    /// <summary>
    /// Filter for the hover-mode sphere cast; while null, every hit with a collider script
    /// qualifies.
    /// </summary>
    public static Func<long, bool> m_CanHoverByUUIDFunc = null;
    /// <summary>
    /// Receives the type and UUID of the newly hovered target, or (null, null) once nothing is
    /// hovered.
    /// </summary>
    public static Action<int?, long?> m_okOnHoverChanged = null;
    
    // 手机操作相关配置 
    public static bool m_isBO = false;
    public static bool m_isGesture = false;
    public static bool m_isOPAble = false;                        // 是否允许操作
    /// <summary>
    /// Radius of the sphere swept along the pointer ray in hover mode; a larger value makes thin
    /// targets easier to hover.
    /// </summary>
    public static float m_fHoverCastRadius = 1f;
    /// <summary>
    /// With 0.9 on a 1920-pixel-wide screen, a pinch counts only between x = 192 and x = 1728;
    /// m_fMapOpY bounds the height the same way.
    /// </summary>
    public static float m_fMapOpX = 0.9f;                         // 放大缩小x范围偏移比例
    public static float m_fMapOpY = 0.9f;                         // 放大缩小y范围偏移比例
    /// <summary>
    /// When on, updateMouseHover uses the sphere-cast path in updateMouseHoverChange, and
    /// ClearHover only notifies listeners instead of resetting state.
    /// </summary>
    public static bool m_isHoverMode = false;
    public static bool m_bIsDraging = false;                      // 是否在拖拽

    // 电脑操作相关
    public static bool m_bIsHitMonster = false;                   // 鼠标是否命中一个目标
    /// <summary>
    /// Screen point of the hovered target's collider centre, or of its transform when it has no
    /// collider; written only in hover mode.
    /// </summary>
    public static Vector2 m_vHitMonsterRealMousePoint = Vector2.zero;
    /// <summary>
    /// Lets the wheel zoom even while the pointer is over UI.
    /// </summary>
    public static bool m_bIsAnyCameraDraging = false;
    /// <summary>
    /// Value the hold-to-move countdown reloads to in OnLongTouchTarget.
    /// </summary>
    public static float m_TouchStartTimer = 0.5f;
    public static int m_iHitableMouseButton = 0;                     // 电脑操作的点击的按键
    /// <summary>
    /// When this equals m_iHitableMouseButton, pressing on a target suppresses hold-to-move until
    /// the button is released.
    /// </summary>
    public static int m_iUnHitableMouseButton = 0;                     // 电脑操作的按住移动的按键
    /// <summary>
    /// Cast to PCCameraDragMode; decides which button drags the camera and whether Shift or Ctrl
    /// must be held to start.
    /// </summary>
    public static int m_iPCCamDragMode = 0;
    /// <summary>
    /// When off, holding the move button never calls OnLongTouchTarget, so the hover pass runs
    /// instead.
    /// </summary>
    public static bool m_bHoldToMove = true;
    public static bool m_bTouchHitMode = true;
    
    /// <summary>
    /// Maximum ray length used by GetTouchRayData.
    /// </summary>
    private const float HitRange = 2100f;
    private const int MaxHit = 16;
    /// <summary>
    /// Ctrl-drag zoom factor: 25 pixels of vertical mouse travel gives a zoom step of 0.5.
    /// </summary>
    private const float DragSensitivity = 0.02f;
    /// <summary>
    /// Pinch factor: a deltaPinch of 20 gives a zoom step of 2.
    /// </summary>
    private const float MouseWheelSensitivity = 0.1f;
    /// <summary>
    /// Once the wheel stops, the 10th consecutive zero frame reports the final scale, and it is
    /// reported only once.
    /// </summary>
    private const int ZoomResetFrames = 10;
    /// <summary>
    /// Value of m_iOPMode that selects touch handling; every other value is treated as PC.
    /// </summary>
    private const int PhoneOPMode = 3;
    /// <summary>
    /// Mouse position from the previous frame of a PC drag; each frame's delta is measured from it.
    /// </summary>
    private static Vector3 lastMousePosition;
    /// <summary>
    /// Guards StartTouchInput against subscribing twice; GetTouchRayData returns null while it is
    /// false.
    /// </summary>
    private static bool m_bEnableInput = false;
    /// <summary>
    /// Last zoom value applied, reported through m_emOnViewScaleChanged when a drag ends or
    /// scrolling settles.
    /// </summary>
    private static float m_fScrollVal = 0f;
    /// <summary>
    /// Counts down from m_TouchStartTimer while the move button is held; it reloads whenever it
    /// reaches zero.
    /// </summary>
    private static float m_fLongPressTimer = 0;
    private static bool m_isStartDrag = false;
    /// <summary>
    /// 是否允许按住开始拖动
    /// </summary>
    private static bool m_isCanDrageStartWithKeyDown = false;
    /// <summary>
    /// Throttles PCTouchType during hold-to-move so it runs roughly every 0.1 s instead of every
    /// frame.
    /// </summary>
    private static float m_fStartDragTimerForKeyDown = 0f;
    /// <summary>
    /// Shift held this frame; during a click it also sends the hit point to m_okViewChanged, and it
    /// can satisfy the Shift drag modes.
    /// </summary>
    private static bool m_isKeyDown = false;
    /// <summary>
    /// Type hovered on the previous frame; a change restarts the hover timer.
    /// </summary>
    private static MyTouchType m_lastTouchType = MyTouchType.None;
    private static bool m_isLongTouchNpc = false;
    private static bool m_bIsHoverTarget = false;
    /// <summary>
    /// Time the pointer has stayed over targets of the same type; past m_LongTouchNpcTimer (0.9 s,
    /// about 54 frames at 60 fps), a ChatNPC shows the ChatFinal cursor.
    /// </summary>
    private static float m_clickHoldTimer = 0f;
    private static float m_LongTouchNpcTimer = 0.9f;
    /// <summary>
    /// Target hovered in hover mode, compared each frame to detect a change.
    /// </summary>
    private static CP_ColliderBase nowTouch = null;
    /// <summary>
    /// Consecutive frames with no wheel input, reset by any scroll.
    /// </summary>
    private static int m_iScrollZeroFrame = 0;
    private static readonly float m_LongPressMouseThreshold = .1f;
    /// <summary>
    /// Set when a press of the click button lands on a target and both buttons are the same; it
    /// blocks hold-to-move until the move button is released.
    /// </summary>
    private static bool m_bClickedTarget = false;
    // raycast结果数组
    private static RaycastHit[] hits = new RaycastHit[16];
    /// <summary>
    /// Looked up by name on every access; used both for a layer comparison and shifted into a
    /// single-bit mask.
    /// </summary>
    static int GroundLayer => LayerMask.NameToLayer("Ground");
    

    /// <summary>
    /// 清除可交互物体的鼠标悬停
    /// </summary>
    public static void ClearHover()
    {
        // In hover mode with the pointer off UI, it only tells listeners that hover ended and
        // leaves nowTouch and m_bIsHitMonster as they are; otherwise it clears both without
        // notifying.
        if (m_isHoverMode && !IsUIHover())
        {
            m_okOnHoverChanged?.Invoke(null, null);
            return;
        }
        nowTouch = null;
        m_bIsHitMonster = false;
    }

    /// <summary>
    /// 检测并切换鼠标交互效果点
    /// </summary>
    private static void updateMouseHoverChange()
    {
        // Listeners hear only about changes: hovering the same target frame after frame raises
        // nothing, while moving onto empty space raises (null, null) once.
        CP_ColliderBase newHit = GetTouchABFromPos(Input.mousePosition);
        if (newHit != nowTouch)
        {
            if (newHit != null)
            {
                m_okOnHoverChanged?.Invoke(newHit.m_iType, newHit.m_iUUID);
            }
            else
            {
                m_okOnHoverChanged?.Invoke(null, null);
            }
        }

        nowTouch = newHit;
        if (nowTouch != null)
        {
            m_bIsHitMonster = true;
            // The collider's bounds centre is preferred, so the point sits in the middle of the
            // body rather than at its pivot.
            if (nowTouch.TryGetComponent(out Collider collider))
            {
                m_vHitMonsterRealMousePoint = Camera.main.WorldToScreenPoint(collider.bounds.center);
            }
            else
            {
                m_vHitMonsterRealMousePoint = Camera.main.WorldToScreenPoint(nowTouch.transform.position);
            }
        }
        else
        {
            m_bIsHitMonster = false;
        }
    }

    /// <summary>
    /// Returns -1 when nothing is hovered or the hover target is gone; it reads the shared static
    /// hover state.
    /// </summary>
    public long GetHoverUUID()
    {
        if (!m_bIsHitMonster)
        {
            return -1L;
        }
        if (nowTouch != null)
        {
            return nowTouch.m_iUUID;
        }
        return -1L;
    }

    /// <summary>
    /// Sweeps a sphere of m_fHoverCastRadius along the camera ray over unlimited distance and all
    /// layers, then keeps the allowed target whose hit point is closest to the ray origin.
    /// </summary>
    private static CP_ColliderBase GetTouchABFromPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // SphereCastAll returns a new, unordered array, so the loop below picks the nearest hit
        // itself.
        RaycastHit[] results = Physics.SphereCastAll(ray, m_fHoverCastRadius);
        if (results.Length == 0)
        {
            return null;
        }

        float minDistance = float.MaxValue;
        CP_ColliderBase nearest = null;
        foreach (RaycastHit result in results)
        {
            Collider collider = result.collider;
            if (collider == null)
            {
                continue;
            }
            CP_ColliderBase cp_Hit = CP_ColliderBase.GetColliderScript(collider);
            if (!cp_Hit)
            {
                continue;
            }
            // A hit is considered only when no filter is set or the filter accepts its UUID.
            if (m_CanHoverByUUIDFunc == null || m_CanHoverByUUIDFunc(cp_Hit.m_iUUID))
            {
                float distance = Vector3.Distance(ray.origin, result.point);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearest = cp_Hit;
                }
            }
        }
        return nearest;
    }
    
    /// <summary>
    /// 打开触屏
    /// </summary>
    public static void StartTouchInput()
    {
        // Subscribing twice would run every handler twice per gesture, so repeated calls do
        // nothing until EndTouchInput resets the flag.
        if (!m_bEnableInput)
        {
            EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
            EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
            EasyTouch.On_Swipe += EasyTouch_On_Swipe;
            EasyTouch.On_Drag2Fingers += EasyTouch_On_Drag2Fingers;
            EasyTouch.On_SimpleTap += OnViewSimpleTap;
            // A double tap is handled exactly like a single tap.
            EasyTouch.On_DoubleTap += OnViewSimpleTap;
            EasyTouch.On_Pinch += EasyTouch_On_Pinch;
            EasyTouch.On_TouchDown += OnViewTouchDown;
            EasyTouch.On_DragStart += EasyTouch_On_DragStart;
            EasyTouch.On_Drag += EasyTouch_On_Drag;
            EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
            m_bEnableInput = true;
        }
    }

    /// <summary>
    /// 关闭触屏
    /// </summary>
    public static void EndTouchInput()
    {
        // Removing handlers that were never added is harmless in C#, so this can be called at any
        // time.
        m_bEnableInput = false;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        EasyTouch.On_Drag2Fingers -= EasyTouch_On_Drag2Fingers;
        EasyTouch.On_SimpleTap -= OnViewSimpleTap;
        EasyTouch.On_DoubleTap -= OnViewSimpleTap;
        EasyTouch.On_Pinch -= EasyTouch_On_Pinch;
        EasyTouch.On_TouchDown -= OnViewTouchDown;
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;

        // These five callbacks are cleared here and must be assigned again after the next
        // StartTouchInput.
        m_okOnMouseTouch = null;
        m_GetOPtypeByUUIDToOPTypeFunc = null;
        m_okViewChanged = null;
        m_okTouch = null;
        m_okOnHoverChanged = null;
    }

    private static void OnViewSimpleTap(Obf_u.TouchGesture gesture)
    {
        // In phone mode a tap also runs the target test through InStrictView; on PC only the
        // position is forwarded.
        m_okOnMouseMove?.Invoke(gesture.position);
        if (m_iOPMode == PhoneOPMode)
        {
            InStrictView(gesture.position);
        }
    }

    private static void EasyTouch_On_Drag2Fingers(Obf_u.TouchGesture gesture)
    {
        m_emOnOffSetViewChanged?.Invoke(gesture.deltaPosition);
    }

    private static void EasyTouch_On_Swipe(Obf_u.TouchGesture gesture)
    {
        // Ignores swipe updates from a finger EasyTouch no longer treats as active.
        if (!EasyTouch.IsFingerActive(gesture.fingerIndex))
        {
            return;
        }

        m_okOffSet?.Invoke(gesture.deltaPosition);
    }

    private static void EasyTouch_On_TouchStart(Obf_u.TouchGesture gesture)
    {
        m_okPCViewChanged?.Invoke();
    }

    private static void EasyTouch_On_TouchUp(Obf_u.TouchGesture gesture)
    {
        m_emEndViewChanged?.Invoke();
    }
    
    private static void EasyTouch_On_Pinch(Obf_u.TouchGesture gesture)
    {
        // Pinches whose touch lies outside the central area set by m_fMapOpX and m_fMapOpY are
        // ignored.
        if (!EasyTouch.IsTouchInArea(Screen.width * (1f - m_fMapOpX), Screen.width * m_fMapOpX,
                Screen.height * (1f - m_fMapOpY), Screen.height * m_fMapOpY))
        {
            return;
        }

        float scale_ = gesture.deltaPinch * MouseWheelSensitivity;
        m_okMapScaled?.Invoke(scale_, true);
    }

    private static void OnViewTouchDown(Obf_u.TouchGesture gesture)
    {
        m_okOnMouseMove?.Invoke(gesture.position);
    }

    /// <summary>
    /// 电脑鼠标悬停
    /// </summary>
    private static void updateMouseHover()
    {
        // No hover work while the mouse is outside the game window.
        if (Input.mousePosition.x < 0f || Input.mousePosition.x > Screen.width ||
            Input.mousePosition.y < 0f || Input.mousePosition.y > Screen.height)
        {
            return;
        }

        // Hover mode uses the sphere cast and hover-change callbacks instead of the ray and cursor
        // logic below.
        if (m_isHoverMode)
        {
            updateMouseHoverChange();
            return;
        }

        // Hover is suspended while the camera is being dragged or a skill is being released.
        if (LC_CursorManager.Instance.m_isMouseDraging ||
            SkillInputManager.Instance.GetSkillReleaseState() == (int)SkillState.ReleasingSkill)
        {
            m_bIsHoverTarget = false;
            return;
        }

        m_bIsHitMonster = false;
        TouchRayData touchObject_ = GetTouchRayData(Input.mousePosition);
        if (touchObject_ == null)
        {
            m_bIsHoverTarget = false;
            return;
        }

        // A target was hit: report it as a hover (false), time the hover, then choose a cursor
        // from its type.
        if (touchObject_.cp != null)
        {
            m_bIsHoverTarget = true;
            Vector3 normalDir = touchObject_.hit.HasValue ? touchObject_.hit.Value.normal : Vector3.up;
            m_okOnMouseTouch?.Invoke(touchObject_.hit.Value.point, touchObject_.cp, false, normalDir);
            MyTouchType type = (MyTouchType)m_GetOPtypeByUUIDToOPTypeFunc(touchObject_.cp.m_iUUID);
            // The timer follows the type, not the target, so moving between two ChatNPC targets
            // keeps it running.
            if (m_lastTouchType != type)
            {
                m_lastTouchType = type;
                m_clickHoldTimer = 0f;
                m_isLongTouchNpc = false;
            }
            else
            {
                m_clickHoldTimer += Time.deltaTime;
                if (m_clickHoldTimer >= m_LongTouchNpcTimer)
                {
                    m_isLongTouchNpc = true;
                }
            }

            switch (type)
            {
                case MyTouchType.Enemy:
                    LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.Attack, false);
                    return;
                case MyTouchType.TravelPoint:
                    LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.Door, false);
                    return;
                case MyTouchType.ChatNPC:
                    if (m_isLongTouchNpc)
                    {
                        LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.ChatFinal, false);
                        return;
                    }
                    LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.Chat, false);
                    return;
                default:
                    LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.NormalAble, false);
                    return;
            }
        }

        // Only ground was hit: clear the target-hover state so the next target restarts the timer,
        // and report the ground point with a null target.
        if (touchObject_.hit.HasValue)
        {
            m_bIsHoverTarget = false;
            m_lastTouchType = MyTouchType.None;
            m_clickHoldTimer = 0f;
            m_isLongTouchNpc = false;
            Vector3 normalDir = touchObject_.hit.Value.normal;
            m_okOnMouseTouch?.Invoke(touchObject_.hit.Value.point, null, false, normalDir);
            LC_CursorManager.Instance?.SetCursorType((int)enum_CursorType.NormalAble, false);
        }
    }

    /// <summary>
    /// Shared reset used when a PC drag ends, a touch drag ends, or Update sees a button released
    /// with no target or drag in progress.
    /// </summary>
    private static void mouseDragEnd()
    {
        m_bIsDraging = false;
        m_isStartDrag = false;
        LC_CursorManager.Instance.m_isMouseDraging = false;
        if (LC_CursorManager.Instance.m_eCursorType != enum_CursorType.NormalAble)
        {
            LC_CursorManager.Instance.SetCursorType((int)enum_CursorType.NormalAble, false);
        }
        m_isNormal = true;
        m_fLongPressTimer = 0f;
        m_fStartDragTimerForKeyDown = 0f;
    }

    /// <summary>
    /// Uses the current input module's latest UI raycast results. With no tags, any UI hit counts.
    /// With tags, it returns true only if some hit object carries none of them; for example, with
    /// {"TransparentUI"}, a pointer over only TransparentUI-tagged objects gives false.
    /// </summary>
    public static bool IsUIHover(string[] tagArr = null)
    {
        if (!EventSystem.current || !EventSystem.current.currentInputModule)
        {
            return false;
        }
        IReadOnlyList<RaycastResult> raycastResults = EventSystem.current.currentInputModule.raycastResult;
        
        // 如果没有指定tag，则检查是否有任何UI元素被射中
        if (tagArr == null || tagArr.Length == 0)
        {
            return raycastResults.Count > 0;
        }

        // 检查射线命中的UI元素是否包含指定的tag
        foreach (RaycastResult result in raycastResults)
        {
            if (result.gameObject != null)
            {
                bool hasTag = false;
                foreach (string tag in tagArr)
                {
                    if (result.gameObject.CompareTag(tag))
                    {
                        hasTag = true;
                        break;
                    }
                }
                // 如果射线命中了不带指定tag的UI元素，则认为点击了UI
                if (!hasTag)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Cursor handling is for PC only.
        if (m_iOPMode == PhoneOPMode)
        {
            return;
        }
        if (hasFocus)
        {
            LC_CursorManager.Instance.SetCursorMode(true);
        }
        else
        {
            // Cursor mode is switched off on focus loss only outside the editor state and while
            // the browser is shown.
            if (LC_CursorManager.Instance.m_isEditorState == false && LC_CursorManager.Instance.m_isBrowserShow)
            {
                LC_CursorManager.Instance.SetCursorMode(false);
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Resuming on PC restores the normal cursor; pausing, and every call in phone mode,
        // switches cursor mode off.
        if (pauseStatus == false && m_iOPMode != PhoneOPMode)
        {
            LC_CursorManager.Instance.SetCursorType((int)enum_CursorType.NormalAble, true);
        }
        else
        {
            LC_CursorManager.Instance.SetCursorMode(false);
        }
    }

    void OnApplicationQuit()
    {
        LC_CursorManager.Instance.SetCursorMode(false);
    }

    /// <summary>
    /// Returns this frame's mouse movement on the Mouse X/Mouse Y axes, not a screen position.
    /// </summary>
    public static void GetPCCursorPos(out float x, out float y)
    {
        x = Input.GetAxis("Mouse X");
        y = Input.GetAxis("Mouse Y");
    }

    /// <summary>
    /// 获取拖动鼠标按键
    /// </summary>
    private static int GetPCDragMouseButton()
    {
        // LeftDrag and ShiftLeftDrag use the left button (0); every other mode uses the right
        // button (1).
        switch ((PCCameraDragMode)m_iPCCamDragMode)
        {
            case PCCameraDragMode.ShiftLeftDrag:
            case PCCameraDragMode.LeftDrag:
            {
                return 0;
            }
            default:
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// 拖动是否需要shift辅助
    /// </summary>
    private static bool NeedShiftOpMan()
    {
        // True for ShiftLeftDrag and ShiftRightDrag; processPCViewLogic also accepts Ctrl in place
        // of Shift.
        switch ((PCCameraDragMode)m_iPCCamDragMode)
        {
            case PCCameraDragMode.ShiftLeftDrag:
            case PCCameraDragMode.ShiftRightDrag:
            {
                return true;
            }
            default:
            {
                return false;
            }
        }
    }

    [XLua.BlackList]
    public override void Update()
    {
        // The base update runs before the early returns, so its processing still happens on frames
        // where the mouse handling below is skipped.
        base.Update();
        if (!Application.isFocused || !Application.isPlaying)
        {
            return;
        }
        if (LC_WorldManager.Instance.m_kMainCamera == null || !m_isOPAble)
        {
            return;
        }

        // Shift and Ctrl are read only on PC; in phone mode they keep whatever values they last
        // had.
        if (m_iOPMode != PhoneOPMode)
        {
            m_isKeyDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            m_isCanDrageStartWithKeyDown = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        }

        // Mouse axes are polled only while someone listens for the delta.
        if (m_okOnMouseMoveDelta != null)
        {
            float x = Input.GetAxis("Mouse X");
            float y = Input.GetAxis("Mouse Y");
            m_okOnMouseMoveDelta?.Invoke(new Vector2(x, y));
        }

        if (onMouseLeftChange != null)
        {
            if (Input.GetMouseButtonDown(0))
                onMouseLeftChange.Invoke(true);
            if (Input.GetMouseButtonUp(0))
                onMouseLeftChange.Invoke(false);
        }

        // The wheel zooms only when the pointer is off UI or a camera drag is running, and never
        // while m_isBO is set.
        if ((m_bIsAnyCameraDraging || !IsUIHover()) &&
            !m_isBO &&
            LC_CursorManager.Instance.m_bCanMouseOp)
        {
            updateMapScale(Input.mouseScrollDelta.y);
        }
        
        // UI tagged TransparentUI does not block map input; any other UI under the pointer does.
        if (!IsUIHover(new []{ "TransparentUI" }) &&
            !m_isBO &&
            LC_CursorManager.Instance.m_bCanMouseOp)
        {
            // Releasing either button with no hovered target and no camera drag clears any state
            // left over from hold-to-move.
            if (!m_bIsHoverTarget && !m_isStartDrag)
            {
                if (Input.GetMouseButtonUp(0) || 
                    Input.GetMouseButtonUp(1))
                {
                    mouseDragEnd();
                }
            }
            if (m_iOPMode != PhoneOPMode)
            {
                processPCViewLogic();
            }
        }
    }

    /// <summary>
    /// Checks run in priority order: start or continue a camera drag (which ends the frame's work),
    /// then the click test, then hold-to-move or, failing that, hover.
    /// </summary>
    private void processPCViewLogic()
    {
        int pcDragMouseButton = GetPCDragMouseButton();
        bool needShiftOpMan = NeedShiftOpMan();
        // A drag begins only on the frame the drag button goes down; in the Shift modes, Shift or
        // Ctrl must already be held.
        if (!m_isStartDrag && Input.GetMouseButtonDown(pcDragMouseButton))
        {
            if (!needShiftOpMan || (m_isCanDrageStartWithKeyDown || m_isKeyDown))
            {
                m_isStartDrag = true;
                m_bIsDraging = true;
                // Sets the baseline so the first drag frame yields a zero delta instead of a jump.
                lastMousePosition = Input.mousePosition;
                LC_CursorManager.Instance.SetCursorType((int)enum_CursorType.HandDown, true);
                LC_CursorManager.Instance.m_isMouseDraging = true;
                m_okStartDrag?.Invoke();
            }
        }

        if (m_isStartDrag)
        {
            if (Input.GetMouseButton(pcDragMouseButton))
            {
                Vector2 delta = Input.mousePosition - lastMousePosition;
                lastMousePosition = Input.mousePosition;

                // Holding Ctrl turns the drag into zoom, using vertical movement only.
                if (m_isCanDrageStartWithKeyDown)
                {
                    m_okMapScaled?.Invoke(delta.y * DragSensitivity, true); 
                    m_fScrollVal = delta.y;
                }
                else
                {
                    m_okDrag?.Invoke(new Vector2(delta.x, delta.y));
                }
                return;
            }
            // The button was released: end the drag and report the last zoom value so listeners
            // can settle the view.
            m_isStartDrag = false;
            m_okEndDrag?.Invoke();
            if (m_bIsDraging)
            {
                m_emOnViewScaleChanged?.Invoke(m_fScrollVal);
                mouseDragEnd();
            }

            return;
        }

        if (Input.GetMouseButtonDown(m_iHitableMouseButton))
        {
            // Records a target click only when the click and move buttons are the same, so that
            // press does not also start hold-to-move.
            m_bClickedTarget = InStrictView(Input.mousePosition) && m_iHitableMouseButton == m_iUnHitableMouseButton;
        }

        if (Input.GetMouseButtonUp(m_iUnHitableMouseButton))
        {
            m_bClickedTarget = false;
        }

        // Hold-to-move takes precedence; hover runs only when no touches are active.
        if (m_bHoldToMove && !m_bClickedTarget && Input.GetMouseButton(m_iUnHitableMouseButton))
        {
            OnLongTouchTarget(Input.mousePosition);
        } 
        else if (EasyTouch.GetTouchCount() <= 0)
        {
            updateMouseHover();
        }
    }

    public static void updateMapScale(float scale)
    {
        // A non-zero wheel value zooms unless the world reports war, in which case nothing
        // changes, not even the zero-frame counter.
        if (scale != 0f)
        {
            if (LC_WorldManager.Instance.IsInWar())
            {
                return;
            }
            m_okMapScaled?.Invoke(scale, true);
            m_fScrollVal = scale;
            m_iScrollZeroFrame = 0;
        }
        else
        {
            // Fires only when the count equals the limit: after 10 quiet frames the scale is
            // reported once, and further quiet frames add nothing until scrolling resets the
            // count.
            m_iScrollZeroFrame++;
            if (m_iScrollZeroFrame == ZoomResetFrames)
            {
                m_emOnViewScaleChanged?.Invoke(m_fScrollVal);
            }
        }
    }

    private static void OnLongTouchTarget(Vector3 screenPos)
    {
        // Marks the cursor as dragging, which also keeps updateMouseHover from running its target
        // logic.
        LC_CursorManager.Instance.m_isMouseDraging = true;
        // The first held frame loads 0.5 s; later frames count down until it is reloaded at or
        // below zero.
        if (m_fLongPressTimer <= 0f)
        {
            m_isNormal = true;
            m_fLongPressTimer = m_TouchStartTimer;
        }
        else
        {
            m_fLongPressTimer -= Time.deltaTime;
        }

        // PCTouchType runs on the first held frame, then each time 0.1 s has drained (about every
        // 6 frames at 60 fps), and never in phone mode.
        if (m_fStartDragTimerForKeyDown <= 0f && m_iOPMode != PhoneOPMode)
        {
            PCTouchType(screenPos);
            m_fStartDragTimerForKeyDown = m_LongPressMouseThreshold;
        }
        else
        {
            m_fStartDragTimerForKeyDown -= Time.deltaTime;
        }
    }

    private static void EasyTouch_On_DragStart(Obf_u.TouchGesture gesture)
    {
        // Touch drag events matter only in phone mode; PC drags go through processPCViewLogic.
        if (m_iOPMode != PhoneOPMode)
        {
            return;
        }

        m_okStartDrag?.Invoke();
    }

    private static void EasyTouch_On_Drag(Obf_u.TouchGesture gesture)
    {
        if (m_iOPMode != PhoneOPMode)
        {
            return;
        }

        m_bIsDraging = true;
        m_okDrag?.Invoke(gesture.deltaPosition);
    }

    private static void EasyTouch_On_DragEnd(Obf_u.TouchGesture gesture)
    {
        if (m_iOPMode != PhoneOPMode)
        {
            return;
        }

        m_okEndDrag?.Invoke();
        // Zoom is reported and drag state reset only if at least one drag update arrived.
        if (m_bIsDraging)
        {
            m_emOnViewScaleChanged?.Invoke(m_fScrollVal);
            mouseDragEnd();
        }
    }

    /// <summary>
    /// Insertion sort by distance over the first count entries, because RaycastNonAlloc returns
    /// hits in no particular order; e.g. distances 5, 2, 9 become 2, 5, 9.
    /// </summary>
    private static void SortRaycastHits(RaycastHit[] hitArr, int count)
    {
        if (count <= 1)
        {
            return;
        }

        for (int i = 1; i < count; i++)
        {
            RaycastHit current = hitArr[i];
            float distance = current.distance;
            int j = i - 1;
            while (j >= 0 && hitArr[j].distance > distance)
            {
                hitArr[j + 1] = hitArr[j];
                j--;
            }
            hitArr[j + 1] = current;
        }
    }

    /// <summary>
    /// Casts a ray from the main camera and returns the nearest qualifying target if there is one,
    /// otherwise the nearest ground hit, otherwise null. With groundOnly, only the Ground layer is
    /// tested and the nearest hit is returned.
    /// </summary>
    private static TouchRayData GetTouchRayData(Vector3 screenPos, bool groundOnly = false)
    {
        if (!m_bEnableInput)
        {
            return null;
        }

        Ray ray = LC_WorldManager.Instance.m_kMainCamera.ScreenPointToRay(screenPos, 
            Camera.MonoOrStereoscopicEye.Mono);
        
        // -1 sets every bit, so all layers are tested.
        int layerMask = -1;
    
        if (groundOnly)
        {
            layerMask = 1 << GroundLayer;
        }
        
        // At most 16 hits fit in the shared buffer; further hits along the ray are dropped.
        int count = Physics.RaycastNonAlloc(ray,hits, HitRange, layerMask);
        if (count > 0)
        {
            if (count > 1)
            {
                SortRaycastHits(hits, count);
            }
            
            RaycastHit? hit = null;
            CP_ColliderBase cpTouchObject = null;
            RaycastHit cpTouchHit = default;
            MyTouchType type = MyTouchType.None;
            if (groundOnly)
            {
                hit = hits[0];
            }
            else
            {
                // Walks hits from nearest to farthest, keeping the first Ground hit and stopping
                // at the first hit whose collider script maps to a type other than MyOp; Ground
                // hits after the first one are also tested as targets.
                for (int i = 0; i < count; i++)
                {
                    var hit1 = hits[i];
                    if (hit1.collider.gameObject.layer == GroundLayer && !hit.HasValue)
                    {
                        hit = hit1;
                    }
                    else
                    {
                        CP_ColliderBase cp_Hit = CP_ColliderBase.GetColliderScript(hit1.collider);
                        if (cp_Hit != null && m_GetOPtypeByUUIDToOPTypeFunc != null &&
                            m_GetOPtypeByUUIDToOPTypeFunc(cp_Hit.m_iUUID) != (int)MyTouchType.MyOp)
                        {
                            type = (MyTouchType)m_GetOPtypeByUUIDToOPTypeFunc(cp_Hit.m_iUUID);
                            cpTouchObject = cp_Hit;
                            cpTouchHit = hit1;
                            break;
                        }
                    }
                }
            }

            // Empties the whole shared buffer so no collider references stay in it between calls.
            for (int i = 0; i < hits.Length; i++)
            {
                hits[i] = new RaycastHit();
            }

            // A target wins over ground, even when the ground hit is nearer.
            if (cpTouchObject != null)
            {
                return new TouchRayData(type, cpTouchHit, cpTouchObject);
            }

            // For a ground-only result the type stays None and cp is null.
            if (hit != null)
            {
				return new TouchRayData(type, hit, null);
            }
        }

        return null;
    }

    /// <summary>
    /// 触屏
    /// </summary>
    private static bool InStrictView(Vector3 screenPos)
    {
        if (m_bIsDraging)
        {
            return false;
        }
        
        if (MeshUIManager.Instance.OnClick(screenPos))
        {
            return false;
        }
        
        if (!IsUIHover() && SkillInputManager.Instance.GetSkillReleaseState() == (int)SkillState.Regular)
        {
            TouchRayData touchObject_ = GetTouchRayData(screenPos);
            if (touchObject_ == null)
            {
                return false;
            }
            // Holding Shift also sends the hit point, target or ground, to m_okViewChanged.
            if (m_isKeyDown)
            {
                m_okViewChanged?.Invoke(touchObject_.hit.Value.point);
            }

            // A ground-only click reports nothing through m_okOnMouseTouch here; ground moves go
            // through PCTouchType.
            if (touchObject_.cp != null)
            {
                Vector3 normalDir = touchObject_.hit.HasValue ? touchObject_.hit.Value.normal : Vector3.up;
                m_okOnMouseTouch?.Invoke(touchObject_.hit.Value.point, touchObject_.cp, true,normalDir);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移动
    /// </summary>
    private static void PCTouchType(Vector3 screenPos)
    {
        // Runs only off UI, in the Regular skill state and with no pending skill-release delay.
        if (!IsUIHover() && SkillInputManager.Instance.GetSkillReleaseState() == (int)SkillState.Regular &&
            !SkillInputManager.Instance.IsSkillReleaseDelay())
        {
            LC_CursorManager.Instance.SetCursorType((int)enum_CursorType.NormalAble, true);
            // Uses a ground-only ray, so targets under the pointer never stop the move.
            TouchRayData touchObject_ = GetTouchRayData(screenPos, true);
            if (touchObject_ == null)
            {
                return;
            }

            if (touchObject_.hit.HasValue)
            {
                Vector3 normalDir = touchObject_.hit.Value.normal;
                m_okOnMouseTouch?.Invoke(touchObject_.hit.Value.point, null, true, normalDir);
            }
        }
    }

    /// <summary>
    /// Result of GetTouchRayData: cp is set for a target hit and null for a ground hit; type stays
    /// None for ground.
    /// </summary>
    public class TouchRayData
    {
        public RaycastHit? hit;
        public CP_ColliderBase cp;
        public MyTouchType type = MyTouchType.None;

        public TouchRayData(MyTouchType type, RaycastHit? hit = null, CP_ColliderBase cp = null)
        {
            this.hit = hit;
            this.cp = cp;
            this.type = type;
        }
    }
}
