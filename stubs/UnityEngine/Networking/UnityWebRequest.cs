// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET (HttpClient, no proxy) or a read of a file:// address or a rooted path; the request is done once the answer or its failure is in, and its operation completes on the first frame that looks at it after that.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError,
        }

        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false });

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        Task m_Task;

        public string url { get; set; }
        // Seconds; 0 waits as long as the answer takes.
        public int timeout { get; set; }
        // Redirects are answered as they come: a redirect status is not followed.
        public int redirectLimit { get; set; } = 32;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isDone => m_Task != null && m_Task.IsCompleted;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Task ??= Send();
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Send()
        {
            try
            {
                if (timeout > 0)
                    m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                // A rooted path is a local file too, as the engine takes it.
                bool rooted = System.IO.Path.IsPathRooted(url);
                if (rooted || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    // Extra slashes after the scheme (file:////tmp/a) are taken as one, as Unity does.
                    string path = rooted ? url : "/" + Uri.UnescapeDataString(url.Substring("file://".Length)).TrimStart('/');
                    if (!System.IO.File.Exists(path))
                    {
                        error = "Cannot connect to destination host";
                        result = Result.ConnectionError;
                        return;
                    }
                    downloadHandler.Receive(await System.IO.File.ReadAllBytesAsync(path, m_Cancel.Token).ConfigureAwait(false));
                    result = Result.Success;
                    return;
                }
                using var message = new HttpRequestMessage(HttpMethod.Get, url);
                foreach (var header in m_Headers)
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using HttpResponseMessage response = await s_Client.SendAsync(message, m_Cancel.Token).ConfigureAwait(false);
                responseCode = (long)response.StatusCode;
                downloadHandler.Receive(await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false));
                if (response.IsSuccessStatusCode)
                    result = Result.Success;
                else
                {
                    error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                    result = Result.ProtocolError;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is InvalidOperationException || e is System.IO.IOException)
            {
                error = m_Cancel.IsCancellationRequested ? "Request timeout" : e.Message;
                result = Result.ConnectionError;
            }
        }

        // Unity's escaping: RFC 3986 percent-encoding with a space as '+'.
        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");

        public void Dispose() => m_Cancel.Cancel();
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal virtual void Receive(byte[] bytes) => data = bytes;
    }

    // Writes what comes to a file instead of keeping it; the file is written only once all of it is in.
    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path;

        public DownloadHandlerFile(string path) { m_Path = path; }

        public bool removeFileOnAbort { get; set; }

        internal override void Receive(byte[] bytes) => System.IO.File.WriteAllBytes(m_Path, bytes);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public override bool isDone
        {
            get
            {
                if (!base.isDone && webRequest.isDone)
                    Complete();
                return base.isDone;
            }
        }
    }
}
