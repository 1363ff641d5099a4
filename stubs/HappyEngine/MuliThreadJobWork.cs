// Stand-in for the in-house engine's job system (HappyEngine.MuliThreadJobWork): it keeps the jobs it is given; no download runs
// here, so the resource write thread has no blocks to write and no worker thread is started.
// The write thread is one of the download jobs (HappyEngine.Runtime.Resource.JobManagerSystem).
using System.Collections.Generic;
using HappyEngine.Runtime.Resource.JobManagerSystem;

namespace HappyEngine.MuliThreadJobWork
{
    public class MuliThreadJobWork
    {
        readonly List<JobWriteThread> m_Jobs = new List<JobWriteThread>();

        // The worker counts are accepted; no worker runs here.
        public void Init(int workerCount, int maxWorkerCount) { }

        public void AddJob(JobWriteThread job) => m_Jobs.Add(job);
        public void AddJob(JobWriteThread job, bool longRunning) => m_Jobs.Add(job);

        // Where the jobs report their errors.
        public static System.Action<string> DebugError;

        // Hands the jobs' finished work to the main thread; none has any here.
        public void Update() { }
    }

    public static class RS_JobWorkerResource
    {
        public static JobWriteThread WriteThread() => new JobWriteThread();
    }
}

namespace HappyEngine.Runtime.Resource.JobManagerSystem
{
    // The job that writes downloaded blocks to disk.
    public class JobWriteThread
    {
    }
}
