/*
 * Gesture event data that extends Obf_VF with swipe, pinch and twist values, plus helpers that map
 * its screen position to world, normalized and UI terms. Reset returns the fields shown here to
 * idle values. Clone makes a shallow MemberwiseClone copy.
 */
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Obf_u
{
	public class TouchGesture : Obf_u.Obf_VF, ICloneable
	{
		public object Clone()
		{
			return base.MemberwiseClone();
		}

		public void Reset()
		{
			// -1 lies outside the valid finger indices, so a reset gesture is tied to no finger.
			this.fingerIndex = -1;
			this.touchCount = 0;
			this.startPosition = Vector2.zero;
			this.position = Vector2.zero;
			this.deltaPosition = Vector2.zero;
			this.actionTime = 0f;
			this.deltaTime = 0f;
			this.swipe = EasyTouch.SwipeDirection.Other;
			this.swipeLength = 0f;
			this.swipeVector = Vector2.zero;
			this.deltaPinch = 0f;
			this.twistAngle = 0f;
			this.twoFingerDistance = 0f;
			this.eventType = EasyTouch.EvtType.None;
		}

		public Vector3 GetTouchToWorldPoint(float depth)
		{
			return Camera.main.ScreenToWorldPoint(new Vector3(this.position.x, this.position.y, depth));
		}

		public Vector3 GetTouchToWorldPoint(Vector3 worldPosition)
		{
			// The point's depth in camera space is used as the distance, so the result lies in the
			// camera-facing plane through worldPosition.
			return Camera.main.ScreenToWorldPoint(new Vector3(this.position.x, this.position.y, Camera.main.transform.InverseTransformPoint(worldPosition).z));
		}

		public float GetSwipeOrDragAngle()
		{
			// 57.29578 converts radians to degrees, so the result runs from -180 to 180:
			// swipeVector (0, 1) gives 90.
			return Mathf.Atan2(this.swipeVector.normalized.y, this.swipeVector.normalized.x) * 57.29578f;
		}

		public Vector2 NormalizedPosition()
		{
			// This reduces to position divided by screen size: x 480 on a 960-wide screen gives
			// 0.5.
			return new Vector2(100f / (float)Screen.width * this.position.x / 100f, 100f / (float)Screen.height * this.position.y / 100f);
		}

		public bool IsOverUIElement()
		{
			return EasyTouch.IsFingerOverUIElement(this.fingerIndex);
		}

		public bool IsOverRectTransform(RectTransform rect, Camera camera = null)
		{
			if (camera == null)
			{
				return RectTransformUtility.RectangleContainsScreenPoint(rect, this.position, null);
			}
			return RectTransformUtility.RectangleContainsScreenPoint(rect, this.position, camera);
		}

		public GameObject GetCurrentFirstPickedUIElement(bool isTwoFinger = false)
		{
			return EasyTouch.GetCurrentPickedUIElement(this.fingerIndex, isTwoFinger);
		}

		public GameObject GetCurrentPickedObject(bool isTwoFinger = false)
		{
			return EasyTouch.GetCurrentPickedObject(this.fingerIndex, isTwoFinger);
		}

		public EasyTouch.SwipeDirection swipe;

		public float swipeLength;

		public Vector2 swipeVector;

		public float deltaPinch;

		public float twistAngle;

		public float twoFingerDistance;

		public EasyTouch.EvtType eventType;
	}
}
