/*
 * Exercises the crash-reporting and Poco layers through the engine. An ANR watchdog is tested
 * against a main loop that stops running frames. Reporter log lines and lifecycle hooks are
 * checked from captured console output. A loopback TCP server is fed length-prefixed frames, and
 * the JSON-RPC reply formatter is checked along with its pooled dictionaries. RunFramesFor,
 * FreePort and Frame supply frame pumping, a port to bind and message framing. Global hooks (the
 * log callback, Console.Out, the monitor) are undone in finally blocks so a failed assert leaves
 * nothing behind for later tests.
 */
#define USE_CrashSight
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Obf_k;
using Obf_U;
using PocoCore;
using PocoRpc;
using Script.CSharp.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CrashPocoTests : EngineTest
    {
        /// <summary>
        /// Runs one engine frame, then sleeps 10 ms, until the wall-clock budget is spent, so a
        /// 1000 ms call gives at most about 100 frames and the main loop keeps ticking throughout.
        /// </summary>
        static void RunFramesFor(int ms)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < ms) { EngineLoop.Run(1); Thread.Sleep(10); }
        }

        // CR-1: while frames run the watchdog stays quiet; a main loop stalled past the threshold
        // reports one ANR however long the stall lasts.
        [Fact]
        public void CR1_StalledMainLoopReportsOneAnr()
        {
            int reports = 0;
            // The callback may run off the test thread, so the count is bumped with Interlocked
            // and read back with Volatile.Read.
            Application.LogCallback onLog = (text, stack, type) => { if (text.Contains("Application not responding")) Interlocked.Increment(ref reports); };
            Application.logMessageReceived += onLog;
            try
            {
                CrashReportSetup.Initialize();
                CrashSightAnrMonitor.StartMonitor(500);
                RunFramesFor(1000);
                Assert.Equal(0, Volatile.Read(ref reports));
                // No frames run during this sleep, so the loop stalls for more than three times
                // the 500 ms threshold; expecting exactly 1 shows a single long stall is reported
                // once, not once per threshold.
                Thread.Sleep(1600);
                Assert.Equal(1, Volatile.Read(ref reports));
                // Frames that resume after the stall must not add a second report.
                RunFramesFor(400);
                Assert.Equal(1, Volatile.Read(ref reports));
            }
            finally
            {
                // Stopping the monitor and unhooking the log handler here keeps the monitor and
                // handler from outliving the test when an assert throws.
                CrashSightAnrMonitor.StopMonitor();
                Application.logMessageReceived -= onLog;
            }
        }

        // CR-2: Unity log types map to the crash reporter's severities, tags reach the agent, the
        // callback answers the version, pause/resume fire on a change only, and the debugger
        // gives the caller's stack.
        [Fact]
        public void CR2_LogTypesMapToSeverities()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // The reporter's lines are read from the console, so output is captured and restored
            // in finally before any assert can fail.
            Console.SetOut(output);
            try
            {
                CrashSightHelper.ReportLog("m-log", "st", LogType.Log);
                CrashSightHelper.ReportLog("m-warning", "st", LogType.Warning);
                CrashSightHelper.ReportLog("m-error", "st", LogType.Error);
                CrashSightHelper.ReportLog("m-exception", "st", LogType.Exception);
                CrashSightHelper.ReportLog("m-assert", "st", LogType.Assert);
                CrashSightHelper.SetRoleInfo("7", "Ann", "3", "mage");
            }
            finally { Console.SetOut(console); }
            string text = output.ToString();
            Assert.Contains("[CrashSight] LogInfo: m-log", text);
            Assert.Contains("[CrashSight] LogWarning: m-warning", text);
            Assert.Contains("[CrashSight] LogError: m-error", text);
            // Exception and Assert have no severity of their own here and both come out as
            // LogError.
            Assert.Contains("[CrashSight] LogError: m-exception", text);
            Assert.Contains("[CrashSight] LogError: m-assert", text);
            Assert.Contains("[CrashSight] tag roleName=Ann", text);

            Assert.Equal(Application.version + "_" + CrashSightHelper.ClientVersionCode, new CrashSightCallbackHandler().Obf_WaD(1012, 0));
            Assert.Equal("Test", new CrashSightCallbackHandler().Obf_WaD(1011, 0));

            var host = new GameObject("crash").AddComponent<CrashSightMonoBehaviour>();
            int pauses = 0, resumes = 0;
            host.OnPause += () => pauses++;
            host.OnResume += () => resumes++;
            // Losing focus and then pausing are both a paused state, so together they must raise
            // OnPause once; the resume then gives the single OnResume.
            host.OnApplicationFocus(false);
            host.OnApplicationPause(true);
            host.OnApplicationPause(false);
            Assert.Equal((1, 1), (pauses, resumes));

            Assert.Contains(nameof(CR2_LogTypesMapToSeverities), CrashSightDebugger.GetStackTrace());
        }

        static int FreePort()
        {
            // Binding to port 0 makes the OS choose an unused port; the probe is stopped so the
            // server can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // POCO-1: a client on 127.0.0.1 sends length-prefixed messages (one split over two
        // writes, two in one write); the server raises them and its packed reply comes back.
        [Fact]
        public void POCO1_LengthPrefixedMessagesAreRaisedAndAnswered()
        {
            var messages = new BlockingCollection<string>();
            TcpClient peer = null;
            using (var server = new AsyncTcpServer(IPAddress.Loopback, FreePort()))
            {
                server.DatagramReceived += (sender, e) =>
                {
                    // The connection is kept so the packed reply below goes back over this same
                    // client.
                    peer = e.TcpClient;
                    // One received chunk can complete zero, one or several messages, so every
                    // message the protocol yields is collected.
                    foreach (string m in e.ClientState.Protocol.Obf_qdD())
                        messages.Add(m);
                };
                var texts = new BlockingCollection<string>();
                server.PlaintextReceived += (sender, e) => texts.Add(e.Datagram);
                server.Start();
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, server.Port);
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    byte[] first = Frame("{\"method\":\"Dump\"}"), second = Frame("a"), third = Frame("b");
                    // Three bytes are fewer than the 4-byte length prefix, so no message can
                    // complete yet, but the raw bytes still raise PlaintextReceived.
                    stream.Write(first, 0, 3);
                    stream.Flush();
                    // The bytes read also come as text.
                    Assert.True(texts.TryTake(out string text, 5000));
                    Assert.Equal(Encoding.Default.GetString(first, 0, 3), text);
                    // The pause keeps the rest of the first frame in a separate read from the
                    // first three bytes.
                    Thread.Sleep(50);
                    stream.Write(first, 3, first.Length - 3);
                    var both = new byte[second.Length + third.Length];
                    second.CopyTo(both, 0);
                    third.CopyTo(both, second.Length);
                    // Two whole frames in one write check that a single read is split into two
                    // messages.
                    stream.Write(both, 0, both.Length);

                    foreach (string expected in new[] { "{\"method\":\"Dump\"}", "a", "b" })
                    {
                        Assert.True(messages.TryTake(out string got, 5000));
                        Assert.Equal(expected, got);
                    }

                    // Packs "pong" as a 4-byte length plus the UTF-8 body, so length is 8 and
                    // reply reads exactly that many bytes.
                    byte[] packed = new SimpleProtocolFilter().Obf_YKA("pong", out int length);
                    server.SendAsync(peer, packed, length);
                    var reply = new byte[8];
                    // A stream Read may return fewer bytes than asked, so it loops until all 8
                    // have arrived.
                    for (int read = 0; read < reply.Length;)
                        read += stream.Read(reply, read, reply.Length - read);
                    Assert.Equal(4, BitConverter.ToInt32(reply, 0));
                    Assert.Equal("pong", Encoding.UTF8.GetString(reply, 4, 4));
                }
            }
        }

        /// <summary>
        /// The length prefix uses BitConverter's host byte order; on a little-endian machine "a"
        /// frames as 01 00 00 00 61, five bytes in all.
        /// </summary>
        static byte[] Frame(string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            var framed = new byte[4 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(framed, 0);
            body.CopyTo(framed, 4);
            return framed;
        }

        // POCO-2: replies are JSON-RPC 2.0 with the serialized result, or an error with code 1.
        [Fact]
        public void POCO2_RpcReplyIsJsonRpcWithSerializedResult()
        {
            var parser = new RpcParser(null);
            // The quote inside "a\"b" must survive escaping, and the object array must come back
            // as a JSON array.
            JObject reply = JObject.Parse(parser.FormatResult(7, new object[] { true, "a\"b", 3 }));
            Assert.Equal("2.0", (string)reply["jsonrpc"]);
            Assert.Equal(7, (int)reply["id"]);
            Assert.Equal(new JArray(true, "a\"b", 3), reply["result"]);

            JObject error = JObject.Parse(parser.FormatError("x", null, new InvalidOperationException("bad")));
            Assert.Equal(1, (int)error["error"]["code"]);
            Assert.Contains("bad", (string)error["error"]["message"]);
            // An error reply carries no result key at all.
            Assert.Null(error["result"]);
        }

        // The parser's pooled dictionaries go back to the pool: many replies create at most the
        // two an error reply holds at once, and a result reply after an error has no "error" key.
        [Fact]
        public void POCO2_RepliesReuseThePooledDictionaries()
        {
            var parser = new RpcParser(null);
            // One error reply first lets the pool create both dictionaries an error needs before
            // the baseline count is taken.
            parser.FormatError(1, null, new Exception("e"));
            int created = TinyDictionaryPool.Instance.CreatedCount;
            for (int i = 0; i < 100; i++)
            {
                parser.FormatResult(i, "ok");
                parser.FormatError(i, null, new Exception("e"));
            }
            // An unchanged count after 200 replies means every reply reused pooled dictionaries
            // instead of creating new ones.
            Assert.Equal(created, TinyDictionaryPool.Instance.CreatedCount);
            // A dictionary reused after an error reply must have had its "error" entry cleared.
            Assert.Null(JObject.Parse(parser.FormatResult(2, "ok"))["error"]);
        }
    }
}
