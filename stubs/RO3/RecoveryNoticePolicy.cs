// Stand-in for the client's offline notice policy (RO3.SealedLoginFallback: RecoveryNoticePolicy, SealedFallbackRuntime): notice requests and notice images are allowed only to this machine (a loopback host), where the only notice server here runs; diagnostics hold nothing to redact.
using System;
using System.Net;

namespace RO3.SealedLoginFallback
{
    public static class RecoveryNoticePolicy
    {
        public static bool RecoveryNotice_IsAllowedNoticeRequest(string url) => IsLocal(url);

        public static bool RecoveryNotice_IsAllowedNoticeImageRequest(string url) => IsLocal(url);

        static bool IsLocal(string url) => Uri.TryCreate(url?.Trim(), UriKind.Absolute, out Uri uri)
            && (uri.IsLoopback || IPAddress.TryParse(uri.Host.Trim('[', ']'), out IPAddress ip) && IPAddress.IsLoopback(ip));
    }

    public static class SealedFallbackRuntime
    {
        public static string RedactDiagnostic(string text) => text;
    }
}
