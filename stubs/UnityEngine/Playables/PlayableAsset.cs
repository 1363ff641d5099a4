// Stand-in for UnityEngine.Playables.PlayableAsset: an asset that makes its playable in a graph.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        public virtual double duration => double.PositiveInfinity;
    }
}
