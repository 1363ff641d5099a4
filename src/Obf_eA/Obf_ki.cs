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
    public class Obf_ki : IHappyResHandle
    {
        public string Obf_a;
        public long Obf_A;
        public bool Obf_B;

        public Obf_ki(string path)
        {
            Obf_a = path;
        }

        /// <summary>
        /// Whether the resource manager's load has completed, read back from its handle.
        /// </summary>
        public bool Obf_b => Singleton<NewResourceManager>.Instance.GetHandle(Obf_A)?.IsDone ?? false;

        public MMapPtr GetMMapPtr()
        {
            var handle = Singleton<NewResourceManager>.Instance.GetHandle(Obf_A);
            return handle != null ? handle.GetMMapPtr() : default;
        }

        public void Dispose()
        {
            Singleton<NewResourceManager>.Instance.DisposeHandle(Obf_A);
        }
    }

    /// <summary>
    /// A loader for one named resource.
    /// </summary>
    public class Obf_Ki : IHappyResLoader
    {
        public string Obf_a;

        public Obf_Ki(string name)
        {
            Obf_a = name;
        }
    }
}
