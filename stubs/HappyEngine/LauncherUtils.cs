// Stand-in for the in-house launcher's helpers (HappyEngine.Runtime.NewRuntimeSystem):
// an asset is local and valid when the resource folder has a file of that name.
namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public static class LauncherUtils
    {
        public static bool IsAssetExistInLocal(string fileName) => NewResourceManager.Find(fileName, null) != null;
        public static bool IsAssetValid(string fileName) => NewResourceManager.Find(fileName, null) != null;
    }

    // Which variant of an asset is read: the PC one, and the quality level from a resolver.
    public class AssetMetaMapper : Base.Singleton<AssetMetaMapper>
    {
        public static System.Func<int> CustomQualityResolver;

        public bool PCLoadMode { get; private set; }

        public void SetPCLoadMode() => PCLoadMode = true;

        // The language whose localised assets names resolve to.
        public string CurrentLanguage { get; private set; }

        public void SetCurrentLanguage(string language) => CurrentLanguage = language;

        // The multiverse (asset variant set) that names resolve in; true when it changed.
        public string Multiverse { get; private set; } = "";

        public bool SwitchMultiverse(string name)
        {
            if (Multiverse == name)
                return false;
            Multiverse = name;
            return true;
        }
    }
}
