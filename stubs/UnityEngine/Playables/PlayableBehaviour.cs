// Stand-in for UnityEngine.Playables.PlayableBehaviour: the callbacks a graph makes on a playable's script.
namespace UnityEngine.Playables
{
    /// <summary>
    /// Unity's PlayableBehaviour also has OnPlayableCreate and OnGraphStop, which this stub lacks.
    /// </summary>
    public abstract class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }
}
