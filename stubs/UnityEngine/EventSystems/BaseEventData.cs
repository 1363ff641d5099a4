// Stand-in for UnityEngine.EventSystems.BaseEventData: the data sent with a UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
