using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that is pressed and dragged (a skill button): it reports press, drag and release; a
/// release also comes from SkillInputManager when another button of the lock group takes over.
/// </summary>
public class UIDragButton : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Action<PointerEventData> m_OnPointerDown;
    public Action<PointerEventData> m_OnDrag;
    public Action<PointerEventData> m_OnPointerUp;

    private bool m_bPressed = false;

    public bool IsPressed()
    {
        return m_bPressed;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_bPressed = true;
        m_OnPointerDown?.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_bPressed)
        {
            m_OnDrag?.Invoke(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release without a press (another button of the group took over) is not reported twice.
        if (!m_bPressed)
        {
            return;
        }
        m_bPressed = false;
        m_OnPointerUp?.Invoke(eventData);
    }
}
