// Stand-in for UnityEngine.MeshRenderer (nothing is drawn).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
