/*
 * Relays pointer events from this object to m_kJoyStick, so the stick appears where the press
 * lands. A press moves the joystick to that point and stores it. Later events have their
 * pressPosition replaced with the stored point before being forwarded, and a release returns the
 * joystick here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ETCRightJoyExtend : MonoBehaviour,IPointerEnterHandler, IDragHandler, IBeginDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public ETCJoystick m_kJoyStick;

    public Collider m_kDirectPosArea;
    
    private Vector3 m_kCenter;
	private Vector2 m_kScreen;
    private Vector3 m_kPressPos;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {

        // Converted to UI world space and kept, so the enter, drag and release handlers can reuse
        // it.
        m_kPressPos = UI_Utils.ScreenToUIWorldPoint(eventData.position);
        m_kJoyStick.transform.position = m_kPressPos;
        m_kJoyStick.OnPointerDown(eventData);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        // Assigning the Vector3 to the Vector2 pressPosition drops its z component.
        eventData.pressPosition = m_kPressPos;
        m_kJoyStick.OnPointerUp(eventData);
        // Runs after the release is forwarded, so the joystick gets the event while still at the
        // press point.
        m_kJoyStick.transform.position = this.transform.position;
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
        eventData.pressPosition = m_kPressPos;
        m_kJoyStick.OnPointerEnter(eventData);
    }

    void IDragHandler.OnDrag(PointerEventData eventData) {
        eventData.pressPosition = m_kPressPos;
        m_kJoyStick.OnDrag(eventData);
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
        eventData.pressPosition = m_kPressPos;
        m_kJoyStick.OnBeginDrag(eventData);
    }
}
