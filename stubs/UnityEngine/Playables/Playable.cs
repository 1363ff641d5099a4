// Stand-in for UnityEngine.Playables' Playable, ScriptPlayable<T>, PlayableGraph and FrameData: a graph of
// nodes whose inputs carry weights, each with a local time, a duration and a play state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class PlayableNode
    {
        internal PlayableGraph.Data m_Graph;
        internal PlayableBehaviour m_Behaviour;
        internal Type m_Type;
        internal readonly List<PlayableNode> m_Inputs = new List<PlayableNode>();
        internal readonly List<float> m_Weights = new List<float>();
        internal double m_Time, m_Duration = double.PositiveInfinity;
        // A timeline clip's playable is enabled while the clip is under the play head; it plays while
        // it is enabled and its graph plays.
        internal bool m_Enabled = true, m_Playing;

        internal Playable AsPlayable => new Playable { m_Node = this };

        // OnBehaviourPlay/OnBehaviourPause run when the play state changes.
        internal void SetPlaying(bool playing, float deltaTime)
        {
            if (m_Playing == playing)
                return;
            m_Playing = playing;
            var info = new FrameData { deltaTime = deltaTime };
            if (playing)
                m_Behaviour?.OnBehaviourPlay(AsPlayable, info);
            else
                m_Behaviour?.OnBehaviourPause(AsPlayable, info);
        }

        // Inputs first, then the node itself; paused nodes are not processed.
        internal void Process(FrameData info, object playerData)
        {
            foreach (PlayableNode input in m_Inputs)
                if (input != null && input.m_Enabled)
                    input.Process(info, playerData);
            m_Behaviour?.ProcessFrame(AsPlayable, info, playerData);
        }
    }

    /// <summary>
    /// Unity's FrameData also carries weight, evaluation type and other fields; here it holds only
    /// deltaTime.
    /// </summary>
    public struct FrameData
    {
        public float deltaTime { get; internal set; }
    }

    public struct Playable
    {
        internal PlayableNode m_Node;

        public static Playable Null => default;

        public static Playable Create(PlayableGraph graph, int inputCount = 0) => graph.AddNode(null, typeof(Playable), inputCount).AsPlayable;

        public bool IsValid() => m_Node != null;
        public PlayableGraph GetGraph() => new PlayableGraph { m_Data = m_Node.m_Graph };
        public Type GetPlayableType() => m_Node?.m_Type;
        public double GetTime() => m_Node.m_Time;
        public void SetTime(double value) => m_Node.m_Time = value;
        public double GetDuration() => m_Node.m_Duration;
        public void SetDuration(double value) => m_Node.m_Duration = value;
        public int GetInputCount() => m_Node.m_Inputs.Count;
        public Playable GetInput(int inputIndex) => new Playable { m_Node = m_Node.m_Inputs[inputIndex] };
        public float GetInputWeight(int inputIndex) => m_Node.m_Weights[inputIndex];
        public void SetInputWeight(int inputIndex, float weight) => m_Node.m_Weights[inputIndex] = weight;

        public void ConnectInput(int inputIndex, Playable source, float weight)
        {
            while (m_Node.m_Inputs.Count <= inputIndex)
            {
                m_Node.m_Inputs.Add(null);
                m_Node.m_Weights.Add(0f);
            }
            m_Node.m_Inputs[inputIndex] = source.m_Node;
            m_Node.m_Weights[inputIndex] = weight;
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode m_Node;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T> { m_Node = graph.AddNode(new T(), typeof(T), inputCount) };

        public T GetBehaviour() => m_Node?.m_Behaviour as T;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { m_Node = playable.m_Node };

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.m_Node != null && !typeof(T).IsAssignableFrom(playable.m_Node.m_Type))
                throw new InvalidCastException("Incompatible playable cast: " + playable.m_Node.m_Type + " to " + typeof(T));
            return new ScriptPlayable<T> { m_Node = playable.m_Node };
        }
    }

    public struct PlayableGraph
    {
        internal sealed class Data
        {
            internal Object m_Resolver;
            internal bool m_Playing, m_Started;
            internal readonly List<PlayableNode> m_Nodes = new List<PlayableNode>();
            // Each output feeds its source the object bound to its key.
            internal readonly List<KeyValuePair<PlayableNode, Object>> m_Outputs = new List<KeyValuePair<PlayableNode, Object>>();
        }

        internal Data m_Data;

        internal static PlayableGraph Create(Object resolver) => new PlayableGraph { m_Data = new Data { m_Resolver = resolver } };

        public Object GetResolver() => m_Data.m_Resolver;

        internal PlayableNode AddNode(PlayableBehaviour behaviour, Type type, int inputCount)
        {
            var node = new PlayableNode { m_Graph = m_Data, m_Behaviour = behaviour, m_Type = type };
            for (int i = 0; i < inputCount; i++)
            {
                node.m_Inputs.Add(null);
                node.m_Weights.Add(0f);
            }
            m_Data.m_Nodes.Add(node);
            return node;
        }

        internal void AddOutput(Playable source, Object bindingKey) =>
            m_Data.m_Outputs.Add(new KeyValuePair<PlayableNode, Object>(source.m_Node, bindingKey));
    }
}
