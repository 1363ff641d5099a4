// Stand-in for Unity UI's ScrollRect: its content and viewport rectangles and its scrollbars, as set (nothing is drawn or dragged).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { }
        public enum ScrollbarVisibility { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
    }
}
