// Stand-in for UnityEngine.Timeline.ActivationTrack: a track bound to a GameObject (its activation is not played).
namespace UnityEngine.Timeline
{
    public class ActivationTrack : TrackAsset
    {
    }
}
