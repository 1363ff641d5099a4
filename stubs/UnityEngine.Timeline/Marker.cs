// Stand-in for UnityEngine.Timeline.Marker: a point in time on a track.
namespace UnityEngine.Timeline
{
    public abstract class Marker : ScriptableObject
    {
        public double time { get; set; }
        public TrackAsset parent { get; internal set; }
    }
}
