// Stand-in for the in-house engine's core settings (HappyEngine.Base): the resource loader that engine-side code loads through, and its interface; the pool's root.
using System;

namespace HappyEngine.Base
{
    public interface IResourceLoad
    {
        long LoadUObjectToID(string assetName, Action<long> callback);
        long PoolLoadUObjectAsync(string assetName, Action<long> callBack, bool defaultActiveValue = true);
        UnityEngine.Object GetIDObject(long id);
        void ReleaseAsset(long handlerId);
    }

    public static class CoreSetting
    {
        // Set by the game at start-up (GameMain puts its UT_ResourceLoadManager here).
        public static IResourceLoad m_kResourceLoader;

        // The parent of the pooled objects that wait to be used again.
        public static UnityEngine.Transform m_kPoolNode;
    }
}
