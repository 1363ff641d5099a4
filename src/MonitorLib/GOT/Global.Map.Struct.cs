/*
 * A serializable record of a battery level tied to a frame index.
 */
using System;
using UnityEngine;

namespace MonitorLib.GOT
{
	[Serializable]
	public struct MonitorBatteryLevelInfo
	{
		public int FrameIndex;

		public float BatteryLevel;
	}
} // namespace MonitorLib.GOT
