// Stand-in for UnityEngine.QualitySettings: the current quality level's render pipeline asset and the vsync count are kept.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static Rendering.RenderPipelineAsset renderPipeline { get; set; }
        public static int vSyncCount { get; set; } = 1;

        // One quality level, the first.
        public static int GetQualityLevel() => 0;
    }
}
