// Stand-in for UnityEngine.EventSystems.PointerEventData: the pointer event's screen position.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
