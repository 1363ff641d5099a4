// Stand-in for Unity UI's Text (a UI element showing a string; nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
