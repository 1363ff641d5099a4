// Stand-in for the in-house launcher's synchronous asset loader (HappyEngine.Runtime.NewRuntimeSystem): the asset from the resource folder at once, as NewResourceManager would complete it; null, with a log line, when nothing has the name.
namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public static class LauncherAssetLoader
    {
        public static object LoadAsset(string assetName)
        {
            var handle = new ResHandle(0, assetName);
            NewResourceManager.Instance.Complete(handle, null);
            return handle.Asset;
        }
    }
}
