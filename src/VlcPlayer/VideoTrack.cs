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
        public VideoViewpoint Viewpoint;
        public uint Multiview;
    }

    /// <summary>
    /// The native viewpoint, held inline in the video track: four floats in degrees.
    /// </summary>
    public struct VideoViewpoint
    {
        public float Yaw;
        public float Pitch;
        public float Roll;
        public float FieldOfView;
    }
}
