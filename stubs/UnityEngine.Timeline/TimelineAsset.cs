// Stand-in for UnityEngine.Timeline.TimelineAsset and its runtime: each track's mixer gets its clips'
// playables as inputs; a clip under the play head has weight 1 and its local time, else weight 0, and
// pauses at its clamped local time when the head leaves it; markers passed notify the receivers on the
// track's bound object.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> m_Tracks = new List<TrackAsset>();

        public T CreateTrack<T>(string name) where T : TrackAsset
        {
            T track = CreateInstance<T>();
            track.name = name;
            m_Tracks.Add(track);
            return track;
        }

        public IEnumerable<TrackAsset> GetOutputTracks() => m_Tracks.ToArray();

        /// <summary>
        /// Always the latest track end here; Unity's asset can also be set to a fixed length
        /// through its duration mode.
        /// </summary>
        public override double duration
        {
            get
            {
                double end = 0;
                foreach (TrackAsset track in m_Tracks)
                    end = Math.Max(end, track.duration);
                return end;
            }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var root = ScriptPlayable<TimelinePlayable>.Create(graph);
            foreach (TrackAsset track in m_Tracks)
            {
                Playable mixer = track.CreateTrackMixer(graph, owner, track.m_Clips.Count);
                var clips = new Playable[track.m_Clips.Count];
                for (int i = 0; i < clips.Length; i++)
                {
                    TimelineClip clip = track.m_Clips[i];
                    clips[i] = ((PlayableAsset)clip.asset).CreatePlayable(graph, owner);
                    clips[i].SetDuration(clip.duration);
                    clips[i].m_Node.m_Enabled = false;
                    mixer.ConnectInput(i, clips[i], 0f);
                }
                graph.AddOutput(mixer, track);
                root.GetBehaviour().m_Tracks.Add(new TimelinePlayable.RuntimeTrack { track = track, mixer = mixer, clips = clips });
            }
            return root;
        }
    }

    internal sealed class TimelinePlayable : PlayableBehaviour
    {
        internal sealed class RuntimeTrack
        {
            internal TrackAsset track;
            internal Playable mixer;
            internal Playable[] clips;
        }

        internal readonly List<RuntimeTrack> m_Tracks = new List<RuntimeTrack>();
        double m_LastTime = double.NaN;

        public override void PrepareFrame(Playable playable, FrameData info)
        {
            double time = playable.GetTime();
            // The first evaluation, or a jump back, starts afresh: markers at that very time are sent.
            double from = double.IsNaN(m_LastTime) || time < m_LastTime ? time - 1e-9 : m_LastTime;
            m_LastTime = time;
            PlayableGraph.Data graph = playable.m_Node.m_Graph;
            foreach (RuntimeTrack rt in m_Tracks)
            {
                for (int i = 0; i < rt.clips.Length; i++)
                {
                    TimelineClip clip = rt.track.m_Clips[i];
                    PlayableNode node = rt.clips[i].m_Node;
                    bool active = time >= clip.start && time < clip.end;
                    // Only 0 or 1 here; Unity blends eased or overlapping clips with weights in
                    // between.
                    rt.mixer.SetInputWeight(i, active ? 1f : 0f);
                    if (!active && !node.m_Enabled)
                        continue;
                    // Unity also applies the clip's clip-in offset and time scale; here local time
                    // is just the time since the clip's start.
                    node.m_Time = Math.Min(Math.Max(time - clip.start, 0), clip.duration);
                    node.m_Enabled = active;
                    node.SetPlaying(active && graph.m_Playing, info.deltaTime);
                }
                // Every marker passed since the last frame is sent; Unity's Timeline also reads a
                // marker's notification flags, such as retroactive and trigger once, which this
                // stub ignores.
                foreach (Marker marker in rt.track.m_Markers.ToArray())
                    if (marker.time > from && marker.time <= time && marker is INotification notification)
                        Notify(graph, rt, notification);
            }
        }

        static void Notify(PlayableGraph.Data graph, RuntimeTrack rt, INotification notification)
        {
            Object bound = (graph.m_Resolver as PlayableDirector)?.GetGenericBinding(rt.track);
            GameObject target = bound as GameObject ?? (bound as Component)?.gameObject;
            if (target == null)
                return;
            foreach (INotificationReceiver receiver in target.GetComponents<INotificationReceiver>())
                receiver.OnNotify(rt.mixer, notification, null);
        }
    }
}
