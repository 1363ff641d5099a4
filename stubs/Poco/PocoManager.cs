// Stand-in for the Poco SDK's PocoManager (the component that owns the UI-automation server): RpcParser only keeps a reference to it.
namespace Poco
{
    public class PocoManager : UnityEngine.MonoBehaviour
    {
    }
}
