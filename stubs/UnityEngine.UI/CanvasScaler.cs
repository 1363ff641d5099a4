// Stand-in for Unity UI's CanvasScaler (scales a canvas to the screen; nothing is drawn).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
    }
}
