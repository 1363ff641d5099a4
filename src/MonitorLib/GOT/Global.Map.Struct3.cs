/*
 * A serializable record of a memory size tied to a frame index.
 */
using System;
using UnityEngine;

namespace MonitorLib.GOT
{
	[Serializable]
	public struct MonitorMemoryInfo
	{
		public int FrameIndex;

		public int MemorySize;
	}
} // namespace MonitorLib.GOT
