// Stand-in for the in-house engine's game lock (HappyEngine.Base.GameLock): nothing takes the lock here, so it is never locked.
namespace HappyEngine.Base
{
    public class GameLock : Singleton<GameLock>
    {
        public static bool IsLocked() => false;

        public void Update() { }
    }
}
