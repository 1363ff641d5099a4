// Stand-in for Unity UI's Image (a UI element showing a sprite; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
