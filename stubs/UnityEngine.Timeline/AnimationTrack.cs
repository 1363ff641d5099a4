// Stand-in for UnityEngine.Timeline.AnimationTrack: a track bound to an Animator (nothing is animated).
namespace UnityEngine.Timeline
{
    public class AnimationTrack : TrackAsset
    {
    }
}
