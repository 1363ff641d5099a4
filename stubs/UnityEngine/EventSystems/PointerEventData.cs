// Stand-in for UnityEngine.EventSystems.PointerEventData: the pointer event's screen position, button,
// press and drag state.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData() { }

        /// <summary>
        /// Ignores the event system; Unity hands it to the base event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerEnter { get; set; }
        public int pointerId { get; set; } = -1;
        public InputButton button { get; set; }
        public bool eligibleForClick { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera { get; set; }
    }
}
