// Stand-in for URP's RenderPassEvent: when in the frame a render pass runs (URP's values); nothing is rendered.
namespace UnityEngine.Rendering.Universal
{
    public enum RenderPassEvent
    {
        BeforeRenderingPostProcessing = 550,
        AfterRenderingPostProcessing = 600,
        AfterRendering = 1000,
    }
}
