// Stand-in for UnityEngine.AssetBundle: assets are read as plain files here, so no bundle is ever loaded and unloading all has nothing to drop.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }
}
