// Stand-in for the in-house launcher's update flow (HappyEngine.VersionUpdateSystem, HappyEngine.AppFormat): the
// states of an update, the manifest's load-progress event and the progress value it shares. There is no
// manifest to load here, so the event is never raised.
using System;
using System.Threading;

namespace HappyEngine.AppFormat
{
    // A float written by one thread and read by another.
    public class SharedFloat
    {
        int m_Bits;

        public float Get() => BitConverter.Int32BitsToSingle(Volatile.Read(ref m_Bits));
        public void Set(float value) => Volatile.Write(ref m_Bits, BitConverter.SingleToInt32Bits(value));
    }
}

namespace HappyEngine.VersionUpdateSystem
{
    public enum UpdateState
    {
        LoadManifestding
    }

    public static class ResourceManifest
    {
        // Raised with a SharedFloat when the manifest starts loading.
        public static event Action<object> OnInitLoadProgress;
    }
}

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    // The launcher's update runner and the coroutine host it runs on; no update runs here.
    public class VersionUpdateSystem
    {
    }

    public class CoroutineHandler
    {
    }
}
