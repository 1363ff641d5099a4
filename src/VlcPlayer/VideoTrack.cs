using System;

namespace VlcPlayer
{
    /// <summary>
    /// Mirrors the native video track layout, so keep field order and types unchanged.
    /// </summary>
    public struct VideoTrack
    {
        public uint Height;
        public uint Width;
        public uint SarNumerator;
        public uint SarDenominator;
        public uint FrameRateNumerator;
        public uint FrameRateDenominator;
        public uint Orientation;
        public uint Projection;
        public IntPtr Viewpoint;
        public uint Multiview;
    }
}
