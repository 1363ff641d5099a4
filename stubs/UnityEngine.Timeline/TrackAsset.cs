// Stand-in for UnityEngine.Timeline.TrackAsset: a track of clips and markers; its mixer takes one input per clip.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> m_Clips = new List<TimelineClip>();
        internal readonly List<Marker> m_Markers = new List<Marker>();

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => Playable.Null;

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);

        // A new clip starts where the track ends and lasts its asset's duration, or 5 s when that is unbounded.
        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            T asset = ScriptableObject.CreateInstance<T>();
            double length = asset.duration;
            var clip = new TimelineClip { asset = asset, start = duration, duration = double.IsInfinity(length) ? 5 : length, displayName = typeof(T).Name };
            m_Clips.Add(clip);
            return clip;
        }

        public T CreateMarker<T>(double time) where T : Marker
        {
            T marker = ScriptableObject.CreateInstance<T>();
            marker.time = time;
            marker.parent = this;
            m_Markers.Add(marker);
            return marker;
        }

        public override double duration
        {
            get
            {
                double end = 0;
                foreach (TimelineClip clip in m_Clips)
                    end = Math.Max(end, clip.end);
                foreach (Marker marker in m_Markers)
                    end = Math.Max(end, marker.time);
                return end;
            }
        }
    }
}
