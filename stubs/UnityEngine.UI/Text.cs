// Stand-in for Unity UI's Text (a UI element showing a string; nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; } = 14;
        public RectTransform rectTransform => transform as RectTransform;
        public TextGenerator cachedTextGeneratorForLayout { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { generationExtents = extents, fontSize = fontSize, lineSpacing = 1f };
    }
}
