// Stand-in for Unity UI's RawImage (a UI element showing a texture; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }
}
