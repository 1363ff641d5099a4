// Stand-in for the RPC layer's call status (Velrozo.Common.Micro.RpcStatus): only handed to Lua callbacks, no member is read.
namespace Velrozo.Common.Micro
{
    public class RpcStatus
    {
    }
}
