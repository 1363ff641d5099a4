// Stand-in for the in-house engine's version manager (HappyEngine.VersionManager): the resource version is the one the launcher's build settings name ("ResVersion"), else "0".
namespace HappyEngine
{
    public class VersionManager : Base.Singleton<VersionManager>
    {
        public string GetResVersion() => Runtime.NewRuntimeSystem.LauncherConfig.GetBuildConfig("ResVersion", "0");
    }

    // Stand-in for the in-house engine's CDN connection (HappyEngine.CdnNetManager): no CDN is reached here; Init and Uninit come from the base.
    public class CdnNetManager : Base.Singleton<CdnNetManager>
    {
    }
}
