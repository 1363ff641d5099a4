// Stand-in for UnityEngine.EventSystems.PointerEventData: the pointer event's screen position.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }
}
