// Stand-in for Unity UI's CanvasScaler (scales a canvas to the screen; nothing is drawn).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum Unit { }
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
    }
}
