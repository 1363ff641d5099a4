// Stand-in for UnityEngine.GUISkin: the default styles of the immediate-mode GUI controls, kept as set; nothing is drawn.
namespace UnityEngine
{
    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
    }
}
