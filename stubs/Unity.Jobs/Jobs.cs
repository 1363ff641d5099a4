// Stand-in for Unity.Jobs: a scheduled job runs on the calling thread at Schedule, after its dependency, so its results are there when Complete returns.
using System;

namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
        void Execute(int index);
    }

    public struct JobHandle
    {
        public bool IsCompleted => true;

        public void Complete() { }

        public static void ScheduleBatchedJobs() { }
    }

    public static class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default) where T : struct, IJobParallelFor
        {
            dependsOn.Complete();
            for (int i = 0; i < arrayLength; i++)
                jobData.Execute(i);
            return default;
        }
    }
}

namespace Unity.Jobs.LowLevel.Unsafe
{
    public static class JobsUtility
    {
        // The worker threads the engine would have: one per core but the main thread's.
        public static int JobWorkerCount => Math.Max(1, Environment.ProcessorCount - 1);
    }
}
