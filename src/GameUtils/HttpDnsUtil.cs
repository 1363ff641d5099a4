/*
 * Resolves host names, optionally with a ":port" suffix, to IP address strings through blocking
 * system DNS lookups, and runs each result's callback before returning, on the caller's thread.
 * HostToIP checks its input and hands off to HostToIP_Sync. HostToIP_Sync passes literal IPs
 * through, prefers an IPv4 address and falls back to the original string on any failure.
 * HostToIp_BatchSync loops over an array and fires one callback with the results in input order.
 * The file also holds log helpers gated by tNoLog and HTTP send wrappers, two of which complete at
 * once with a null response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IxdeVio;
using LA;
using UnityEngine;

namespace GameUtils
{
	/// <summary>
	/// 域名服务工具
	/// 基于dns分析得到ip，用于提交跟用户有关的信息到服务器，不用于查询规则等信息
	/// </summary>
	public static partial class HttpDnsUtil
	{
		/// <summary>
		/// 是否忽略所有的域名解析日志
		/// SDK关闭时等于关闭日志
		/// </summary>
		private static bool tNoLog = false;
		
		/// <summary>
		/// 通用日志输出.
		/// </summary>
		private static void DEBUG(LogType logType, bool blockLog, bool forceLog,  string format, params object[] args)
		{
			// When tNoLog is set, a message is dropped unless forceLog is true; blockLog goes to
			// the engine logger unchanged.
			if (tNoLog && forceLog == false)
			{
				return;
			}
			HappyEngine.GS_Debug.LogFormat(logType, blockLog, format, args);
		}
		
		/// <summary>
		/// 输出正常日志到控制台
		/// </summary>
		private static void DEBUG_LOG(string msg, bool blockLog = true)
		{
			if (tNoLog)
			{
				return;
			}
		}
		
		/// <summary>
		/// 输出警告日志到控制台
		/// </summary>
		private static void DEBUG_WARN(string msg, bool blockLog = true)
		{
			if (tNoLog)
			{
				return;
			}
		}
		
		/// <summary>
		/// 输出错误日志到控制台
		/// </summary>
		private static void DEBUG_ERROR(string msg, bool blockLog = true)
		{
			// Errors are dropped only when tNoLog is set and blockLog is false. Calls that keep
			// the default blockLog of true are always logged, and the host/domain detail lines
			// below, which pass false, are the ones that can be suppressed.
			if (tNoLog && !blockLog)
			{
				return;
			}
			
			HappyEngine.GS_Debug.LogError(msg);
		}
		
		
		/// <summary>
		/// 同步方式解析域名得到ip地址，会阻塞
		/// </summary>
		/// <param name="e_Domain">域名</param>
		/// <param name="e_Callback">解析成功后的回调回来的ip地址</param>
		/// <returns>返回域名所对应的ip，没有则返回原域名</returns>
		public static void HostToIP(string e_Domain, Action<string> e_Callback)
		{
			// With a null callback nothing runs at all. An empty domain yields null rather than
			// the input string, unlike the failure paths of HostToIP_Sync.
			if (string.IsNullOrEmpty(e_Domain) || e_Callback == null)
			{
				e_Callback?.Invoke(null);
				return;
			}

			HostToIP_Sync(e_Domain, e_Callback);
		}

		/// <summary>
		/// 同步方式解析域名得到ip地址，会阻塞
		/// </summary>
		/// <param name="e_Domain">域名</param>
		/// <param name="e_Callback">解析成功后的回调回来的ip地址</param>
		/// <returns>返回域名所对应的ip，没有则返回原域名</returns>
		private static void HostToIP_Sync(string e_Domain, Action<string> e_Callback)
		{
			try
			{
				
				// 是否带端口号
				if (HaveIPFormat(e_Domain))
				{
					e_Callback?.Invoke(e_Domain);
					return;
				}		
				
				// Only the first two ':'-separated parts are used: "game.example:8080" gives host
				// "game.example" and port "8080". With no colon the port stays empty, so no suffix
				// is added later.
				string host = e_Domain.Split(':')[0];
				string port = e_Domain.Contains(":") ? e_Domain.Split(':')[1] : "";
				try
				{
					// Dns.GetHostAddresses blocks the calling thread until the resolver answers or
					// throws. An exception lands in the catch below and ends in the fallback to
					// the original domain.
					IPAddress[] addresses = Dns.GetHostAddresses(host);
					IPAddress targetIP = null;

					// The first IPv4 address wins; only when there is none is the first address of
					// any family used, so an IPv6-only host still yields a result.
					foreach (IPAddress address in addresses)
					{
						if (address.AddressFamily == AddressFamily.InterNetwork) // IPv4
						{
							targetIP = address;
							break;
						}
					}

					if (targetIP == null && addresses.Length > 0)
					{
						targetIP = addresses[0]; // 如果没有IPv4，使用第一个地址
					}

					if (targetIP != null)
					{
						string result = string.IsNullOrEmpty(port)
							? targetIP.ToString()
							: string.Format("{0}:{1}", targetIP, port);

						e_Callback?.Invoke(result);
						return;
					}
					else
					{
						// An empty address list falls through to the final callback, which
						// receives the original domain string.
						DEBUG_ERROR("DNS解析失败, 未返回有效IP");
						DEBUG_ERROR("host: " + host, false);
					}
				}
				catch (Exception ex)
				{
					DEBUG_ERROR("DNS解析异常, 错误: " + ex.Message);
					DEBUG_ERROR("host: " + host, false);
				}
			}
			catch (Exception ex)
			{
				DEBUG_ERROR("DNS解析失败, 错误: " + ex.Message);
				DEBUG_ERROR("domain: " + e_Domain, false);
			}

			// 所有方式都失败则返回原域名
			e_Callback?.Invoke(e_Domain);
		}

		/// <summary>
		/// 检查字符串是否为IP格式
		/// </summary>
		private static bool HaveIPFormat(string e_Domain)
		{
			// Empty input never counts as an IP; for anything else, IPAddress.TryParse on the text
			// before the first ':' decides.
			if (string.IsNullOrEmpty(e_Domain))
				return false;

			// 提取IP部分（去掉端口号）
			string ipWithPort = e_Domain.Split(':')[0];

			// 验证IP格式
			return IPAddress.TryParse(ipWithPort, out _);
		}

		/// <summary>
		/// 批量同步解析域名得到ip地址，会阻塞
		/// </summary>
		/// <param name="e_Domains">域名</param>
		/// <param name="e_Callback">解析成功后的回调回来的ip地址</param>
		/// <returns>返回域名所对应的ip，没有则返回原域名</returns>
		public static void HostToIp_BatchSync(string[] e_Domains, Action<string[]> e_Callback)
		{
			// A null or empty array still produces a callback, with an empty result array.
			if (e_Domains == null || e_Domains.Length == 0)
			{
				e_Callback?.Invoke(new string[0]);
				return;
			}

			// Results keep their input positions. Because HostToIP calls back synchronously, each
			// slot is filled before the loop moves on, and completedCount reaches the array length
			// exactly once, on the last element.
			string[] result = new string[e_Domains.Length];
			int completedCount = 0;

			for (int i = 0; i < e_Domains.Length; i++)
			{
				int index = i; // 捕获索引变量
				string domain = e_Domains[index];

				// Empty entries become string.Empty without a lookup but still count toward
				// completion, so the final callback fires even when the last entry is empty.
				if (string.IsNullOrEmpty(domain))
				{
					result[index] = string.Empty;
					
					completedCount++;
					if (completedCount >= e_Domains.Length)
					{
						e_Callback?.Invoke(result);
					}
					
					continue;
				}

				HostToIP(domain, resolvedIP =>
				{
					// A null result is replaced by the input domain, so every non-empty slot holds
					// either a resolved address or the original string.
					result[index] = string.IsNullOrEmpty(resolvedIP) ? domain : resolvedIP;
					completedCount++;

					// 检查是否所有解析都已完成
					if (completedCount >= e_Domains.Length)
					{
						e_Callback?.Invoke(result);
					}
				});
			}
		}
		
		/// <summary>
		/// http发送请求，底层对不同平台做了协议和实现的区分
		/// </summary>
		/// <param name="url">原始url，域名格式，不含协议前缀</param>
		private static Task<HttpResponseMessage> HttpSendAsync(string url, HttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The two send wrappers differ only in the boolean passed as the second argument of
			// Http.HttpSendAsync: true here, false in HttpsSendAsync. Both pass an empty string
			// dictionary and null.
			return Http.HttpSendAsync(url, true, new Dictionary<string, string>(0), null, request, cancellationToken);
		}

		/// <summary>
		/// http发送请求，底层对不同平台做了协议和实现的区分
		/// </summary>
		/// <param name="url">原始url，域名格式，不含协议前缀</param>
		private static Task<HttpResponseMessage> HttpsSendAsync(string url, HttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken))
		{
			return Http.HttpSendAsync(url, false, new Dictionary<string, string>(0), null, request, cancellationToken);
		}

		/// <summary>
		/// 带 httpDNS 的http发送请求，当前已停用，始终返回空结果
		/// </summary>
		/// <param name="host">httpDns的域名</param>
		/// <param name="request">预编辑的请求对象HttpRequestMessage</param>
		/// <param name="cancellationToken">任务取消令牌</param>
		/// <returns></returns>
		public static Task<HttpResponseMessage> HttpSendAsync_WithHttpDns(string host, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			// Nothing is sent, and host, request and token are ignored; awaiting the task yields
			// null at once, so callers must handle a null response.
			return Task.FromResult<HttpResponseMessage>(null);
		}

		/// <summary>
		/// 带 httpDNS 的https发送请求，当前已停用，始终返回空结果
		/// </summary>
		/// <param name="host">httpDns的域名</param>
		/// <param name="request">预编辑的请求对象HttpRequestMessage</param>
		/// <param name="cancellationToken">任务取消令牌</param>
		/// <returns></returns>
		public static Task<HttpResponseMessage> HttpsSendAsync_WithHttpDns(string host, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			return Task.FromResult<HttpResponseMessage>(null);
		}
	}
}
