// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks that play, queue and end animations on the track time (no mixing is computed; nothing is posed).
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry next;

        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        internal float Delay;
        public float TrackTime { get; set; }
        public float MixDuration { get; set; }
        public float AnimationEnd { get; set; }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
        readonly SkeletonData m_Data;

        public AnimationState(SkeletonData data) => m_Data = data;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;

        // Replaces the track's entry and drops what was queued after it.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            while (m_Tracks.Count <= trackIndex)
                m_Tracks.Add(null);
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        // Queues after the track's last entry; a delay of 0 or less counts from the end of that entry's animation.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
                return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null)
                last = last.next;
            TrackEntry entry = NewEntry(animationName, loop);
            if (delay <= 0f)
                delay = System.Math.Max(delay + last.AnimationEnd - entry.MixDuration, 0f);
            entry.Delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < m_Tracks.Count)
                m_Tracks[trackIndex] = null;
        }

        // Moves every track on by delta seconds; a queued entry takes over once the current one has played its delay,
        // carrying the time left over.
        public void Update(float delta)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry current = m_Tracks[i];
                if (current == null)
                    continue;
                current.TrackTime += delta;
                while (current.next != null && current.TrackTime >= current.next.Delay)
                {
                    TrackEntry next = current.next;
                    next.TrackTime += current.TrackTime - next.Delay;
                    next.Delay = 0f;
                    current = m_Tracks[i] = next;
                }
            }
        }

        // Posing the skeleton is the renderer's part; there are no bones here, so it reports whether any track applied.
        public bool Apply(Skeleton skeleton)
        {
            foreach (TrackEntry entry in m_Tracks)
                if (entry != null)
                    return true;
            return false;
        }

        TrackEntry NewEntry(string animationName, bool loop)
        {
            Animation animation = m_Data.FindAnimation(animationName);
            if (animation == null)
                throw new System.ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return new TrackEntry { Animation = animation, Loop = loop, AnimationEnd = animation.Duration };
        }
    }
}
