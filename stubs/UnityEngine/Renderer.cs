// Stand-in for UnityEngine.Renderer and Material (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class Material : Object
    {
    }
}
