using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A UI element's click events (Lua's UIEventClick): OnEvent hands each one, with its pointer data
/// when there is one, to the listener set on the element.
/// </summary>
public class ClickEvent : MonoBehaviour
{
    public enum ClickEventType
    {
        Click,
        DoubleClick,
        Down,
        Up,
        LHeldDown,
    }

    public Action<ClickEventType, PointerEventData> m_OnEvent;

    public void OnEvent(ClickEventType type, PointerEventData eventData)
    {
        m_OnEvent?.Invoke(type, eventData);
    }
}
