// Stand-in for the in-house launcher's hooks that the SDK layer fills (HappyEngine.Runtime.NewRuntimeSystem: DiskSpaceUtils, HttpDnsRequest, StartGameProxy): they keep what they are given; the launcher here never calls them.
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
        // The download jobs' speed in bytes per second; nothing downloads here, so it stays 0.
        public static long DownSpeed { get; private set; }
    }
}
