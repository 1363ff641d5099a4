// Stand-in for the Wwise performance runtime panel: the audio engine is absent, so there is no panel to show; a toggle says so.
namespace WwisePerformance
{
    public static class WwisePerformanceRuntimePanel
    {
        public static void Toggle() => UnityEngine.Debug.LogWarning("WwisePerformanceRuntimePanel: Wwise is not available");
    }
}
