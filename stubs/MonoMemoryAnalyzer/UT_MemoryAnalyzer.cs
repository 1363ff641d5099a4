// Stand-in for the Mono heap analyzer: no engine heap walk is available here, so it writes no snapshot and says so.
namespace MonoMemoryAnalyzer
{
    public static class UT_MemoryAnalyzer
    {
        public static void AnalyzeFullHeap(string outputPath, object options)
            => UnityEngine.Debug.LogWarning($"UT_MemoryAnalyzer: heap analysis is not available, no snapshot written to {outputPath}");
    }
}
