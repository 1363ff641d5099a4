/*
 * Per-finger touch record, filled by MouseTouchInput.GetMouseTouch, adding tap count, phase and
 * gesture to Obf_VF.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Obf_u
{
	public class TouchFinger : Obf_u.Obf_VF
	{
		public TouchFinger()
		{
		}

		public float startTimeAction;

		public Vector2 oldPosition;

		public int tapCount;

		public TouchPhase phase;

		public EasyTouch.GestureType gesture;

		public EasyTouch.SwipeDirection oldSwipeType;
	}
}
