// Stand-in for UnityEngine.NetworkReachability: Application.internetReachability answers from the machine's network interfaces.
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }
}
