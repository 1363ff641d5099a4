// Stand-in for Unity UI's RawImage (a UI element showing a texture; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The project's build of UI: the colourfulness effect, switched on per element, and its amount.
        public bool m_IsOpenColorFulness;
        float m_ColorFulness = 1f;
        public void SetColorFulness(float colorful) => m_ColorFulness = colorful;
    }
}
