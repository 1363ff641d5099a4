// Stand-in for UnityEngine.QualitySettings: the current quality level's render pipeline asset is kept.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static Rendering.RenderPipelineAsset renderPipeline { get; set; }
    }
}
