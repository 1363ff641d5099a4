// Stand-in for UnityEngine.Rendering.Volume (a post-processing volume; nothing is drawn).
namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
    }
}
