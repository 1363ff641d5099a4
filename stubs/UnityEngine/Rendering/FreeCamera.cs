// Stand-in for SRP Core's fly-through camera (UnityEngine.Rendering.FreeCamera): no input device is attached, so it never moves.
namespace UnityEngine.Rendering
{
    public class FreeCamera : MonoBehaviour
    {
    }
}
