/*
 * Simulates touch input with the mouse: the left button acts as finger 0, and when
 * GetSecondeFingerSimulation() returns true, holding LeftAlt or the twist key, or LeftControl or
 * the swipe key, adds a virtual finger 1. TouchCount reports how many fingers are active, and
 * GetMouseTouch then fills a TouchFinger for a given finger index with position, delta, tap count,
 * elapsed time and phase. Finger 1's position comes from GetSecondFingerPosition. For pinch or
 * twist it mirrors the mouse around a centre. For a two-finger drag it keeps a fixed offset from
 * the mouse. The per-finger arrays and the second-finger fields carry state from one call to the
 * next, so each result depends on earlier calls.
 */
using UnityEngine;

namespace Obf_u
{
	public class MouseTouchInput
	{
		public int TouchCount()
		{
			// Always passes false, so the device touch count is used only when remote input is
			// enabled.
			return this.GetTouchCount(false);
		}

		/// <summary>
		/// With realTouch or remote input this returns the device touch count. Otherwise it returns
		/// 1 while the left button is held or released this frame, 2 when GetSecondeFingerSimulation() passes and a
		/// modifier is also involved, and 0 in all other cases.
		/// </summary>
		private int GetTouchCount(bool realTouch)
		{
			int num = 0;
			if (realTouch || HedgehogTeam.EasyTouch.EasyTouch.instance.enableRemote)
			{
				num = Input.touchCount;
			}
			else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				num = 1;
				if (HedgehogTeam.EasyTouch.EasyTouch.GetSecondeFingerSimulation())
				{
					if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey))
					{
						num = 2;
					}
					// A modifier released this frame still counts, so finger 1 is reported in the
					// frame it ends.
					if (Input.GetKeyUp(KeyCode.LeftAlt) || Input.GetKeyUp(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey))
					{
						num = 2;
					}
				}
				if (num == 0)
				{
					this.complexCenter = Vector2.zero;
					this.oldMousePosition[0] = new Vector2(-1f, -1f);
					this.oldMousePosition[1] = new Vector2(-1f, -1f);
				}
			}
			return num;
		}

		public TouchFinger GetMouseTouch(int fingerIndex, TouchFinger existingFinger)
		{
			TouchFinger finger;
			// Reusing the caller's finger keeps its gesture; only a new finger starts with gesture
			// None.
			if (existingFinger != null)
			{
				finger = existingFinger;
			}
			else
			{
				finger = new TouchFinger();
				finger.gesture = HedgehogTeam.EasyTouch.EasyTouch.GestureType.None;
			}
			if (fingerIndex == 1)
			{
				// Finger 1 ends as soon as its modifier is released, even while the button stays
				// down; it reports the last simulated point with zero delta.
				if (Input.GetKeyUp(KeyCode.LeftAlt) || Input.GetKeyUp(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey))
				{
					finger.fingerIndex = fingerIndex;
					finger.position = this.secondFingerPosition;
					finger.deltaPosition = finger.position - this.secondFingerPosition;
					finger.tapCount = this.tapCount[fingerIndex];
					finger.deltaTime = Time.realtimeSinceStartup - this.lastActionTime[fingerIndex];
					finger.phase = TouchPhase.Ended;
					return finger;
				}
			}
			if (Input.GetMouseButton(0))
			{
				finger.fingerIndex = fingerIndex;
				finger.position = this.GetPointerPosition(fingerIndex);
				// A tap sequence expires 0.5 s after its first tap: with tapStartTime 10.0 and now
				// 10.6, tapCount resets to 0, so this press counts as tap 1.
				if (Time.realtimeSinceStartup - this.tapStartTime[fingerIndex] > 0.5f)
				{
					this.tapCount[fingerIndex] = 0;
				}
				// For finger 1, pressing a modifier while the button is already held also starts a
				// touch.
				if (Input.GetMouseButtonDown(0) || (fingerIndex == 1 && (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey))))
				{
					finger.position = this.GetPointerPosition(fingerIndex);
					finger.deltaPosition = Vector2.zero;
					this.tapCount[fingerIndex] = this.tapCount[fingerIndex] + 1;
					finger.tapCount = this.tapCount[fingerIndex];
					this.startActionTime[fingerIndex] = Time.realtimeSinceStartup;
					this.lastActionTime[fingerIndex] = this.startActionTime[fingerIndex];
					finger.deltaTime = 0f;
					finger.phase = TouchPhase.Began;
					if (fingerIndex == 1)
					{
						// Kept so a later modifier release can report where finger 1 was.
						this.secondFingerPosition = finger.position;
						this.oldMousePosition[fingerIndex] = finger.position;
					}
					else
					{
						this.oldMousePosition[fingerIndex] = finger.position;
					}
					if (this.tapCount[fingerIndex] == 1)
					{
						this.tapStartTime[fingerIndex] = Time.realtimeSinceStartup;
					}
					return finger;
				}
				finger.deltaPosition = finger.position - this.oldMousePosition[fingerIndex];
				finger.tapCount = this.tapCount[fingerIndex];
				finger.deltaTime = Time.realtimeSinceStartup - this.lastActionTime[fingerIndex];
				// Movement under one pixel counts as Stationary: a delta of (0.6, 0.6) has a
				// squared length of 0.72.
				if (finger.deltaPosition.sqrMagnitude < 1f)
				{
					finger.phase = TouchPhase.Stationary;
				}
				else
				{
					finger.phase = TouchPhase.Moved;
				}
				this.oldMousePosition[fingerIndex] = finger.position;
				this.lastActionTime[fingerIndex] = Time.realtimeSinceStartup;
				return finger;
			}
			else
			{
				// With the button neither held nor released this frame, this finger has no touch
				// and the caller gets null.
				if (!Input.GetMouseButtonUp(0))
				{
					return null;
				}
				finger.fingerIndex = fingerIndex;
				finger.position = this.GetPointerPosition(fingerIndex);
				finger.deltaPosition = finger.position - this.oldMousePosition[fingerIndex];
				finger.tapCount = this.tapCount[fingerIndex];
				finger.deltaTime = Time.realtimeSinceStartup - this.lastActionTime[fingerIndex];
				finger.phase = TouchPhase.Ended;
				this.oldMousePosition[fingerIndex] = finger.position;
				return finger;
			}
		}

		public Vector2 GetSecondFingerPosition()
		{
			// (-1, -1) is the result when no modifier is held.
			Vector2 vector = new Vector2(-1f, -1f);
			if ((Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey)) && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey)))
			{
				// On entering the combined mode, the current gap between the mouse and finger 1 is
				// captured once, so finger 1 then follows the mouse at that fixed offset.
				if (!this.complexActive)
				{
					this.complexActive = true;
					this.complexOffset = (Vector2)Input.mousePosition - this.secondFingerPosition;
				}
				vector = this.GetComplexPosition();
				return vector;
			}
			if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.twistKey))
			{
				vector = this.GetPinchTwistPosition(false);
				// Clearing the flag makes the offset get captured again the next time both key
				// groups are held.
				this.complexActive = false;
				return vector;
			}
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(HedgehogTeam.EasyTouch.EasyTouch.instance.swipeKey))
			{
				// Applies the offset last captured in combined mode, so finger 1 keeps a fixed gap
				// to the mouse.
				vector = this.GetComplexPosition();
				this.complexActive = false;
				return vector;
			}
			return vector;
		}

		private Vector2 GetPointerPosition(int fingerIndex)
		{
			if (fingerIndex == 0)
			{
				return Input.mousePosition;
			}
			return this.GetSecondFingerPosition();
		}

		private Vector2 GetPinchTwistPosition(bool newSimulation = false)
		{
			Vector2 result;
			// Mirrors the mouse through the screen centre, or through complexCenter once a drag
			// has set it: on an 800x600 screen, mouse (500, 400) gives (300, 200).
			if (this.complexCenter == Vector2.zero)
			{
				result.x = (float)Screen.width / 2f - (Input.mousePosition.x - (float)Screen.width / 2f);
				result.y = (float)Screen.height / 2f - (Input.mousePosition.y - (float)Screen.height / 2f);
			}
			else
			{
				result.x = this.complexCenter.x - (Input.mousePosition.x - this.complexCenter.x);
				result.y = this.complexCenter.y - (Input.mousePosition.y - this.complexCenter.y);
			}
			// Stored so a modifier release or the next touch start can report this point.
			this.secondFingerPosition = result;
			return result;
		}

		private Vector2 GetComplexPosition()
		{
			Vector2 result;
			result.x = Input.mousePosition.x - this.complexOffset.x;
			result.y = Input.mousePosition.y - this.complexOffset.y;
			// complexCenter becomes the midpoint of the mouse and finger 1, and later pinch or
			// twist mirroring pivots around it.
			this.complexCenter = new Vector2((Input.mousePosition.x + result.x) / 2f, (Input.mousePosition.y + result.y) / 2f);
			this.secondFingerPosition = result;
			return result;
		}

		/// <summary>
		/// True while both key groups are held; it ensures complexOffset is captured only on entry.
		/// </summary>
		private bool complexActive;

		private Vector2 complexOffset;

		private Vector2 secondFingerPosition;

		private Vector2 complexCenter;

		/// <summary>
		/// Per-finger arrays indexed by fingerIndex, so only indices 0 and 1 fit.
		/// </summary>
		private Vector2[] oldMousePosition = new Vector2[2];

		private int[] tapCount = new int[2];

		private float[] startActionTime = new float[2];

		/// <summary>
		/// Time of each finger's last report; deltaTime is measured from it.
		/// </summary>
		private float[] lastActionTime = new float[2];

		/// <summary>
		/// Time of the first tap in the current sequence, used for the 0.5 s expiry.
		/// </summary>
		private float[] tapStartTime = new float[2];
	}
}
