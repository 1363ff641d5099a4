/*
 * Sends httpDNS GET and POST requests. Each public entry overwrites the caller's request method in
 * place, then a shared helper picks the https or http httpDNS sender from the request URI's
 * scheme. Failures to bind server mapping data are written to the error log.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GameUtils
{
	public static partial class HttpDnsUtil
	{
		/// <summary>
		/// 引擎的 httpDNS GET 请求：按 url 的协议走带 httpDNS 的 http 或 https 发送
		/// </summary>
		public static Task<HttpResponseMessage> OnHttpDnsGetTask(string host, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.Method = HttpMethod.Get;
			return SendWithHttpDns(host, request, cancellationToken);
		}

		/// <summary>
		/// 引擎的 httpDNS POST 请求
		/// </summary>
		public static Task<HttpResponseMessage> OnHttpDnsPostTask(string host, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.Method = HttpMethod.Post;
			return SendWithHttpDns(host, request, cancellationToken);
		}

		private static Task<HttpResponseMessage> SendWithHttpDns(string host, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			// A null RequestUri, or any scheme other than https, goes to the plain http sender.
			return request.RequestUri != null && request.RequestUri.Scheme == "https"
				? HttpsSendAsync_WithHttpDns(host, request, cancellationToken)
				: HttpSendAsync_WithHttpDns(host, request, cancellationToken);
		}

		/// <summary>
		/// 服务器映射数据绑定失败
		/// </summary>
		public static void OnBindMappingDataError(string msg)
		{
			DEBUG_ERROR("绑定映射数据失败: " + msg);
		}
	}
}
