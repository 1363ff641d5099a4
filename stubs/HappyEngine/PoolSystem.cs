// Stand-in for the in-house engine's pool system (HappyEngine.PoolSystem): the kinds of pooled prefab that the game's pool is asked for.
namespace HappyEngine.PoolSystem
{
    public enum PrefabPoolType
    {
        UI,
        Module
    }
}
