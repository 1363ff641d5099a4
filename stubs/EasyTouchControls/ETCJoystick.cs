// Stand-in for EasyTouch Controls' ETCJoystick as the game's fork has it: a thumb dragged within the
// stick's radius (half its width) that reports its axes (thumb offset / radius) through onMove each
// fixed step while touched, and onMoveEnd and onTouchUp when the pointer that holds it is released.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCJoystick : ETCBase, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// This stub has no members; EasyTouch Controls offers Width, Height and UserDefined, and here
    /// the radius is always half the width.
    /// </summary>
    public enum RadiusBase { }
    public enum JoystickArea { UserDefined, FullScreen, Left, Right, Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }
    public enum JoystickType { Dynamic, Static }
    public enum InputType { NullInput, InputTouch, InputKey }
    public enum ThumbDirection { Free, FourWay }

    [System.Serializable] public class OnMoveStartHandler : UnityEvent { }
    [System.Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [System.Serializable] public class OnMoveEndHandler : UnityEvent { }
    [System.Serializable] public class OnTouchStartHandler : UnityEvent { }
    [System.Serializable] public class OnTouchUpHandler : UnityEvent { }

    /// <summary>
    /// This stub never invokes it; EasyTouch Controls fires it when the thumb starts moving.
    /// </summary>
    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();

    public JoystickArea joystickArea = JoystickArea.UserDefined;
    public JoystickType joystickType = JoystickType.Static;
    public ThumbDirection m_eThumbDirection = ThumbDirection.Free;
    public RectTransform userArea;
    public RectTransform thumb;
    public RectTransform thumbArrow;
    public CanvasGroup ThumbCanvasGroup;
    public Transform m_CheckTransform;
    public ETCAxis axisX = new ETCAxis("Horizontal");
    public ETCAxis axisY = new ETCAxis("Vertical");
    public bool allowJoystickOverTouchPad;
    public bool isNoReturnThumb;
    public bool isNoOffsetThumb;
    public float m_bMoveSpeed;
    public bool CanShow = true;

    protected Vector2 _position;
    protected Vector2 _FirstPosOffsset;
    protected Vector2 tmpAxis, _tmpAxis;
    protected Vector2 m_v2EventDataPosition;
    protected Vector2 m_ResetPosPrePos;
    protected Vector3 m_ResetPos;
    protected List<Vector2> m_TouchPosition = new List<Vector2>();
    protected InputType m_SelectedInputType = InputType.NullInput;
    protected int pointId = -1;
    protected bool isOnDrag, isOnTouch, m_Enertia, m_IsMSPosMove, m_InnerVisible, m_bEnableRadiusActived;

    protected override void Awake()
    {
        base.Awake();
        ETCInput.RegisterAxis(axisX);
        ETCInput.RegisterAxis(axisY);
    }

    public float JoyStickRadius() => cachedRectTransform.rect.width * 0.5f;

    // Pointers down: the touches, or the mouse while its left button is held or changes.
    public int CheckInputMultiTouchCount() =>
        Input.touchCount > 0 ? Input.touchCount : (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) ? 1 : 0);

    // The topmost UI element under the screen point.
    public GameObject GetCurrentPlaneObject(Vector2 position)
    {
        EventSystem system = EventSystem.current;
        if (system == null)
            return null;
        var results = new List<RaycastResult>();
        system.RaycastAll(new PointerEventData(system) { position = position }, results);
        return results.Count > 0 ? results[0].gameObject : null;
    }

    // Device vibration; there is no device to vibrate.
    public void VibrateCheck() { }

    protected virtual bool TouchControl_MobileMode(Vector2 touch_position, ref Vector2 local_touch_position) => false;

    protected virtual bool GetTargetPosition(ref Vector2 touch_position, ref Vector2 local_touch_position) => false;

    public override void FixedUpdate()
    {
        if (!isOnTouch || thumb == null)
            return;
        Vector2 axis = thumb.anchoredPosition / JoyStickRadius();
        axisX.axisValue = axis.x;
        axisY.axisValue = axis.y;
        if (axis != Vector2.zero)
            onMove.Invoke(axis);
    }

    public virtual void OnPointerEnter(PointerEventData eventData) { }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (pointId != -1)
            return;
        pointId = eventData.pointerId;
        isOnTouch = true;
        onTouchStart.Invoke();
    }

    public virtual void OnBeginDrag(PointerEventData eventData) { }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (pointId != eventData.pointerId)
            return;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(thumb.parent as RectTransform, eventData.position, eventData.pressEventCamera, out Vector2 local);
        float radius = JoyStickRadius();
        thumb.anchoredPosition = local.magnitude > radius ? local.normalized * radius : local;
        isOnDrag = true;
    }

    public virtual void OnEndDrag(PointerEventData eventData) { }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (pointId == eventData.pointerId)
            DoCacheResetValues();
    }

    protected virtual void DoCacheResetValues(bool triggerOnUp = true)
    {
        isOnDrag = isOnTouch = false;
        _position = Vector2.zero;
        if (thumb != null)
            thumb.anchoredPosition = Vector2.zero;
        axisX.Reset();
        axisY.Reset();
        onMoveEnd.Invoke();
        pointId = -1;
        if (triggerOnUp)
            onTouchUp.Invoke();
    }
}
