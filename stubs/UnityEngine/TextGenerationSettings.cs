// Stand-in for UnityEngine.TextGenerationSettings: the size and wrapping a text is laid out with.
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public float lineSpacing;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
    }
}
