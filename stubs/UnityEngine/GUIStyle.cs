// Stand-in for UnityEngine.GUIStyle: the look of an immediate-mode GUI control, kept as set; nothing is drawn.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
