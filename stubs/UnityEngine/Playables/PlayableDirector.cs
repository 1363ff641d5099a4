// Stand-in for UnityEngine.Playables.PlayableDirector: plays its asset's graph on game time after Update
// (play on awake, Play/Pause/Resume/Stop/Evaluate, generic bindings); at the end it holds the last time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    /// <summary>
    /// Unity's director also raises played, paused and stopped events and has wrap and update
    /// modes; this stub has none of them.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> s_Directors = new List<PlayableDirector>();
        readonly Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();
        PlayableGraph m_Graph;
        Playable m_Root;
        bool m_Awoken, m_Evaluated;

        public PlayableDirector() { s_Directors.Add(this); }

        public PlayableAsset playableAsset { get; set; }
        public bool playOnAwake { get; set; } = true;
        public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public PlayState state { get; private set; }

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null)
                m_Bindings[key] = value;
        }

        public Object GetGenericBinding(Object key) =>
            key != null && m_Bindings.TryGetValue(key, out Object value) && value != null ? value : null;

        public void Play()
        {
            m_Awoken = true;
            if (playableAsset == null || !Build() || state == PlayState.Playing)
                return;
            state = PlayState.Playing;
            SetGraphPlaying(true);
        }

        public void Pause()
        {
            if (m_Graph.m_Data == null || state != PlayState.Playing)
                return;
            state = PlayState.Paused;
            SetGraphPlaying(false);
        }

        public void Resume()
        {
            if (m_Graph.m_Data == null || state != PlayState.Paused)
                return;
            state = PlayState.Playing;
            SetGraphPlaying(true);
        }

        // The graph is destroyed: playing playables pause, then every playable is destroyed.
        public void Stop()
        {
            PlayableGraph.Data data = m_Graph.m_Data;
            if (data == null)
                return;
            SetGraphPlaying(false);
            m_Graph = default;
            m_Evaluated = false;
            state = PlayState.Paused;
            foreach (PlayableNode node in data.m_Nodes)
                node.m_Behaviour?.OnPlayableDestroy(node.AsPlayable);
        }

        // Evaluates the graph at the current time at once, playing or not.
        public void Evaluate()
        {
            if (Build())
                EvaluateAt(0f);
        }

        bool Build()
        {
            if (m_Graph.m_Data != null)
                return true;
            if (playableAsset == null)
                return false;
            m_Graph = PlayableGraph.Create(this);
            m_Root = playableAsset.CreatePlayable(m_Graph, gameObject);
            return true;
        }

        void SetGraphPlaying(bool playing)
        {
            PlayableGraph.Data data = m_Graph.m_Data;
            if (playing && !data.m_Started && (data.m_Started = true))
                foreach (PlayableNode node in data.m_Nodes.ToArray())
                    node.m_Behaviour?.OnGraphStart(node.AsPlayable);
            data.m_Playing = playing;
            foreach (PlayableNode node in data.m_Nodes.ToArray())
                node.SetPlaying(playing && node.m_Enabled, 0f);
        }

        void EvaluateAt(float deltaTime)
        {
            var info = new FrameData { deltaTime = deltaTime };
            PlayableGraph.Data data = m_Graph.m_Data;
            m_Evaluated = true;
            if (m_Root.IsValid())
            {
                m_Root.SetTime(time);
                // Only the root playable gets PrepareFrame here, whereas Unity calls PrepareFrame
                // on the playables throughout the graph.
                m_Root.m_Node.m_Behaviour?.PrepareFrame(m_Root, info);
            }
            foreach (var output in data.m_Outputs.ToArray())
                if (m_Graph.m_Data == data && output.Key.m_Enabled)
                    output.Key.Process(info, GetGenericBinding(output.Value));
        }

        // Game time: the first frame after Play evaluates where the director stands, later frames move
        // the time on by Time.deltaTime up to the duration.
        void Tick()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                if (playOnAwake)
                    Play();
            }
            if (state != PlayState.Playing || m_Graph.m_Data == null)
                return;
            float deltaTime = 0f;
            if (m_Evaluated)
            {
                deltaTime = Time.deltaTime;
                time = Math.Min(time + deltaTime, duration);
            }
            EvaluateAt(deltaTime);
        }

        internal static void UpdateAll()
        {
            foreach (PlayableDirector director in s_Directors.ToArray())
                if (!director.m_Destroyed && director.isActiveAndEnabled)
                    director.Tick();
        }

        internal override void DestroyComponent()
        {
            if (m_Destroyed)
                return;
            Stop();
            s_Directors.Remove(this);
            base.DestroyComponent();
        }
    }
}
