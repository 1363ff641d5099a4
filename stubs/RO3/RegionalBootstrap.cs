// Stand-in for the client's regional login fallback (RO3.SealedLoginFallback.RegionalBootstrap): a URL whose host is a fixed IP address is pointed at the host set in GAME_SERVER_HOST (127.0.0.1 when unset); other URLs are left as they are; a wrapped routine runs as it is (there is no region to fall back from).
using System;
using System.Collections;
using System.Net;

namespace RO3.SealedLoginFallback
{
    public static class RegionalBootstrap
    {
        public static IEnumerator WrapLogin(IEnumerator routine, Action onFallback) => routine;

        public static string RewriteUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || !IPAddress.TryParse(uri.Host, out _))
                return url;
            var host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            return new UriBuilder(uri) { Host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host }.Uri.AbsoluteUri;
        }
    }
}
