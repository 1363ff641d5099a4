/*
 * Holds the shared state of a two-finger gesture: the finger indices that form it, the current and
 * previous gesture, timing, positions, finger distances, pinch and twist locks, and the object,
 * camera and UI element picked under it. The two Clear methods reset the picked-scene part and the
 * picked-UI part separately, so either can be cleared without touching the other.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Obf_u
{
	public class TwoFingerState
	{
		public void ClearPickedObjectData()
		{
			this.pickedObject = null;
			this.oldPickedObject = null;
			this.pickedCamera = null;
			this.isGuiCamera = false;
		}

		public void ClearPickedUIData()
		{
			this.isOverGui = false;
			this.pickedUIElement = null;
		}

		public int firstFingerIndex;

		public int secondFingerIndex;

		public EasyTouch.GestureType currentGesture = EasyTouch.GestureType.None;

		public EasyTouch.GestureType oldGesture = EasyTouch.GestureType.None;

		public float startTimeAction;

		public float timeSinceStartAction;

		public Vector2 startPosition;

		public Vector2 position;

		public Vector2 deltaPosition;

		public Vector2 oldStartPosition;

		public float startDistance;

		public float fingerDistance;

		public float oldFingerDistance;

		public bool lockPinch;

		public float lastPinch;

		public float lastTwistAngle;

		/// <summary>
		/// Twist starts locked, while pinch starts unlocked.
		/// </summary>
		public bool lockTwist = true;

		public GameObject pickedObject;

		public GameObject oldPickedObject;

		public Camera pickedCamera;

		public bool isGuiCamera;

		public bool isOverGui;

		public GameObject pickedUIElement;

		public bool dragStart;

		public bool swipeStart;

		public bool inSingleDoubleTaps;

		public float tapCurrentTime;
	}
}
