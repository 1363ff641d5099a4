/*
 * Turns a press on a list item into a drag of a temporary copy, and hands the drag events it does
 * not use to another object. OnPointerDown records the press. Each frame, Update then decides
 * whether to start a drag, cancel the press or keep waiting, from whether the pointer lies inside
 * m_UnDragArea, how far it has moved and how long it has been held. Once a drag starts, Update
 * builds the copy under the nearest Canvas, OnDrag moves it with the pointer, and EndDrag destroys
 * it. Begin, drag and end-drag events are forwarded to m_PassThroughDragGameObject, and the Lua
 * callbacks fire at each stage.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///     可拖拽Item
/// </summary>

[RequireComponent(typeof(RectTransform))]
[LuaWhiteList]
public class CP_PetListDraggable : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IInitializePotentialDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Filled lazily in Update from the parent Canvas's worldCamera when left null, then used to
    /// map the mouse into m_UnDragArea.
    /// </summary>
    [LuaExportWhiteList]
    [HideInInspector]
    public Camera m_UICamera;

    /// <summary>
    /// Template cloned when a drag starts; when null, the clone is made from this object.
    /// </summary>
    [HideInInspector]
    [LuaExportWhiteList]
    public GameObject m_CopyGameObject;
    
    /// <summary>
    /// Receives forwarded initialize, begin-drag and end-drag events, and drag events only while no
    /// copy is being dragged.
    /// </summary>
    [LuaExportWhiteList]
    [HideInInspector]
    public GameObject m_PassThroughDragGameObject;
    
    /// <summary>
    /// A press inside this rect must be held for at least m_DelayTime without moving before a drag
    /// starts; a press outside it starts one on the next Update.
    /// </summary>
    [HideInInspector]
    [LuaExportWhiteList]
    public RectTransform m_UnDragArea;     // 不可拖拽区域

    [HideInInspector]
    [LuaExportWhiteList]
    public Action m_LuaOnBeginDrag;    // 拖拽开始
    
    [HideInInspector]
    [LuaExportWhiteList]
    public Action m_LuaOnDrag;         // 拖拽中
    
    [HideInInspector]
    [LuaExportWhiteList]
    public Action m_LuaOnEndDrag;      // 拖拽结束

    /// <summary>
    /// Seconds, compared against Time.realtimeSinceStartup, so the delay is not affected by
    /// timeScale.
    /// </summary>
    public float m_DelayTime = .6f;
    
    private bool is_Press = false;

    private float m_PressTime = 0;

    /// <summary>
    /// True from the Update that creates the copy until EndDrag; OnDrag uses it to choose between
    /// moving the copy and forwarding the event.
    /// </summary>
    private bool is_Drag = false;
    private Vector2 m_PressPos = Vector2.zero;

    private GameObject m_pParent;

    private RectTransform m_pBeginDragTrans;

    private RectTransform m_BeginDragCanvasRect;

    private Vector2 m_StartAnchorPos = Vector2.zero;

    /// <summary>
    /// Set to 1 when a begin-drag is forwarded, so OnEndDrag forwards the matching end-drag once
    /// and then clears it.
    /// </summary>
    private int passThroughEvt = 0;
    
    protected override void Start()
    {
        // Recorded so EndDrag can put this object back under the parent it started with.
        m_pParent = transform.parent.gameObject;
        m_StartAnchorPos = m_pParent.GetComponent<RectTransform>().anchoredPosition;

    }



    protected override void OnEnable()
    {

    }

    protected override void OnDisable()
    {
        // Ends any drag in progress when the object is disabled, so the copy under the Canvas is
        // destroyed; a synthetic event is built because no real one exists here.
        PointerEventData pointer_event_data = new PointerEventData(EventSystem.current);
        pointer_event_data.position = Input.mousePosition;
        OnEndDrag(pointer_event_data, false);
    }

    void Update()
    {
        if(!is_Press)
        {
            return;
        }

        if (m_UICamera == null)
        {
            Canvas temp_UICanvas = GetComponentInParent<Canvas>();
            if (temp_UICanvas != null)
            {
                m_UICamera = temp_UICanvas.worldCamera;
            }
        }

        // 获取鼠标全屏幕位置
        Vector2 mousePos = Input.mousePosition;
        // 转成UI（Unity-UGUI）屏幕左下角为（0，0）坐标系下的屏幕坐标  

        // 判断鼠标是否在不可拖拽区域
        Vector2 pTempPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_UnDragArea, mousePos, m_UICamera, out pTempPos);
        bool isInnerRect = m_UnDragArea.rect.Contains(pTempPos);

        // 检验玩家未点击按钮，而是移动了手指
        var moveOffset = (mousePos-m_PressPos).magnitude;
        var moveTrigger = Time.realtimeSinceStartup - m_PressTime;
        // Inside the area with the default 0.6 s: a press made at 10.0 s that has moved at all by
        // 10.7 s is cancelled. An unmoved press at 10.7 s falls through and starts the drag, and
        // any press younger than 0.6 s keeps waiting below. Outside the area neither branch
        // applies, so the drag starts at once.
        if (isInnerRect && moveOffset > 0 && moveTrigger > m_DelayTime)
        {
            ResetParams();
            return;
        }

        if(isInnerRect && moveTrigger < m_DelayTime)
        {
            return;
        }

        // Cleared so that only one copy is created per press.
        is_Press = false;
        
        // 生成复制物
        GameObject tempCopy = Instantiate(m_CopyGameObject ?? gameObject, transform.parent);
        tempCopy.SetActive(true);

        // The copy loses this component so it cannot start drags of its own.
        var cpEvt = tempCopy.GetComponent<CP_PetListDraggable>();
        if (cpEvt != null)
        {
            DestroyImmediate(cpEvt);
        }

        // 关闭RayCast，否则会阻挡之后的射线检测 
        foreach (var item in tempCopy.GetComponentsInChildren<Graphic>())
        {
            if (item != null)
            {
                item.raycastTarget = false;
            }
        }

        m_pBeginDragTrans = tempCopy.GetComponent<RectTransform>();

        //开始初始位置应该和当前放置的位置一样
        m_pBeginDragTrans.anchoredPosition = GetComponent<RectTransform>().anchoredPosition;

        // The nearest Canvas is found by walking up from this object; OnDrag later positions the
        // copy in this Canvas's space.
        var temp_Canvas = ComponentHelper_GetComponentInParents<Canvas>(gameObject);
        m_BeginDragCanvasRect = (temp_Canvas.transform as RectTransform);

        // worldPositionStays is true, so the copy keeps its on-screen place while changing parent.
        tempCopy.transform.SetParent(temp_Canvas.transform, true);
        
        is_Drag = true;

        m_LuaOnBeginDrag?.Invoke();
        
        // Sends a pointer-enter event at the current mouse position, naming this object, through
        // Draggable.PassEvent.
        Draggable.PassEvent(new PointerEventData(EventSystem.current) { position = Input.mousePosition, pointerEnter = this.gameObject }, ExecuteEvents.pointerEnterHandler, gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Forwarded whether or not a copy drag has started; passThroughEvt records it for
        // OnEndDrag.
        if(m_PassThroughDragGameObject != null && ExecuteEvents.CanHandleEvent<IBeginDragHandler>(m_PassThroughDragGameObject))
        {
            passThroughEvt = 1;
            // 这里只是一个“传递消息”的过程，ExecureEvents在传递event的时候，不关心具体的类型。
            ExecuteEvents.Execute(m_PassThroughDragGameObject, eventData, ExecuteEvents.beginDragHandler);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

        if(!is_Drag)
        {
            if(m_PassThroughDragGameObject != null && ExecuteEvents.CanHandleEvent<IDragHandler>(m_PassThroughDragGameObject))
            {
                // 这里只是一个“传递消息”的过程，ExecureEvents在传递event的时候，不关心具体的类型。
                ExecuteEvents.Execute(m_PassThroughDragGameObject, eventData, ExecuteEvents.dragHandler);
            }
            return;
        }

        if (m_BeginDragCanvasRect == null)
            return;

        Vector2 localPoint = Vector2.zero;
        // Maps the pointer into the Canvas rect and writes the result straight into the copy's
        // anchoredPosition.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_BeginDragCanvasRect, eventData.position, eventData.pressEventCamera, out localPoint);
        m_pBeginDragTrans.anchoredPosition = localPoint;

        m_LuaOnDrag?.Invoke();
    }

    void EndDrag()
    {
        // No copy exists here, so only the press state is cleared.
        if(!is_Drag)
        {
            ResetParams();
            return;
        }

        is_Drag = false;

        // The Lua end callback runs before the copy is destroyed and the references are cleared.
        m_LuaOnEndDrag?.Invoke();

        Destroy(m_pBeginDragTrans.gameObject);
        m_pBeginDragTrans = null;
        transform.SetParent(m_pParent.transform, true);
        m_BeginDragCanvasRect = null;

        ResetParams();
    }
    
    public void OnEndDrag(PointerEventData eventData)
    { 
        // Forwards only when the matching begin-drag was forwarded, then always ends the local
        // drag.
        if(m_PassThroughDragGameObject != null && ExecuteEvents.CanHandleEvent<IEndDragHandler>(m_PassThroughDragGameObject) && passThroughEvt == 1)
        {
            passThroughEvt = 0;
            ExecuteEvents.Execute(m_PassThroughDragGameObject, eventData, ExecuteEvents.endDragHandler);
        }
      
       
        EndDrag();
    }

    /// <summary>
    /// Ends the local drag without forwarding anything; OnDisable and OnPointerUp call this
    /// overload.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData, bool passThrough)
    {
        EndDrag();
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if(m_PassThroughDragGameObject != null && ExecuteEvents.CanHandleEvent<IInitializePotentialDragHandler>(m_PassThroughDragGameObject))
        {
            // 这里只是一个“传递消息”的过程，ExecureEvents在传递event的时候，不关心具体的类型。
            ExecuteEvents.Execute(m_PassThroughDragGameObject, eventData, ExecuteEvents.initializePotentialDrag);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Starts the hold timer that Update checks, and keeps the position so movement can be
        // detected.
        is_Press = true;
        m_PressTime = Time.realtimeSinceStartup;
        m_PressPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing the pointer during a copy drag ends it here, in addition to any end-drag
        // event.
        if (is_Drag == true)
        {
            OnEndDrag(eventData, false);
        }
        is_Press = false;
    }

    /// <summary>
    /// Returns the first T found on root or on any of its ancestors, or null when none exists or
    /// root is null.
    /// </summary>
    private T ComponentHelper_GetComponentInParents<T>(GameObject root) where T : Component
    {
        if (root == null)
            return default(T);

        var result = root.GetComponent<T>();
        if (result != null)
            return result;
 
        var cur = root.transform.parent;
        while (cur != null && result == null)
        {
            result = cur.gameObject.GetComponent<T>();
            cur = cur.parent;
        }
        return result;
    }

    /// <summary>
    /// 重置参数
    /// </summary>
    private void ResetParams()
    {
        is_Drag = false;
        is_Press = false;
        m_PressTime = 0;
        m_StartAnchorPos = Vector2.zero;
    }
}
