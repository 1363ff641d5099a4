/*
 * Holds profiler sampling hooks whose bodies are all empty, so BeginSample, EndSample and the
 * scope returned by Sample do nothing when called.
 */
using System;
using System.Runtime.CompilerServices;

public static class DebugProfiler
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void BeginSample(string name)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void EndSample(string name)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static DebugProfilerScope Sample(string name)
    {
        // A default struct lets callers write using (DebugProfiler.Sample(name)) without
        // allocating.
        return default(DebugProfilerScope);
    }
}

public struct DebugProfilerScope : IDisposable
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispose()
    {
    }
}
