// Stand-in for UnityEngine.Profiling.Profiler: there is no profiler here, so samples are accepted and not recorded.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
