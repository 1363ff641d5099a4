// Stand-in for EasyTouch's EasyTouch component (HedgehogTeam.EasyTouch), whose Gesture, Finger and
// mouse simulation are src's Obf_u.TouchGesture, TouchFinger and MouseTouchInput: each Update reads
// the touches (or the mouse simulation of one or two fingers) and raises touch, tap, drag or swipe (a
// drag that starts over no object) and two-finger pinch and drag events.
using System;
using Obf_u;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
	public class EasyTouch : MonoBehaviour
	{
		public enum GestureType { Tap, Drag, Swipe, None, LongTap, Pinch, Twist, Cancel, Acquisition }

		public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

		public enum EvtType { None, On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_DoubleTap, On_DragStart, On_Drag, On_DragEnd, On_Swipe, On_Pinch, On_Drag2Fingers }

		/// <summary>
		/// Set in OnEnable and again on each Update; every static helper reads the fingers through
		/// it and returns empty results when it is null.
		/// </summary>
		public static EasyTouch instance;

		public static event Action<TouchGesture> On_TouchStart, On_TouchDown, On_TouchUp, On_SimpleTap, On_DoubleTap;
		public static event Action<TouchGesture> On_DragStart, On_Drag, On_DragEnd, On_Swipe, On_Pinch, On_Drag2Fingers;

		public bool enableRemote;
		public bool enableSimulation = true;
		public KeyCode twistKey = KeyCode.LeftAlt;
		public KeyCode swipeKey = KeyCode.LeftControl;
		// Pixels a finger moves before a drag or swipe starts.
		public float dragThreshold = 5f;

		readonly MouseTouchInput m_MouseInput = new MouseTouchInput();
		/// <summary>
		/// Indexed by finger index. A null slot means no finger is down there.
		/// </summary>
		readonly TouchFinger[] m_Fingers = new TouchFinger[10];
		/// <summary>
		/// The two-finger distance from the previous frame, or 0 when fewer than two fingers were
		/// down.
		/// </summary>
		float m_PinchDistance;

		void OnEnable()
		{
			instance = this;
		}

		public virtual void Update()
		{
			instance = this;
			// Real touches win. When remote is on and no touch exists, the count is 0, so the
			// mouse simulation is not read.
			int count = enableRemote || Input.touchCount > 0 ? Input.touchCount : m_MouseInput.TouchCount();
			// A finger that ends this frame is still processed and stored by UpdateFinger, then
			// its slot is cleared below, along with any slot that was not reported.
			var active = new bool[m_Fingers.Length];
			for (int i = 0; i < count && i < m_Fingers.Length; i++)
			{
				// The mouse simulation gets the slot's current finger, so state such as the start
				// position carries over between frames.
				TouchFinger finger = Input.touchCount > 0 ? FromTouch(Input.GetTouch(i)) : m_MouseInput.GetMouseTouch(i, m_Fingers[i]);
				if (finger == null || finger.fingerIndex < 0 || finger.fingerIndex >= m_Fingers.Length)
					continue;
				active[finger.fingerIndex] = finger.phase != TouchPhase.Ended && finger.phase != TouchPhase.Canceled;
				UpdateFinger(finger, count);
			}
			for (int i = 0; i < m_Fingers.Length; i++)
				if (!active[i])
					m_Fingers[i] = null;
			UpdateTwoFingers();
		}

		TouchFinger FromTouch(Touch touch)
		{
			// The slot's finger is reused, so the start position, start time and gesture last for
			// the whole touch.
			TouchFinger finger = touch.fingerId >= 0 && touch.fingerId < m_Fingers.Length ? m_Fingers[touch.fingerId] : null;
			finger = finger ?? new TouchFinger { gesture = GestureType.None };
			finger.fingerIndex = touch.fingerId;
			finger.position = touch.position;
			finger.deltaPosition = touch.deltaPosition;
			finger.deltaTime = touch.deltaTime;
			finger.tapCount = touch.tapCount;
			finger.phase = touch.phase;
			return finger;
		}

		void UpdateFinger(TouchFinger finger, int count)
		{
			finger.touchCount = count;
			m_Fingers[finger.fingerIndex] = finger;
			// A touch's first frame raises only TouchStart and resets the gesture.
			if (finger.phase == TouchPhase.Began)
			{
				finger.startPosition = finger.position;
				finger.startTimeAction = Time.time;
				finger.gesture = GestureType.None;
				Raise(On_TouchStart, finger);
				return;
			}
			finger.actionTime = Time.time - finger.startTimeAction;
			bool ended = finger.phase == TouchPhase.Ended || finger.phase == TouchPhase.Canceled;
			if (!ended)
			{
				// The gesture is chosen once, only while a single finger is down, and only after
				// it moves more than dragThreshold from its start. From (100,100), a move to
				// (104,103) is exactly 5 and does not count; a move to (104,104), about 5.66,
				// does.
				if (finger.gesture == GestureType.None && count == 1 && (finger.position - finger.startPosition).magnitude > dragThreshold)
				{
					// It is a Drag if a physics ray from Camera.main hits a collider under the
					// finger, otherwise a Swipe. A swipe gets no start event.
					finger.gesture = GetCurrentPickedObject(finger.fingerIndex) != null ? GestureType.Drag : GestureType.Swipe;
					if (finger.gesture == GestureType.Drag)
						Raise(On_DragStart, finger);
				}
				if (finger.gesture == GestureType.Drag)
					Raise(On_Drag, finger);
				else if (finger.gesture == GestureType.Swipe)
					Raise(On_Swipe, finger);
				// TouchDown fires on every held frame, after that frame's drag or swipe event.
				Raise(On_TouchDown, finger);
				return;
			}
			// On release, a drag raises DragEnd. A touch with no gesture is a tap, double when
			// tapCount is at least 2. A swipe raises only TouchUp, which always comes last.
			if (finger.gesture == GestureType.Drag)
				Raise(On_DragEnd, finger);
			else if (finger.gesture == GestureType.None)
				Raise(finger.tapCount >= 2 ? On_DoubleTap : On_SimpleTap, finger);
			Raise(On_TouchUp, finger);
		}

		void UpdateTwoFingers()
		{
			TouchFinger a = null, b = null;
			// The first two occupied slots in index order form the pair; any further finger is
			// ignored.
			foreach (TouchFinger finger in m_Fingers)
				if (finger != null)
				{
					if (a == null) a = finger;
					else if (b == null) b = finger;
				}
			if (b == null)
			{
				// Resetting here means a new pair's first frame cannot raise a pinch.
				m_PinchDistance = 0f;
				return;
			}
			float distance = Vector2.Distance(a.position, b.position);
			var gesture = new TouchGesture();
			gesture.Reset();
			gesture.fingerIndex = a.fingerIndex;
			gesture.touchCount = 2;
			gesture.position = (a.position + b.position) * 0.5f;
			gesture.deltaPosition = (a.deltaPosition + b.deltaPosition) * 0.5f;
			gesture.twoFingerDistance = distance;
			// A known, changed distance raises a pinch: from 200 to 180 gives deltaPinch -20.
			// Otherwise, a moving midpoint raises a two-finger drag.
			if (m_PinchDistance > 0f && distance != m_PinchDistance)
			{
				gesture.deltaPinch = distance - m_PinchDistance;
				gesture.eventType = EvtType.On_Pinch;
				On_Pinch?.Invoke(gesture);
			}
			else if (gesture.deltaPosition != Vector2.zero)
			{
				gesture.eventType = EvtType.On_Drag2Fingers;
				On_Drag2Fingers?.Invoke(gesture);
			}
			m_PinchDistance = distance;
		}

		static void Raise(Action<TouchGesture> handlers, TouchFinger finger)
		{
			// No gesture is built when nothing listens.
			if (handlers == null)
				return;
			var gesture = new TouchGesture();
			gesture.Reset();
			gesture.fingerIndex = finger.fingerIndex;
			gesture.touchCount = finger.touchCount;
			gesture.startPosition = finger.startPosition;
			gesture.position = finger.position;
			gesture.deltaPosition = finger.deltaPosition;
			gesture.actionTime = finger.actionTime;
			gesture.deltaTime = finger.deltaTime;
			// The vector runs from the touch's start to now: a start of (100,100) and a position
			// of (130,140) give (30,40) and a swipeLength of 50.
			gesture.swipeVector = finger.position - finger.startPosition;
			gesture.swipeLength = gesture.swipeVector.magnitude;
			handlers(gesture);
		}

		static TouchFinger Finger(int fingerIndex) =>
			instance != null && fingerIndex >= 0 && fingerIndex < instance.m_Fingers.Length ? instance.m_Fingers[fingerIndex] : null;

		// Focus changes from the program: losing focus lets go of every finger, so no touch stays
		// down while the window is away.
		public static void Obf_IEC(bool hasFocus)
		{
			if (hasFocus || instance == null)
				return;
			for (int i = 0; i < instance.m_Fingers.Length; i++)
				instance.m_Fingers[i] = null;
		}

		public static bool IsFingerActive(int fingerIndex) => Finger(fingerIndex) != null;

		public static int GetTouchCount()
		{
			int count = 0;
			for (int i = 0; instance != null && i < instance.m_Fingers.Length; i++)
				if (instance.m_Fingers[i] != null)
					count++;
			return count;
		}

		// Whether there are fingers down and each is inside the screen rectangle.
		public static bool IsTouchInArea(float xMin, float xMax, float yMin, float yMax)
		{
			// With no fingers down the result is false, not true.
			bool any = false;
			for (int i = 0; instance != null && i < instance.m_Fingers.Length; i++)
			{
				TouchFinger f = instance.m_Fingers[i];
				if (f == null)
					continue;
				if (f.position.x < xMin || f.position.x > xMax || f.position.y < yMin || f.position.y > yMax)
					return false;
				any = true;
			}
			return any;
		}

		public static bool GetSecondeFingerSimulation() => instance != null && instance.enableSimulation;

		// The finger's position, or for two fingers the point between the first two.
		static Vector2? PickPosition(int fingerIndex, bool isTwoFinger)
		{
			TouchFinger finger = Finger(fingerIndex);
			if (finger == null)
				return null;
			// The partner is the first other occupied slot in index order. Without one, the
			// finger's own position is used.
			if (isTwoFinger)
				foreach (TouchFinger other in instance.m_Fingers)
					if (other != null && other != finger)
						return (finger.position + other.position) * 0.5f;
			return finger.position;
		}

		public static bool IsFingerOverUIElement(int fingerIndex) => GetCurrentPickedUIElement(fingerIndex, false) != null;

		public static GameObject GetCurrentPickedUIElement(int fingerIndex, bool isTwoFinger)
		{
			Vector2? position = PickPosition(fingerIndex, isTwoFinger);
			EventSystem system = EventSystem.current;
			if (position == null || system == null)
				return null;
			var results = new System.Collections.Generic.List<RaycastResult>();
			system.RaycastAll(new PointerEventData(system) { position = position.Value }, results);
			// The first entry RaycastAll puts in the list, or null when it hits nothing.
			return results.Count > 0 ? results[0].gameObject : null;
		}

		public static GameObject GetCurrentPickedObject(int fingerIndex, bool isTwoFinger = false)
		{
			Vector2? position = PickPosition(fingerIndex, isTwoFinger);
			if (position == null || Camera.main == null)
				return null;
			// The first collider hit by a ray from Camera.main through the point, or null on a
			// miss.
			return Physics.Raycast(Camera.main.ScreenPointToRay(position.Value), out RaycastHit hit) ? hit.collider.gameObject : null;
		}
	}
}
