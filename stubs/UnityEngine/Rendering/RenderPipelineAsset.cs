// Stand-in for UnityEngine.Rendering.RenderPipelineAsset: the settings asset of a render pipeline (nothing is rendered).
namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject
    {
    }
}
