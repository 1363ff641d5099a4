// Stand-in for URP's settings asset (UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset): a blank asset; nothing is rendered.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
    }
}
