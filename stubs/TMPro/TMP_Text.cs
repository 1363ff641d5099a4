// Stand-in for TextMesh Pro's TMP_Text: the text of a TMP text component (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        // The project's build: a right click on a link reports x, y, the link id and the tag name.
        public UnityEngine.Events.UnityEvent<float, float, string, string> onLinkRightClick = new UnityEngine.Events.UnityEvent<float, float, string, string>();
    }
}
