// Stand-in for UnityEngine.Video.VideoPlayer: its settings; Play is accepted but no frames are decoded, so neither the clip's end nor an error is ever reported.
namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        CameraFarPlane,
        CameraNearPlane,
        RenderTexture,
        MaterialOverride,
        APIOnly
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public bool playOnAwake { get; set; } = true;
        public VideoRenderMode renderMode { get; set; }
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public VideoClip clip { get; set; }

        public void Play() { }
    }
}
