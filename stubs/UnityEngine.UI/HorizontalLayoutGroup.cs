// Stand-in for Unity UI's HorizontalLayoutGroup (lays out its children in a row; nothing is laid out here).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }
        public TextAnchor childAlignment { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
