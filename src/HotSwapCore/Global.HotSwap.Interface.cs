/*
 * Owner and client interfaces for hot swap. An owner adds and removes clients. A client is bound
 * to an owner with a resource name and kind, receives the load result as object, can be unbound,
 * and reports a reference count.
 */
namespace HotSwapCore
{
    public interface IHotSwapOwner
    {
        void AddClient(IHotSwapClient client);
        void RemoveClient(IHotSwapClient client);
    }

    public interface IHotSwapClient
    {
        void Bind(IHotSwapOwner owner, string resName, HotSwap_Res_Enum resType);
        void OnLoaded(object loadResult);
        void Unbind();
        int RefCount { get; }
        string GetResName();
    }
} // namespace HotSwapCore
