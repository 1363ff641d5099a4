// Stand-in for the in-house engine's file-system manager (HappyEngine.Base.FsManager): files are read straight from the folder
// here, so no file system is mounted and it is not available.
namespace HappyEngine.Base
{
    public class FsManager : Singleton<FsManager>
    {
        public static bool Available() => false;

        public void Update() { }
    }
}
