// Stand-in for UnityEngine.Rendering.GraphicsSettings: the render pipeline asset in use is kept.
namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
        public static RenderPipelineAsset renderPipelineAsset { get; set; }
    }
}
