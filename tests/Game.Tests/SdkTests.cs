/*
 * Exercises the client's SDK-facing utilities on the desktop engine: the meta SDK util with its
 * Lua callbacks and file helpers, HTTP DNS lookup, the version-notice flow against a local
 * HttpListener, hotfix refusal, the download rate limiter, the GM client's framed TCP protocol,
 * idle readings, slider shader values, the SQLite manager and the platform name. Each instance
 * subscribes to Application.logMessageReceived when built and unsubscribes in Dispose, so the GM
 * tests can poll this test's log lines. NoticeServer serves the notice HTTP endpoints on a
 * background task. OpenGmPeer, SendFrame, ReadFrame and ReadExactly play the GM server's side of
 * the socket protocol.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORBENO;
using GameClient;
using GameUtils;
using HappyEngine.Base;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using Microsoft.Data.Sqlite;
using Script.CSharp.SDK;
using Script.CSharp.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SdkTests : EngineTest
    {
        /// <summary>
        /// Holds only the message text of each log entry, not its stack trace. The GM tests search
        /// it for prefixes such as "receive error" and "GM connection failed".
        /// </summary>
        readonly ConcurrentQueue<string> m_Logs = new ConcurrentQueue<string>();

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own subscription
        /// and its own queue.
        /// </summary>
        public SdkTests() => Application.logMessageReceived += OnLog;

        public override void Dispose()
        {
            // The event is static, so the handler has to be removed or it would keep this instance
            // reachable and go on collecting later tests' logs.
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type) => m_Logs.Enqueue(condition);

        // SDK-1
        [Fact]
        public void MetaSdkUtilIsNotLoggedInAndKeepsFilesThroughTheNativeLibrary()
        {
            // Init here is paired with UnInit(true) in the finally block, so the Lua state is torn
            // down even when an assert fails.
            var lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            lua.Init();
            try
            {
                // Each GameLogic callback only copies its argument into a global, so the asserts
                // below can read through the Lua manager what the SDK util reported.
                lua.GetLuaEnv().DoString("GameLogic = {} function GameLogic.LoginCallBack(info) loginOk = info.Success loginId = info.OpenId end " +
                             "function GameLogic.BindAccountCallback(info) bindOk = info.Success end function GameLogic.LogoutCallBack(ok) logout = ok end");
                var sdk = new MetaSDKUtil();
                bool? inited = null;
                // The asserts straight after Init show that the callback runs before Init returns,
                // and it reports true.
                sdk.Init("", ok => inited = ok);
                Assert.True(inited);
                Assert.False(sdk.IsLogin());
                // LauncherLogin invokes GameLogic.LoginCallBack before it returns. On this
                // platform the callback reports a failed login with OpenId "0", which
                // GetAllActiveOpenIDCpp also returns.
                sdk.LauncherLogin();
                Assert.False(lua.GetGlobalPath<bool>("loginOk"));
                Assert.Equal("0", lua.GetGlobalString("loginId"));
                Assert.Equal("0", sdk.GetAllActiveOpenIDCpp());
                sdk.BindLauncherAccount();
                Assert.False(lua.GetGlobalPath<bool>("bindOk"));
                // The logout callback's argument is read back as an integer and must be 0. The
                // user id is empty and storage permission is denied.
                sdk.SDKLogOut();
                Assert.Equal(0, lua.GetGlobalPath<int>("logout"));
                Assert.Equal("", sdk.GetUserID());
                Assert.False(sdk.HasStoragePermission());

                // Reporting has to go through without throwing, including the call below with a
                // null key.
                MetaSDKUtil.ReportKVEvent(1, "client_fps", 100202, "fps_avg", "30");
                MetaSDKUtil.ReportKVEvent(1, "client_fps", 100202, null, "30");
                MetaSDKUtil.ReportCustomEvent(2, "ev", 1, new Dictionary<string, string> { ["a"] = "1" });
                // The KV report hands its pooled dictionary back empty.
                Assert.Empty(DictionaryPool<string, string>.Pop(1));

                // WriteFile is an instance method and ReadFile is static. The bytes must
                // round-trip unchanged, and a file that doesn't exist reads as null rather than
                // throwing.
                string file = Path.Combine(Root, "sdk.bak");
                sdk.WriteFile(new byte[] { 1, 2, 3 }, file);
                Assert.Equal(new byte[] { 1, 2, 3 }, MetaSDKUtil.ReadFile(file));
                Assert.Null(MetaSDKUtil.ReadFile(Path.Combine(Root, "none.bak")));
                // Uninit runs while the Lua state still exists, before the finally block tears it
                // down.
                sdk.Uninit();
            }
            finally
            {
                lua.UnInit(true);
            }
        }

        // SDK-2
        [Fact]
        public void HttpDnsResolvesLocalhostToIPv4AndKeepsThePort()
        {
            // HostToIP calls back before it returns, since the result is checked right away.
            // "localhost" maps to the IPv4 loopback address and the ":8080" port is put back on.
            string one = null;
            HttpDnsUtil.HostToIP("localhost:8080", ip => one = ip);
            Assert.Equal("127.0.0.1:8080", one);
            // A 300-character name is longer than any valid DNS host name, which is capped at 253
            // characters. The callback gets the input back unchanged, port included.
            string tooLong = new string('a', 300) + ":80";
            HttpDnsUtil.HostToIP(tooLong, ip => one = ip);
            Assert.Equal(tooLong, one);
            string[] batch = null;
            // Batch results keep the input order. A bare name resolves with no port added, an
            // empty entry stays empty, and an IP literal with a port and the over-long name both
            // pass through as given.
            HttpDnsUtil.HostToIp_BatchSync(new[] { "localhost", "", "127.0.0.1:9", tooLong }, r => batch = r);
            Assert.Equal(new[] { "127.0.0.1", "", "127.0.0.1:9", tooLong }, batch);
        }

        // A stand-in of the notice server on 127.0.0.1: list, detail and resources; "flaky" fails once.
        sealed class NoticeServer : IDisposable
        {
            readonly HttpListener m_Listener = new HttpListener();
            public readonly string Url;
            /// <summary>
            /// Each request is logged as its path, a space, and "key=value" pairs joined by commas
            /// in query order. The SDK-3 assert matches one of these strings exactly.
            /// </summary>
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
            /// <summary>
            /// This is written on the Serve thread-pool task and read from the test thread, hence
            /// the Interlocked increment.
            /// </summary>
            int m_FlakyHits;
            public int FlakyHits => m_FlakyHits;

            public NoticeServer()
            {
                // Binding to port 0 lets the OS choose a free loopback port. The probe is stopped
                // so HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}";
                m_Listener.Prefixes.Add(Url + "/");
                m_Listener.Start();
                // The listener is already started when the constructor returns, so requests made
                // at once are queued rather than refused.
                Task.Run(Serve);
            }

            void Serve()
            {
                while (m_Listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext blocks until a request arrives. Once Dispose closes the listener
                    // it throws, and the loop exits.
                    try { ctx = m_Listener.GetContext(); } catch (Exception) { return; }
                    var q = ctx.Request.QueryString;
                    string path = ctx.Request.Url.AbsolutePath;
                    Requests.Enqueue(path + " " + string.Join(",", q.AllKeys.Select(k => k + "=" + q[k])));
                    int status = 200;
                    byte[] body;
                    // The list echoes the requested language back, and points tab_image plus the
                    // two resources (usage 10001 at /img/listed, usage 20001 at /img/flaky) back
                    // at this server.
                    if (path == "/notice-list")
                        body = Encoding.UTF8.GetBytes("{\"code\":200,\"message\":\"ok\",\"current_time\":0,\"data\":{\"notice_list\":[{\"id\":7,\"language\":\"" + q["language"] +
                            "\",\"title\":\"T\",\"priority\":2,\"auto_show\":true,\"notice_type\":1,\"show_type\":3,\"tab_image\":\"" + Url + "/img/tab\",\"resource_list\":[" +
                            "{\"usage\":10001,\"file_type\":\"image\",\"download_url\":\"" + Url + "/img/listed\"},{\"usage\":20001,\"file_type\":\"image\",\"download_url\":\"" + Url + "/img/flaky\"}]}]}}");
                    else if (path == "/notice-detail")
                        body = Encoding.UTF8.GetBytes("{\"code\":" + (q["id"] == "7" ? 200 : 404) + ",\"data\":{\"id\":7,\"content\":\"<p>Hello <b>world</b> &amp; all</p>\"}}");
                    else if (path == "/img/flaky" && Interlocked.Increment(ref m_FlakyHits) == 1)
                    {
                        status = 500;
                        body = new byte[0];
                    }
                    else
                        body = Encoding.UTF8.GetBytes(path);
                    ctx.Response.StatusCode = status;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }

            /// <summary>
            /// Closing the listener makes the pending GetContext throw, which ends Serve.
            /// </summary>
            public void Dispose() => m_Listener.Close();
        }

        // SDK-3
        [Fact]
        public void VersionNoticeListDetailAndResourcesComeFromTheNoticeServer()
        {
            using var server = new NoticeServer();
            using var client = new HttpClient();
            // The DORBENO manager's part: the util hands it a path, it asks the notice server.
            VersionNoticeUtil.Reset();
            // The request delegate blocks on .Result, so each request finishes before the util's
            // call returns. GetStringAsync throws on a non-success status, such as the flaky 500.
            // That surfaces as an AggregateException, which is reported as a failure with null
            // text.
            VersionNoticeUtil.InitNoticeUtilFromCsharp(null, (path, onComplete, headers, body, key) =>
            {
                string text = null;
                try { text = client.GetStringAsync(server.Url + path).Result; } catch (AggregateException) { }
                onComplete(text != null, text);
            });

            List<VersionNotice> notices = null;
            // The language "zh tw", space included, is passed through to the query as given. The
            // list arrives before ShowNoticeList returns.
            VersionNoticeUtil.ShowNoticeList("zh tw", "1", list => notices = list);
            Assert.Contains("/notice-list notice_type=1,language=zh tw,channel_code=", server.Requests);
            VersionNotice notice = Assert.Single(notices);
            Assert.Equal(7, notice.GetId());
            Assert.True(notice.IsAutoShow());
            // For usage 10001, GetUrl gives the notice's tab_image URL, not the /img/listed entry
            // that carries the same usage. The bytes read at 10001 further down show the same
            // thing.
            Assert.True(notice.GetUrl(10001, out string tab));
            Assert.Equal(server.Url + "/img/tab", tab);

            VersionNotice detailed = null, finished = null;
            var arrived = new List<int>();
            // The detail callback fires at once with the same notice object. In the stored content
            // the outer paragraph turns into a trailing newline, &amp; decodes to &, and the inner
            // <b> tags stay.
            VersionNoticeUtil.ShowNoticeDetail(notice, n => detailed = n, (n, usage) => arrived.Add(usage), n => finished = n);
            Assert.Same(notice, detailed);
            Assert.Equal("Hello <b>world</b> & all\n", notice.GetContent());
            // Resource downloads only advance inside Update, so Update is pumped until the
            // all-done callback fires or the limit of 10 runs out.
            Media.RunUntil(() => { VersionNoticeUtil.Update(); return finished != null; }, 10);
            Assert.Same(notice, finished);
            // The two resources can arrive in either order, so they are sorted before comparing.
            Assert.Equal(new[] { 10001, 20001 }, arrived.OrderBy(u => u));
            Assert.True(notice.GetBytesRes(10001, out byte[] tabBytes));
            Assert.Equal("/img/tab", Encoding.UTF8.GetString(tabBytes));
            // The flaky resource still ends up stored: the first fetch fails with 500 and the
            // second gets the body, so the server counts exactly 2 hits.
            Assert.True(notice.GetBytesRes(20001, out byte[] flaky));
            Assert.Equal("/img/flaky", Encoding.UTF8.GetString(flaky));
            Assert.Equal(2, server.FlakyHits);

            // SaveFile and TryLoadFileByName address the file by name alone, and the bytes must
            // come back unchanged.
            VersionNoticeUtil.SaveFile(flaky, "n7.bin");
            Assert.True(VersionNoticeUtil.TryLoadFileByName("n7.bin", out byte[] saved));
            Assert.Equal(flaky, saved);

            // An all-done callback that opens the notice again runs once, and the second opening ends too.
            int done = 0;
            VersionNoticeUtil.ShowNoticeDetail(notice, null, null, n =>
            {
                // Only the first all-done call reopens the notice. The second opening adds 10, so
                // 11 means both finished and the first ran once.
                if (++done == 1)
                    VersionNoticeUtil.ShowNoticeDetail(notice, null, null, again => done += 10);
            });
            Media.RunUntil(() => { VersionNoticeUtil.Update(); return done >= 11; }, 10);
            // One extra Update after reaching 11 checks that no further all-done call arrives
            // late.
            VersionNoticeUtil.Update();
            Assert.Equal(11, done);

            // A detail answered with an error page instead of JSON ends its opening too.
            VersionNoticeUtil.InitNoticeUtilFromCsharp(null, (path, onComplete, headers, body, key) => onComplete(true, "<html>502 Bad Gateway</html>"));
            VersionNotice failed = null;
            // The replacement delegate answers at once, so the all-done callback for the
            // unparsable reply fires before ShowNoticeDetail returns.
            VersionNoticeUtil.ShowNoticeDetail(notice, null, null, n => failed = n);
            Assert.Same(notice, failed);
        }

        // The next Update after Reset works on emptied tables (it threw on nulled ones).
        [Fact]
        public void VersionNoticeUtilUpdatesAfterReset()
        {
            VersionNoticeUtil.Reset();
            VersionNoticeUtil.Update();
            VersionNoticeUtil.Reset();
        }

        // SDK-4
        [Fact]
        public void EveryHotfixIsRejectedByTheReleasePolicy()
        {
            // Both applying a hotfix by number and requesting one throw SecurityException. The
            // hotfix count stays 0 between Init and Release.
            HotFixManager.Init();
            Assert.Throws<SecurityException>(() => HotFixManager.ApplyHotfix(3));
            Assert.Throws<SecurityException>(() => HotFixManager.RequestHotfix());
            Assert.Equal(0, HotFixManager.HotfixNumber);
            HotFixManager.Release();
        }

        // SDK-5
        [Fact]
        public void DownloadLimitFollowsTheMeasuredSpeed()
        {
            float frameTime = EngineLoop.FrameTime;
            // FrameTime is static and shared by every test, so it is saved here and restored in
            // finally. At 0.25 seconds a frame, four frames make one second.
            EngineLoop.FrameTime = 0.25f;
            try
            {
                var manager = new GlobalDownRateLimiterAsyncManager();
                var limiter = GlobalDownRateLimiter.Instance;
                // The default limit is 20 MiB/s, which is 20,971,520 bytes per second.
                Assert.Equal(20UL * 1024 * 1024, limiter.GetLimitBps());
                limiter.SetLimitBps(2UL * 1024 * 1024);
                // 2,621,440 bytes is 2.5 MiB. Spread over the one second of four frames, that
                // gives DownSpeed 2560 (2,621,440 / 1024). After the tick the limit is 2 MiB plus
                // 1,024,000 bytes.
                limiter.AddDownloadedBytes(2621440, 0);
                EngineLoop.Run(4);
                manager.Tick();
                Assert.Equal(2560f, JobDefine.DownSpeed);
                Assert.Equal(20f, JobDefine.Bandwidth);
                Assert.Equal(2UL * 1024 * 1024 + 1024 * 1000, limiter.GetLimitBps());
                // A stalled second reads 0 and keeps the limit.
                EngineLoop.Run(4);
                manager.Tick();
                Assert.Equal(0f, JobDefine.DownSpeed);
                Assert.Equal(2UL * 1024 * 1024 + 1024 * 1000, limiter.GetLimitBps());
            }
            finally
            {
                EngineLoop.FrameTime = frameTime;
            }
        }

        /// <summary>
        /// The GM client connects to port 8848 on the host taken from GAME_SERVER_HOST.
        /// ReuseAddress lets one test rebind the port right after another has closed it, while the
        /// old socket may still be in TIME_WAIT.
        /// </summary>
        static TcpListener OpenGmPeer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 8848);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// A frame is a 4-byte big-endian length, then a 4-byte big-endian type, then the ASCII
        /// payload. Only the low byte of each is filled, so payloads and types must stay below 256.
        /// Type 8 with an empty payload goes out as 00 00 00 00 00 00 00 08.
        /// </summary>
        static void SendFrame(NetworkStream stream, int type, string payload)
        {
            byte[] data = Encoding.ASCII.GetBytes(payload);
            byte[] frame = new byte[8 + data.Length];
            frame[3] = (byte)data.Length;
            frame[7] = (byte)type;
            data.CopyTo(frame, 8);
            stream.Write(frame, 0, frame.Length);
        }

        static (int type, string payload) ReadFrame(NetworkStream stream)
        {
            byte[] header = ReadExactly(stream, 8);
            // The full 32-bit big-endian values are decoded here, so a client frame of any length
            // is read whole.
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            int type = (header[4] << 24) | (header[5] << 16) | (header[6] << 8) | header[7];
            return (type, Encoding.ASCII.GetString(ReadExactly(stream, length)));
        }

        /// <summary>
        /// A single Read may return fewer bytes than asked for, so it loops until count bytes are
        /// in. A return of 0 means the peer closed, and that becomes EndOfStreamException. The
        /// 5-second ReadTimeout turns a silent client into an IOException instead of a hang.
        /// </summary>
        static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        // SDK-6
        [Fact]
        public async Task GmClientTalksBigEndianFramesWithTheLocalPeer()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
            var listener = OpenGmPeer();
            try
            {
                // The scene is loaded before Initialize, because the type 13 reply later reports
                // its name.
                SceneManager.LoadScene("sc_denglu_001");
                SingletonMonoBehaviour<UT_ConnectGm>.Instance.Initialize();
                using TcpClient peer = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(5));
                NetworkStream stream = peer.GetStream();
                stream.ReadTimeout = 5000;
                // Right after connecting, the client sends type 5 with four NUL characters as
                // payload.
                Assert.Equal((5, "\0\0\0\0"), ReadFrame(stream));

                // After the server sends types 8 and 11, the client's answer is type 12 with
                // "Login".
                SendFrame(stream, 8, "");
                SendFrame(stream, 11, "");
                Assert.Equal((12, "Login"), ReadFrame(stream));
                // Thirty frames run before the status request, so the average FPS in the type 10
                // JSON has samples and begins with 30. The robot count reads "0".
                EngineLoop.Run(30);
                SendFrame(stream, 9, "");
                (int type, string json) = ReadFrame(stream);
                Assert.Equal(10, type);
                Assert.Contains("\"robotNumber\":\"0\"", json);
                Assert.Contains("\"avgFps\":\"30", json);
                // A type 13 request is answered with type 13, and its JSON names the current scene
                // under the key "SceneNam".
                SendFrame(stream, 13, "");
                (type, json) = ReadFrame(stream);
                Assert.Equal(13, type);
                Assert.Contains("\"SceneNam\":\"sc_denglu_001\"", json);
                // A header that arrives split across two reads still makes one whole frame.
                stream.Write(new byte[] { 0, 0 }, 0, 2);
                // The pause makes it likely that the two halves of the empty type 13 header reach
                // the client in separate reads.
                await Task.Delay(400);
                stream.Write(new byte[] { 0, 0, 0, 0, 0, 13 }, 0, 6);
                Assert.Equal(13, ReadFrame(stream).type);

                // A hotfix asked for by the GM server is refused, which ends the client's loop.
                SendFrame(stream, 7, "3");
                Media.RunUntil(() => m_Logs.Any(l => l.StartsWith("receive error") && l.Contains("Hotfix rejected")), 10);
                Assert.Contains(m_Logs, l => l.StartsWith("receive error") && l.Contains("Hotfix rejected"));
                // Quitting the engine loop makes the client send a type 6 frame with "close"
                // before it stops.
                EngineLoop.Quit();
                Assert.Equal((6, "close"), ReadFrame(stream));
            }
            finally
            {
                listener.Stop();
                // The host variable is process-wide, so it is cleared even when an assert fails.
                Environment.SetEnvironmentVariable("GAME_SERVER_HOST", null);
            }
        }

        // The client stops when the peer closes (a zero-byte header read spun forever), or when none listens.
        [Fact]
        public async Task GmClientStopsWhenThePeerCloses()
        {
            // With no GM server listening, the refused connection is logged.
            SingletonMonoBehaviour<UT_ConnectGm>.Instance.Initialize();
            Media.RunUntil(() => m_Logs.Any(l => l.StartsWith("GM connection failed")), 10);
            Assert.Contains(m_Logs, l => l.StartsWith("GM connection failed"));
            var listener = OpenGmPeer();
            try
            {
                SingletonMonoBehaviour<UT_ConnectGm>.Instance.Initialize();
                (await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(5))).Close();
                Media.RunUntil(() => m_Logs.Contains("Connection lost"), 10);
                Assert.Contains("Connection lost", m_Logs);
            }
            finally
            {
                listener.Stop();
            }
        }

        // SDK-7
        [Fact]
        public void IdleReadingsAndSliderProgress()
        {
            // One frame runs before the readings. On this platform there is no battery info, the
            // level reads -1, there is no permission, and the RequestPermission callback answers
            // false before it returns.
            EngineLoop.Run(1);
            Assert.False(LC_OnHookHelper.IsBatteryInfoAvailable());
            Assert.Equal(-1f, LC_OnHookHelper.GetBatteryLevel());
            Assert.False(LC_OnHookHelper.IsCharging());
            Assert.False(LC_OnHookHelper.HasPermission());
            bool? granted = null;
            LC_OnHookHelper.RequestPermission(b => granted = b);
            Assert.False(granted);
            Assert.Equal(0f, LC_OnHookHelper.GetNetworkDelay());
            // Network delay reads 0 and FPS reads 30. MarkLevelLoad only has to go through without
            // throwing.
            Assert.Equal(30, LC_OnHookHelper.GetFPS());
            Singleton<GPMUtil>.Instance.MarkLevelLoad("sc");

            var go = new GameObject("slider");
            var slider = go.AddComponent<OnHookSlider>();
            var custom = go.AddComponent<Image>();
            // Only the image given its own material gets the mask offset. SetProgress(0.4) writes
            // (0, 0.4, 0, 0) into _Mask_Offset2, while the plain image's default material keeps
            // the zero vector.
            custom.material = new Material();
            var plain = new GameObject("plain").AddComponent<Image>();
            slider.imgs = new[] { custom, plain };
            slider.SetProgress(0.4f);
            Assert.Equal(new Vector4(0, 0.4f, 0, 0), custom.material.GetVector("_Mask_Offset2"));
            Assert.Equal(default(Vector4), plain.material.GetVector("_Mask_Offset2"));
        }

        // SDK-8
        [Fact]
        public void SqliteManagerOpensTheDbFilesAndBindsValues()
        {
            // The manager looks for files in the SQLiteDB folder under persistentDataPath. save.db
            // is seeded with one row, and an empty notes.DB with an upper-case extension is
            // written too. Only save.db gets registered.
            string folder = Path.Combine(Application.persistentDataPath, "SQLiteDB");
            Directory.CreateDirectory(folder);
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(folder, "save.db")))
            {
                db.Open();
                using var cmd = db.CreateCommand();
                cmd.CommandText = "CREATE TABLE items (id INTEGER, name TEXT); INSERT INTO items VALUES (1, 'sword');";
                cmd.ExecuteNonQuery();
            }
            File.WriteAllText(Path.Combine(folder, "notes.DB"), "");

            var manager = SingletonMonoBehaviour<SqliteManager>.Instance;
            manager.Init();
            Assert.Equal(new[] { "save.db" }, manager.dbMap.Keys);
            SqliteAccess access = manager.GetDataAccess("save.db");
            // $1 is bound from the trailing argument, here 1L, to select the seeded row.
            Assert.Equal("sword", access.ExecuteQuery("SELECT name FROM items WHERE id = $1", 1L)[0][0]);
            // The quote and SQL text are bound as a plain value. One row is inserted and the table
            // survives, which the COUNT of 2 that follows confirms.
            Assert.Equal(1, access.ExecuteNonQuery("INSERT INTO items VALUES ($1, $2)", 2, "it's'); DROP TABLE items; --"));
            Assert.Equal(2L, access.ExecuteQuery("SELECT COUNT(*) FROM items")[0][0]);
            // A name that isn't registered gives null. AddDB creates the file on disk, and
            // ReleaseDBConnections empties the map.
            Assert.Null(manager.GetDataAccess("none.db"));
            manager.AddDB("new.db");
            Assert.True(File.Exists(Path.Combine(folder, "new.db")));
            manager.ReleaseDBConnections();
            Assert.Empty(manager.dbMap);
            // Microsoft.Data.Sqlite keeps pooled connections, and with them their files, open.
            // Clearing the pools releases the database files.
            SqliteConnection.ClearAllPools();
        }

        // SDK-10
        [Fact]
        public void ClientApiConfigNamesThePlatform()
        {
            // The desktop build reports the platform name "pc".
            Assert.Equal("pc", ClientApiConfig.GetPlatformName());
        }
    }
}
