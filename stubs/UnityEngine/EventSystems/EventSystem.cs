// Stand-in for UnityEngine.EventSystems.EventSystem (the UI event dispatcher; no events are sent).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
