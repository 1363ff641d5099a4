// Stand-in for the in-house engine's poolable-object interface (HappyEngine.Base.IPool): Revive resets an object taken back out of a pool.
namespace HappyEngine.Base
{
    public interface IPool
    {
        void Revive();
    }
}
