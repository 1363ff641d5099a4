// Stand-in for the LA library's HTTP sender (LA.Http): the request goes to http:// or https:// plus the url through HttpClient, to the given IP when one is given (the url's host then sent as the Host header).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace LA
{
    public static class Http
    {
        static readonly HttpClient s_Client = new HttpClient();

        public static Task<HttpResponseMessage> HttpSendAsync(string url, bool http, Dictionary<string, string> headers, string ip, HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = new Uri((http ? "http://" : "https://") + url);
            if (!string.IsNullOrEmpty(ip))
            {
                request.Headers.Host = uri.Authority;
                uri = new UriBuilder(uri) { Host = ip }.Uri;
            }
            request.RequestUri = uri;
            if (headers != null)
                foreach (var kv in headers)
                    request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            return s_Client.SendAsync(request, cancellationToken);
        }
    }
}
