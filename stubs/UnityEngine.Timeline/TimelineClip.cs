// Stand-in for UnityEngine.Timeline.TimelineClip: where a clip's asset sits on its track.
namespace UnityEngine.Timeline
{
    public class TimelineClip
    {
        public Object asset { get; set; }
        public double start { get; set; }
        public double duration { get; set; }
        public double end => start + duration;
        public string displayName { get; set; }
    }
}
