// Stand-in for UnityEngine.Video.VideoClip (a video asset; its content is never read).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
    }
}
