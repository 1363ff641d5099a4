// Stand-in for UnityEngine.StackTraceUtility: the managed stack of the caller, one frame a line.
namespace UnityEngine
{
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => new System.Diagnostics.StackTrace(1, true).ToString();
    }
}
