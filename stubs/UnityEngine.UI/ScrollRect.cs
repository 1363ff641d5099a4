// Stand-in for Unity UI's ScrollRect: the content moved inside a viewport, with its scrollbars (no dragging; nothing is drawn).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
    }
}
