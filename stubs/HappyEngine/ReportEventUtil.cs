// Stand-in for the in-house engine's report events (HappyEngine.ReportEventUtil): the engine raises none here.
using System;

namespace HappyEngine
{
    public static class ReportEventUtil
    {
        public static event Action<string, int, string> ReportCustomEvent;
        public static event Action<string> OnNetworkError;
    }
}
