// Stand-in for TextMesh Pro's UI text component (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
        public TMP_FontAsset font { get; set; }

        // The project's build of TextMesh Pro: the colourfulness effect, switched on per element, and its amount.
        public bool m_IsOpenColorFulness;
        float m_ColorFulness = 1f;
        public void SetColorFulness(float colorful) => m_ColorFulness = colorful;
    }
}
