// Stand-in for the in-house launcher's hooks that the SDK layer fills (HappyEngine.Runtime.NewRuntimeSystem: DiskSpaceUtils, HttpDnsRequest, StartGameProxy): they keep what they are given; the launcher here never calls them. Also the download jobs' speed readings and shared rate limit (JobManagerSystem).
using System;
using System.Collections;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public delegate Task<HttpResponseMessage> HttpDnsTask(string host, HttpRequestMessage request, CancellationToken cancellationToken);

    public enum ReportActionDefine
    {
        None = 0,
    }

    public static class DiskSpaceUtils
    {
        static Func<long> s_SdkGetAvailableDiskSize;

        public static void SetSdkGetAvailableDiskSizeFunc(Func<long> func) => s_SdkGetAvailableDiskSize = func;
    }

    public static class HttpDnsRequest
    {
        static HttpDnsTask s_GetTask;
        static HttpDnsTask s_PostTask;

        public static void SetGetTask(HttpDnsTask task) => s_GetTask = task;
        public static void SetPostTask(HttpDnsTask task) => s_PostTask = task;
    }

    public static class StartGameProxy
    {
        static Action<ReportActionDefine, Hashtable> s_HotUpdateReport;

        public static void SetHotUpdateReportFunc(Action<ReportActionDefine, Hashtable> func) => s_HotUpdateReport = func;
    }
}

namespace HappyEngine.Runtime.Resource.JobManagerSystem
{
    public static class JobDefine
    {
        // The download jobs' speed in KB/s and bandwidth in Mbps, as the rate controller last measured them.
        public static float DownSpeed { get; set; }
        public static float Bandwidth { get; set; }
    }

    // The download jobs' shared rate limit: the jobs count each block they read through it (none run
    // here) and may not read faster than the limit.
    public class GlobalDownRateLimiter
    {
        public static GlobalDownRateLimiter Instance { get; } = new GlobalDownRateLimiter();

        // When set, the limit is not applied.
        public static bool CloseNetLimit;

        long m_TotalBytes, m_RemainingBytes;
        ulong m_LimitBps;

        // Sets the limit and starts counting afresh.
        public void Init(long maxBps, float updateInterval)
        {
            m_LimitBps = (ulong)maxBps;
            m_TotalBytes = m_RemainingBytes = 0;
        }

        // A job read bytes; remaining is what the queued jobs still have to read.
        public void AddDownloadedBytes(long bytes, long remaining)
        {
            m_TotalBytes += bytes;
            m_RemainingBytes = remaining;
        }

        public long GetTotalDownloadedBytes() => m_TotalBytes;
        public void GetRemainingDownloadBytes(out ulong remainingBytes) => remainingBytes = (ulong)m_RemainingBytes;
        public ulong GetLimitBps() => m_LimitBps;
        public void SetLimitBps(ulong bps) => m_LimitBps = bps;
    }
}
