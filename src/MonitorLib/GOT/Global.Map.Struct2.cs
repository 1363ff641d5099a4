/*
 * A serializable record pairing a frame index with a frame value.
 */
using System;
using UnityEngine;


namespace MonitorLib.GOT
{
    [Serializable]
    public struct MonitorFrameInfo
    {
        public int FrameIndex;

        public int Frame;
    }
}// namespace MonitorLib.GOT
