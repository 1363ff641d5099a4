// Stand-in for TextMesh Pro's UI text component (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
        public TMP_FontAsset font { get; set; }
    }
}
