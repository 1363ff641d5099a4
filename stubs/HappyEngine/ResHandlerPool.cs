// Stand-in for the in-house engine's pool of resource handles (HappyEngine.Runtime.Resource): a recycled handle is disposed by the
// resource manager, which destroys its asset.
using HappyEngine.Runtime.NewRuntimeSystem;

namespace HappyEngine.Runtime.Resource
{
    public class ResHandlerPool
    {
        public void RecycleProvider(long handleId) => NewResourceManager.Instance.DisposeHandle(handleId);

        // The pool keeps no handles of its own; the resource manager disposes those it made.
        public void DisposeAllHandler() { }
    }
}
