/*
 * Drives an on-screen movement joystick from mouse presses, drags and keyboard actions, and
 * reports movement through the inherited onMoveStart, onMove and onMoveEnd events. For a Dynamic
 * joystick, Update and OnPointerDown move the parent area to the press point, and the area returns
 * to the position saved in Awake when the press ends or the values are reset. OnPointerDown claims
 * a pointer id, OnDrag accepts only that id, and DoCacheResetValues releases it.
 * m_SelectedInputType is shared between the drag path and the keyboard path, so keyboard movement
 * runs only when no other input type owns the stick. A press that ends without a drag is passed on
 * as a world click through a raycast.
 */
using Game.Collider;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyJoyStick : ETCJoystick, IScrollHandler
{
    private readonly string FORWARD_INPUT_KEY = "MoveForward";
    private readonly string BACKWARD_INPUT_KEY = "MoveBackward";
    private readonly string LEFT_INPUT_KEY = "MoveLeft";
    private readonly string RIGHT_INPUT_KEY = "MoveRight";

    #region 私有成员

    private RectTransform m_UserAreaRect;
    private RectTransform m_OperateAreaRect;
    /// <summary>
    /// Shrunk by the joystick radius on every side, so a centre kept inside it keeps the whole
    /// stick inside the user area.
    /// </summary>
    private Rect m_MoveableRect;
    /// <summary>
    /// Last clamped stick offset from the user-defined touch path; DoCacheResetValues sets it back
    /// to zero.
    /// </summary>
    private Vector2 m_Pos;
    /// <summary>
    /// Set by OnPointerDown and cleared on reset; OnDrag ignores events until it is set.
    /// </summary>
    private bool m_bStartDetermineDrag = false;
    private bool m_MousePointDown = false;
    /// <summary>
    /// Resting anchored position of the movable area, recorded in Awake and restored whenever a
    /// dynamic press ends.
    /// </summary>
    private Vector2 m_userAreaBasePos;
    private bool m_RecoveryInputDiagLastBlocked = false;
    /// <summary>
    /// True while keyboard movement has sent onMoveStart and not yet the matching onMoveEnd.
    /// </summary>
    private bool m_KeyInputMovePointOn = false;
    private RaycastHit m_Ray;
    /// <summary>
    /// Starts true, so after a reset the first drag event only clears it and the arrow appears on
    /// the next one.
    /// </summary>
    private bool m_RestoreTheDirectionOfThumbs = true;
    /// <summary>
    /// Starts at -1, a value keyMask never takes, so the first Update always writes a trace line.
    /// </summary>
    private int m_RecoveryInputDiagLastKeyMask = -1;
    #endregion

    #region Monobehaviour CallBacks
    protected override void Awake()
    {
        base.Awake();

        // Example: a 400 by 300 user area with radius 50 leaves a 300 by 200 rectangle for the
        // centre.
        float radius = JoyStickRadius();
        m_MoveableRect = userArea.rect;
        m_MoveableRect.center += userArea.anchoredPosition;//以中心点为基准
        m_MoveableRect.xMin += radius;//x轴减小 向左收缩
        m_MoveableRect.yMin += radius;// 向下收缩
        m_MoveableRect.xMax -= radius;//向右收缩
        m_MoveableRect.yMax -= radius;//向上收缩

        m_UserAreaRect = transform.parent.GetComponent<RectTransform>();
        // Saved before any dynamic press moves the area, so it holds the designer's layout
        // position.
        m_userAreaBasePos = m_UserAreaRect.anchoredPosition;

        m_OperateAreaRect = cachedRectTransform.parent.GetComponent<RectTransform>();
        // The direction arrow stays hidden until OnDrag has a direction to show.
        thumbArrow.gameObject.SetActive(false);

        // [RecoveryInputTrace]
        Debug.Log(
            "[RecoveryInputTrace] kind=joystick-lifecycle" +
            $" frame={Time.frameCount}" +
            " state=awake object=" + gameObject.name +
            $" active={gameObject.activeInHierarchy}" +
            $" enabled={enabled}");
    }
    #endregion
    #region Private Custom Callbacks

    /// <summary>
    /// Returns whether a screen point starts a touch and writes the point in operate-area local
    /// coordinates into local_touch_position. Preset areas test the sign of the local point, which
    /// is measured from the rectangle's pivot. UserDefined areas need the point inside userArea and
    /// also store the stick offset.
    /// </summary>
    protected override bool TouchControl_MobileMode(Vector2 touch_position, ref Vector2 local_touch_position)
    {
        bool rst = false;
        if (ETCJoystick.JoystickArea.UserDefined != joystickArea)
        {
            // A null camera treats the canvas as screen-space overlay; when the point cannot be
            // mapped, rst stays false.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_OperateAreaRect, touch_position, null, out local_touch_position))
            {
                switch (this.joystickArea)
                {
                    case ETCJoystick.JoystickArea.Left:
                        // Points exactly on an axis, where x or y is 0, are rejected by every half
                        // and quadrant test.
                        if (local_touch_position.x < 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.Right:
                        if (local_touch_position.x > 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.FullScreen:
                        // rst is still false here, so FullScreen accepts any point that maps into
                        // the rectangle.
                        rst = !rst;
                        break;
                    case ETCJoystick.JoystickArea.TopLeft:
                        if (local_touch_position.y > 0f && local_touch_position.x < 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.Top:
                        if (local_touch_position.y > 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.TopRight:
                        if (local_touch_position.y > 0f && local_touch_position.x > 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.BottomLeft:
                        if (local_touch_position.y < 0f && local_touch_position.x < 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.Bottom:
                        if (local_touch_position.y < 0f) rst = true;
                        break;
                    case ETCJoystick.JoystickArea.BottomRight:
                        if (local_touch_position.y < 0f && local_touch_position.x > 0f) rst = true;
                        break;
                }
            }
        }
        else
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(userArea, touch_position, _Graphic.worldCamera))
            {
                onTouchStart.Invoke();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_OperateAreaRect, touch_position, _Graphic.worldCamera, out local_touch_position);
                Vector2 remapPos = local_touch_position;//转换了父级坐标为新的UI局部坐标
                _position = remapPos - local_touch_position;
                float radius = JoyStickRadius();//使用了Grid对于radius的调整
                // When _position minus _FirstPosOffsset lies beyond the radius, _position is
                // scaled to length radius.
                if ((_position - _FirstPosOffsset).sqrMagnitude > radius * radius)
                    _position = _position.normalized * radius;

                m_Pos = _position;
                // SignedAngle is counter-clockwise from up, so a rightward offset gives a z
                // rotation of -90.
                thumb.localEulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector3.up, _position.normalized));
                m_TouchPosition.Add(_position);
                rst = true;
            }
        }

        return rst;
    }

    /// <summary>
    /// Only a frame where the left button goes down counts as input. The mouse position goes into
    /// local_touch_position, and TouchControl_MobileMode then writes the area-local point into
    /// touch_position. Update passes its arguments swapped, so its local_touch_position gets the
    /// local point and its touch_position gets the screen point.
    /// </summary>
    protected override bool GetTargetPosition(ref Vector2 touch_position, ref Vector2 local_touch_position)
    {
        bool rst = false;
        bool has_input = false;
        local_touch_position = Vector2.zero;

        // With no touches counted the loop never runs and the result is false.
        int touch_count = CheckInputMultiTouchCount();

        // The loop stops at the first accepted press. The mouse checks do not use i, so every pass
        // tests the same press.
        for (int i = 0; i < touch_count && rst == false; i++)
        {

            if (Input.GetMouseButtonDown(0))
            {
                local_touch_position = Input.mousePosition;
                has_input = true;
            }

            if (has_input)
            {
                if (TouchControl_MobileMode(local_touch_position, ref touch_position))
                    rst = true;
            }

        }

        return rst;
    }
    #endregion

    #region Virtual CallBacks
    /// <summary>
    /// Handles mouse following for a Dynamic joystick, then polls four keyboard actions and turns
    /// them into normalized onMove directions while the world is not blocking input.
    /// </summary>
    public override void Update()
    {
        if (joystickType == ETCJoystick.JoystickType.Dynamic && _visible == false && _activated)
        {
            // Holding the right button suspends following, matching the right-button checks in
            // OnDrag and OnPointerDown.
            if (Input.GetMouseButton(1) == false)
            {
                Vector2 touch_position = Vector2.zero;
                Vector2 local_touch_position = Vector2.zero;
                if (GetTargetPosition(ref local_touch_position, ref touch_position))//摇杆全局位置
                {

                    // touch_position holds the screen point here, and the area-local point goes to
                    // anchoredPosition below.
                    GameObject go = GetCurrentPlaneObject(touch_position);
                    // Follow only when the press lands on a touch pad (if allowed), on an ETCArea,
                    // or on this joystick; otherwise the stored samples are dropped.
                    if ((allowJoystickOverTouchPad && go != null && go.GetComponent<ETCTouchPad>()) || (go != null && (go.GetComponent<ETCArea>() || go == gameObject)))
                    {
                        //设置摇杆跟随
                        m_UserAreaRect.anchoredPosition = local_touch_position;
                        visible = true;
                        m_MousePointDown = true;
                    }
                    else
                        m_TouchPosition.Clear();
                }
                else if (m_MousePointDown)
                {
                    m_MousePointDown = false;
                    m_UserAreaRect.anchoredPosition = m_userAreaBasePos;
                    ThumbCanvasGroup.transform.position = gameObject.transform.position;
                    m_TouchPosition.Clear();
                    onMoveEnd.Invoke();

                }
            }
        }
        if (joystickType == ETCJoystick.JoystickType.Dynamic && _visible == true && CheckInputMultiTouchCount() == 0)
        {
            visible = false;
        }

        var inputSystemManager = InputSystemManager.Instance;
        var forward_key = inputSystemManager.IsActionPressed(FORWARD_INPUT_KEY);
        var backward_key = inputSystemManager.IsActionPressed(BACKWARD_INPUT_KEY);
        var left_key = inputSystemManager.IsActionPressed(LEFT_INPUT_KEY);
        var right_key = inputSystemManager.IsActionPressed(RIGHT_INPUT_KEY);
        // One bit per key: forward 1, backward 2, left 4, right 8; forward plus left gives 5.
        int keyMask =
            (forward_key ? 1 : 0)
            | (backward_key ? 2 : 0)
            | (left_key ? 4 : 0)
            | (right_key ? 8 : 0);
        bool rawKeyMoving = forward_key || backward_key || left_key || right_key;
        var worldManager = LC_WorldManager.Instance;
        bool moveBlockedByWorld = worldManager.m_bBlockInput;
        // Logs only when the key set changes, or when keys are held and the world block flips, so
        // one line per change rather than one per frame.
        if (keyMask != m_RecoveryInputDiagLastKeyMask ||
            (keyMask != 0 && moveBlockedByWorld != m_RecoveryInputDiagLastBlocked))
        {
            // [RecoveryInputTrace]
            Debug.Log(
                "[RecoveryInputTrace] kind=joystick-poll" +
                $" frame={Time.frameCount}" +
                $" mask={keyMask}" +
                $" forward={forward_key}" +
                $" backward={backward_key}" +
                $" left={left_key}" +
                $" right={right_key}" +
                $" blocked={moveBlockedByWorld}" +
                $" rawWorldBlock={worldManager.m_bBlockInput}" +
                $" canHandle={inputSystemManager.CanHandleShortcut}" +
                $" inputFieldFocus={inputSystemManager.IsInputFieldFocused}" +
                $" capturingKey={inputSystemManager.IsCapturingKey}" +
                $" selectedInputType={m_SelectedInputType}" +
                $" active={gameObject.activeInHierarchy}" +
                $" enabled={enabled}");
            m_RecoveryInputDiagLastKeyMask = keyMask;
            m_RecoveryInputDiagLastBlocked = moveBlockedByWorld;
        }
        if (rawKeyMoving)
        {
            // A world block ends a running keyboard move once and then ignores the keys until it
            // clears.
            if (moveBlockedByWorld)
            {
                if (m_KeyInputMovePointOn)
                {
                    m_KeyInputMovePointOn = false;
                    OnMoveEndHandler onMoveEnd = this.onMoveEnd;
                    if (onMoveEnd != null)
                    {
                        onMoveEnd.Invoke();
                    }
                }
            }
            else
            {
                // A drag owns the stick, so keyboard input waits until the type is InputKey or
                // NullInput.
                if (m_SelectedInputType != ETCJoystick.InputType.InputKey && m_SelectedInputType != ETCJoystick.InputType.NullInput)
                {
                    return;
                }
                Vector3 v_dir = Vector3.zero;
                if (forward_key)
                {
                    v_dir.y++;
                }
                if (backward_key)
                {
                    v_dir.y--;
                }
                if (left_key)
                {
                    v_dir.x--;
                }
                if (right_key)
                {
                    v_dir.x++;
                }
                // Opposite keys cancel, e.g. forward with backward gives zero and ends the move
                // below.
                if (v_dir != Vector3.zero)
                {
                    m_SelectedInputType = ETCJoystick.InputType.InputKey;
                    if (!m_KeyInputMovePointOn)
                    {
                        onMoveStart?.Invoke();
                        m_KeyInputMovePointOn = true;
                    }
                    // Forward plus right is (1,1,0), which becomes about (0.707,0.707,0), so
                    // diagonals are no faster.
                    v_dir = v_dir.normalized;
                    onMove?.Invoke(v_dir);
                    return;
                }
                if (m_KeyInputMovePointOn)
                {
                    m_SelectedInputType = ETCJoystick.InputType.NullInput;
                    m_KeyInputMovePointOn = false;
                    if (onMoveEnd != null)
                    {
                        onMoveEnd.Invoke();
                    }
                }
            }
        }
        else if (m_KeyInputMovePointOn && m_SelectedInputType == ETCJoystick.InputType.InputKey)
        {
            m_SelectedInputType = ETCJoystick.InputType.NullInput;
            m_KeyInputMovePointOn = false;
            if (onMoveEnd != null)
            {
                onMoveEnd.Invoke();
            }
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public void OnScroll(PointerEventData eventData)
    {
        MyInput.updateMapScale(eventData.scrollDelta.y);
    }

    /// <summary>
    /// Resets the stick after a press ends. A press without a drag becomes a world click, the thumb
    /// either stays where it is or returns to the centre, and the pointer id is released so
    /// OnPointerDown can accept a new press. Exceptions are logged and not thrown.
    /// </summary>
    protected override void DoCacheResetValues(bool triggerOnUp = true)
    {
        try
        {
            m_bStartDetermineDrag = false;

            m_TouchPosition.Clear();
            ThumbCanvasGroup.alpha = 0.5f;
            // A tap that never dragged is forwarded as a world click by JoyStickRecovery.
            if ((isOnDrag == false) && triggerOnUp == true)
            {
                JoyStickRecovery();
            }
            isOnDrag = false;
            isOnTouch = false;
            m_Enertia = false;

            // No-return thumbs keep their last position; all other thumbs go back to the centre
            // with the area and arrow reset.
            if (isNoReturnThumb == true)
            {
                m_ResetPos = thumb.position;
                m_ResetPosPrePos = _position;
            }

            if (isNoReturnThumb == false)
            {
                _position = Vector2.zero;
                thumb.anchoredPosition = Vector2.zero;
                thumb.localEulerAngles = Vector2.zero;
                thumbArrow.gameObject.SetActive(false);
                m_RestoreTheDirectionOfThumbs = true;
                m_UserAreaRect.anchoredPosition = m_userAreaBasePos;
                ThumbCanvasGroup.transform.position = gameObject.transform.position;
                _FirstPosOffsset = Vector2.zero;
                axisX.axisState = ETCAxis.AxisState.None;
                axisY.axisState = ETCAxis.AxisState.None;
                m_Pos = Vector3.zero;
            }

            m_IsMSPosMove = false;
            // While either axis has inertia, the axes, input type and onMoveEnd are left for
            // later.
            if (axisX.isEnertia == false && axisY.isEnertia == false)
            {
                axisX.Reset();
                axisY.Reset();
                tmpAxis = Vector2.zero;
                _tmpAxis = Vector2.zero;
                m_SelectedInputType = ETCJoystick.InputType.NullInput;
                onMoveEnd.Invoke();
            }

            if (joystickType == ETCJoystick.JoystickType.Dynamic)
            {
                visible = false;
                m_InnerVisible = false;
            }
            // -1 is the free value that OnPointerDown checks before accepting a new pointer.
            pointId = -1;
            if (triggerOnUp == true)
                onTouchUp.Invoke();
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Exception At On Up: " + ex);
        }
    }

    /// <summary>
    /// Uses the screen point of m_CheckTransform and casts a ray up to 100 units from the main
    /// camera. The hit goes to MyInput.m_okOnMouseTouch only when the mesh UI does not take the
    /// click and the hit collider has a CP_ColliderBase script.
    /// </summary>
    private void JoyStickRecovery()
    {
        if (m_CheckTransform == null)
        {
            return;
        }
        Vector2 touchPosition = m_CheckTransform.position;
        Ray ray = LC_WorldManager.Instance.m_kMainCamera.ScreenPointToRay(touchPosition);//处理点击开始位置
        if (Physics.Raycast(ray, out m_Ray, 100f))
        {
            if (!HUDUber.MeshUIManager.Instance.OnClick(touchPosition))
            {
                CP_ColliderBase collider = CP_ColliderBase.GetColliderScript(m_Ray.collider);
                if (collider != null)
                {
                    MyInput.m_okOnMouseTouch?.Invoke(m_Ray.point, collider, true, m_Ray.normal);
                }
            }
        }
    }

    /// <summary>
    /// Converts the pointer into a thumb offset inside the radius, snaps it to four directions if
    /// set, rotates the arrow and stores up to three recent offsets. While the right button is held
    /// it only raises the mouse-gesture flag.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (Input.GetMouseButton(1) == false)
        {
            if (CanShow == false || m_bStartDetermineDrag == false)
                return;

            if (pointId != eventData.pointerId)
                return;

            ThumbCanvasGroup.alpha = 1.0f;
            m_v2EventDataPosition = eventData.position;
            isOnDrag = true;
            isOnTouch = true;

            var move_dis = JoyStickRadius();

            Vector2 _id;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(thumb.transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out _id);
            // Keeps the offset on or inside the radius circle.
            if (_id.magnitude > JoyStickRadius())
                _id = _id.normalized * JoyStickRadius();

            if (axisX.enable == false)
                _id.x = 0;
            if (axisY.enable == false)
                _id.y = 0;

            // The dead zone applies only before any sample exists. With radius 100 and unmoveZoom
            // 0.2, offsets with both |x| and |y| under 20 are ignored.
            if (m_TouchPosition.Count <= 0)
            {
                if (Mathf.Abs(_id.x) < axisX.unmoveZoom * move_dis && Mathf.Abs(_id.y) < axisY.unmoveZoom * move_dis)
                {
                    return;
                }
            }

            if (m_bMoveSpeed > 0)
            {
                // Smooths the thumb: at m_bMoveSpeed 10 and a 0.016 s frame it moves 16% of the
                // way toward the target.
                _id = Vector2.Lerp(thumb.anchoredPosition, _id, m_bMoveSpeed * Time.deltaTime);
            }

            //计算摇杆方向
            float _alpha = Mathf.Atan2(_id.normalized.y, _id.normalized.x) * Mathf.Rad2Deg;
            if (m_eThumbDirection == ETCJoystick.ThumbDirection.FourWay)
            {
                // Adding 405 (360 plus 45) moves the sector edges to ±45°: 30° becomes 0, 60°
                // becomes 90, -60° becomes 270.
                float f = Mathf.FloorToInt(((_alpha + 405.0f) % 360) / 90) * 90;
                _alpha = f;
            }

            // The 90 degree offset gives an upward drag (alpha 90) an arrow rotation of 0.
            thumbArrow.localEulerAngles = new Vector3(0, 0, _alpha - 90);
            // Cleared flag and hidden arrow: show the arrow. Every other case clears the flag, so
            // after a reset the first drag only clears it and the second shows the arrow.
            if (!thumbArrow.gameObject.activeSelf && m_RestoreTheDirectionOfThumbs == false)
            {
                thumbArrow.gameObject.SetActive(true);
                m_RestoreTheDirectionOfThumbs = true;
            }
            else
            {
                m_RestoreTheDirectionOfThumbs = false;
            }

            // The thumb moves only while the arrow is shown.
            if (thumbArrow.gameObject.activeSelf)
            {
                thumb.anchoredPosition = _id;
            }

            // Drops the oldest sample so at most three offsets are kept.
            if (m_TouchPosition.Count >= 3)
                m_TouchPosition.RemoveAt(0);

            m_TouchPosition.Add(_id);
            VibrateCheck();
        }
        else
        {
            MyInput.m_mouseGestures = true;
        }
    }

    /// <summary>
    /// Clears the gesture flag that OnDrag raised while the right button was held.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        MyInput.m_mouseGestures = false;
        base.OnEndDrag(eventData);
    }

    /// <summary>
    /// Left empty so entering the area does nothing.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Claims the stick for one pointer and prepares the drag. A Dynamic joystick also moves its
    /// area to the press point.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (Input.GetMouseButton(1))
        {
            return;
        }

        // Another pointer already owns the stick, so this press is ignored until a reset sets
        // pointId back to -1.
        if (pointId != -1)
            return;

        // Set before the OnDrag call below, which would otherwise return at once.
        m_bStartDetermineDrag = true;

        onTouchStart.Invoke();

        pointId = eventData.pointerId;

        if (isNoOffsetThumb)
        {
            OnDrag(eventData); //First press set to thumb's center
        }
        else
        {
            if (m_TouchPosition.Count >= 3)
                m_TouchPosition.RemoveAt(0);
            m_TouchPosition.Add(Vector2.zero);
        }
        m_bEnableRadiusActived = false;

        if (eventData.eligibleForClick)
        {
            if ((joystickType == ETCJoystick.JoystickType.Dynamic))
            {
                // Sends later drag events for this press to the joystick.
                eventData.pointerDrag = this.gameObject;
                Vector2 touchPosition = Vector2.zero;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_OperateAreaRect, eventData.pressPosition, _Graphic.worldCamera, out touchPosition);
                m_UserAreaRect.anchoredPosition = touchPosition;//设置初始摇杆位置
                ThumbCanvasGroup.transform.position = gameObject.transform.position;
            }
        }
    }
    #endregion
}
