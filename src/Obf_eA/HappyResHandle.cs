using HappyEngine.Base;
using HappyEngine.CustomAssetFormat;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.Runtime.NewRuntimeSystem;

namespace Obf_eA
{
    /// <summary>
    /// A load started by HappyResManagerImpl: the asked path, the resource manager's handle id and
    /// whether the load has called back.
    /// </summary>
    public class HappyResHandle : IHappyResHandle
    {
        public string Path;
        public long HandleId;
        public bool Loaded;

        public HappyResHandle(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Whether the resource manager's load has completed, read back from its handle.
        /// </summary>
        public bool IsDone => Singleton<NewResourceManager>.Instance.GetHandle(HandleId)?.IsDone ?? false;

        public MMapPtr GetMMapPtr()
        {
            var handle = Singleton<NewResourceManager>.Instance.GetHandle(HandleId);
            return handle != null ? handle.GetMMapPtr() : default;
        }

        public void Dispose()
        {
            Singleton<NewResourceManager>.Instance.DisposeHandle(HandleId);
        }
    }

    /// <summary>
    /// A loader for one named resource.
    /// </summary>
    public class HappyResLoader : IHappyResLoader
    {
        public string Name;

        public HappyResLoader(string name)
        {
            Name = name;
        }
    }
}
