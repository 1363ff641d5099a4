// Stand-in for Fenlevo.HappyFramework's PerformanceMonitor: keeps which named profiling section is open; nothing is sampled or reported.
namespace Fenlevo.HappyFramework.Runtime
{
    public static class PerformanceMonitor
    {
        static string s_Name;

        public static bool IsProfiling() => s_Name != null;
        public static string GetPerformanceName() => s_Name;
        public static void StartProfiling(string name) => s_Name = name ?? string.Empty;
        public static void EndProfiling() => s_Name = null;

        // The per-frame sampling step; there is no sampler here.
        public static void UpdatePerformance() { }
    }
}
