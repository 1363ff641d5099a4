/*
 * Checks protobuf message classes and the chat network path. Schemas are filled field by field and
 * compared after round trips through bytes and JSON, and the chat manager is driven from Lua with
 * replies gathered in a Lua table. StartFromLua initializes NW_ChatNetworkManager, logs in and
 * defines send and onReply in Lua. Send serializes a request into that send. Pump advances
 * VoiceCallAdapter and the chat manager frame by frame, then drains the Lua got table into C#
 * tuples. Dispose uninitializes the manager before closing the Lua environment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using HappyEngine.Base;
using NetworkLib;
using Obf_CA;
using Obf_cA;
using XLua;
using Xunit;

namespace Game.Tests
{
    public class ProtoTests : EngineTest
    {
        /// <summary>
        /// One Lua environment per test instance, shared by StartFromLua, Send and Pump.
        /// </summary>
        readonly LuaEnv m_Env = new LuaEnv();

        public override void Dispose()
        {
            // Runs before m_Env is disposed, since send handed the manager onReply and acc from
            // that environment.
            NW_ChatNetworkManager.Instance.Uninit();
            m_Env.Dispose();
            base.Dispose();
        }

        // Called from the Lua callback: the payload is only valid while it runs.
        public static byte[] Copy(double address, int length)
        {
            // The address arrives as a Lua number and is cast to long. A zero length skips
            // Marshal.Copy and returns an empty array.
            var bytes = new byte[length];
            if (length > 0)
                Marshal.Copy(new IntPtr((long)address), bytes, 0, length);
            return bytes;
        }

        // Sets every field of every message of a file, then checks that bytes and JSON round-trip.
        static void RoundTripEveryMessage(FileDescriptor file, int count)
        {
            // The count covers all message types, but only those with a CLR type are filled and
            // checked.
            Assert.Equal(count, file.MessageTypes.Count);
            foreach (var type in file.MessageTypes.Where(t => t.ClrType != null))
            {
                var message = (IMessage)Activator.CreateInstance(type.ClrType);
                foreach (var field in type.Fields.InDeclarationOrder())
                {
                    // Each field gets a fixed value by type: field 3 gets "s3", 303 or -3. UInt64
                    // gets 2^40, which needs more than 32 bits. A message field gets an empty
                    // instance. Any other field type throws with the field's name, failing the
                    // test.
                    object value = field.FieldType switch
                    {
                        FieldType.String => "s" + field.FieldNumber,
                        FieldType.Bool => true,
                        FieldType.UInt32 => (uint)(300 + field.FieldNumber),
                        FieldType.UInt64 => (ulong)(1UL << 40),
                        FieldType.Int32 => -field.FieldNumber,
                        FieldType.Float => 0.5f,
                        FieldType.Message => Activator.CreateInstance(field.MessageType.ClrType),
                        _ => throw new InvalidOperationException(field.FullName)
                    };
                    // A repeated field gets one element added to its existing list; a singular
                    // field is set.
                    if (field.IsRepeated)
                        ((IList)field.Accessor.GetValue(message)).Add(value);
                    else
                        field.Accessor.SetValue(message, value);
                }
                byte[] bytes = message.ToByteArray();
                // The serialized length must match CalculateSize before parsing back.
                Assert.Equal(bytes.Length, message.CalculateSize());
                IMessage back = type.Parser.ParseFrom(bytes);
                Assert.Equal(message, back);
                Assert.Equal(message, type.Parser.ParseJson(JsonFormatter.Default.Format(message)));
            }
        }

        // PB-1
        [Fact]
        public void ObfuscatedMessageFamiliesRoundTrip()
        {
            // 0x10 is the tag for field 2 as a varint, followed by the value 5.
            Assert.Equal(new byte[] { 0x10, 0x05 }, new Obf_BA.SnowballWinInfoReq { Stage = 5 }.ToByteArray());
            Assert.Equal("{ \"stage\": 5 }", new Obf_BA.SnowballWinInfoReq { Stage = 5 }.ToString());
            // The nested messages' fields are not in the code: they travel as unknown fields.
            var user = Obf_BA.Obf_Qh.Obf_a.ParseFrom(new byte[] { 0x08, 0x07, 0x12, 0x01, 0x41 });
            var room = new Obf_BA.Obf_gH { Obf_B = true, Obf_c = "r1", Obf_e = 3 };
            room.Obf_d.Add(user);
            room.Obf_D.Add(new Obf_BA.Obf_rh());
            var back = Obf_BA.Obf_gH.Obf_a.ParseFrom(room.ToByteArray());
            Assert.Equal(room, back);
            // The unknown fields survive the round trip byte for byte.
            Assert.Equal(new byte[] { 0x08, 0x07, 0x12, 0x01, 0x41 }, back.Obf_d[0].ToByteArray());
            Assert.Equal("Obf_FH", Obf_BA.Obf_FH.Obf_A.Name);
            RoundTripEveryMessage(Obf_BA.Obf_qh.Obf_a, 34);
            RoundTripEveryMessage(Obf_HH.Descriptor, 40);
            Assert.Same(typeof(Obf_VH), Obf_HH.Obf_a.MessageTypes[27].ClrType);
        }

        // PB-2
        [Fact]
        public void ReflectedSchemasBuildAndRoundTrip()
        {
            RoundTripEveryMessage(ChatProto.ChatProtoReflection.Descriptor, 34);
            RoundTripEveryMessage(Tencent.IM.TencentIMReflection.Descriptor, 40);
            RoundTripEveryMessage(SceneStream.SceneStreamReflection.Descriptor, 2);
            Assert.Equal("YM.IM.JoinMultiChannelRequest", ChatProto.JoinChannelsRequest.Descriptor.FullName);
            // 0x0a is the tag for field 1 as length-delimited, then length 1 and the byte for "a".
            Assert.Equal(new byte[] { 0x0a, 0x01, 0x61 }, new Tencent.IM.JoinChannelRequest { ChannelId = "a" }.ToByteArray());
        }

        // Replies the adapter pumped to Lua: (msgId, payload, code) in arrival order.
        List<(uint id, byte[] payload, int code)> Pump(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                // Each frame pumps the adapter and then the chat manager.
                Singleton<VoiceCallAdapter>.Instance.Obf_ZyC();
                NW_ChatNetworkManager.Instance.Obf_kXC();
            }
            var replies = new List<(uint, byte[], int)>();
            var got = m_Env.Global.Get<LuaTable>("got");
            for (int i = 1; i <= got.Length; i++)
            {
                var r = got.Get<int, LuaTable>(i);
                // Lua numbers come back as doubles and are cast. The payload is the array Copy
                // made inside onReply.
                replies.Add(((uint)r.Get<int, double>(1), r.Get<int, byte[]>(2), (int)r.Get<int, double>(3)));
            }
            // Emptied so the next Pump returns only newer replies.
            m_Env.DoString("got = {}");
            return replies;
        }

        Obf_ei StartFromLua()
        {
            LuaArrAccessAPI.Register(m_Env.L);
            // onReply reads arr as message id, payload length, payload address and code. The login
            // as u1 is what the sent-message reply later reports as sender.
            m_Env.DoString(@"
                got = {}
                arr = {0, 0, 0, 0} acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)
                chat = CS.NetworkLib.NW_ChatNetworkManager.Instance:Init(1400000001)
                chat:Obf_JkD('u1', 'sig')
                function onReply() got[#got + 1] = { arr[1], CS.Game.Tests.ProtoTests.Copy(arr[3], arr[2]), arr[4] } end
                function send(id, bytes) chat:Obf_kkD(id, bytes, onReply, acc) end");
            return NW_ChatNetworkManager.Instance.Adapter;
        }

        void Send(uint id, IMessage request)
        {
            // The bytes travel through the Lua global req, while the id is written into the Lua
            // source.
            m_Env.Global.Set("req", request.ToByteArray());
            m_Env.DoString($"send({id}, req)");
        }

        // CHAT-1
        [Fact]
        public void AdapterLogsInSendsTextAndPumpsRepliesToLua()
        {
            StartFromLua();
            Send(0, new Obf_nH { Obf_B = "world" });
            Send(3, new Obf_qH { Obf_B = "world", Obf_c = 2, Obf_C = "hello" });
            var replies = Pump(2);
            Assert.True(NW_ChatNetworkManager.Instance.IsLoggedIn);
            // The two requests give three replies: answers to 0 and 3, then an id 4 reply carrying
            // the sent text.
            Assert.Equal(new uint[] { 0, 3, 4 }, replies.Select(r => r.id));
            Assert.Equal("world", Obf_NH.Obf_a.ParseFrom(replies[0].payload).Obf_c);
            var sent = Obf_QH.Obf_a.ParseFrom(replies[1].payload);
            Assert.True(sent.Obf_B);
            Assert.Equal(("u1", "world", "hello"), (sent.Obf_c.Obf_c, sent.Obf_c.Obf_C, sent.Obf_c.Obf_D));
            Assert.Equal("hello", Obf_kH.Obf_a.ParseFrom(replies[2].payload).Obf_B.Obf_D);
            Send(2, new Obf_pH());
            Assert.Equal(new[] { "world" }, Obf_PH.Obf_a.ParseFrom(Pump(1).Single().payload).Obf_c);
        }

        // CHAT-1: the recording's end (registered by Obf_fyC) sends it; playing reports its end.
        [Fact]
        public void RecordingIsSentAndPlaybackReported()
        {
            StartFromLua();
            // One frame runs before the sends, and whatever it delivers is dropped.
            Pump(1);
            Send(5, new Obf_sH { Obf_B = "world", Obf_c = 2 });
            Send(6, new Obf_pH());
            var replies = Pump(2);
            // Message 6 is answered twice, and the id 10 reply names a file that exists.
            Assert.Equal(new uint[] { 5, 6, 6, 10 }, replies.Select(r => r.id));
            string file = Obf_KH.Obf_a.ParseFrom(replies[3].payload).Obf_B.Obf_D;
            Assert.True(File.Exists(file));
            Send(8, new Obf_vH { Obf_B = file });
            replies = Pump(2);
            Assert.Equal(8u, replies.Single().id);
            // Playing that file gives a single reply 8, parsed as Obf_VH with IsSync set.
            Assert.True(Obf_VH.Parser.ParseFrom(replies[0].payload).IsSync);
        }

        // CHAT-1: history is paged; an audio whose download fails is left out and does not hold
        // back the next request.
        [Fact]
        public void HistoryDropsFailedDownloadsAndAnswersLaterRequests()
        {
            StartFromLua();
            string audio = Path.Combine(Root, "a.ogg");
            File.WriteAllBytes(audio, new byte[4]);
            Send(13, new Obf_bi { Obf_B = audio, Obf_c = "world", Obf_C = 2 });
            for (int i = 0; i < 7; i++)
                Send(3, new Obf_qH { Obf_B = "world", Obf_c = 2, Obf_C = "t" + i });
            Pump(4);
            // The audio is deleted after the sends are pumped, so fetching it for the history
            // fails.
            File.Delete(audio);
            Send(11, new Obf_zH { Obf_B = "world", Obf_c = 2 });
            // Seven texts t0 to t6 were sent. The first request returns all seven with no audio;
            // the one with Obf_d = 3 returns the newest three, t6, t5, t4.
            Send(11, new Obf_zH { Obf_B = "world", Obf_c = 2, Obf_d = 3 });
            var replies = Pump(4).Where(r => r.id == 11).Select(r => Obf_ZH.Obf_a.ParseFrom(r.payload)).ToList();
            Assert.Equal(2, replies.Count);
            Assert.Equal(7, replies[0].Obf_d.Count);
            Assert.Empty(replies[0].Obf_D);
            Assert.Equal(new[] { "t6", "t5", "t4" }, replies[1].Obf_d.Select(m => m.Obf_D));
        }

        // CHAT-1 cache trim: files past 7 days go, then the oldest until 500 MiB remain; the total
        // counts only the files the age pass left.
        [Fact]
        public void CacheTrimKeepsTheNewestWithinTheCap()
        {
            var adapter = StartFromLua();
            string dir = Path.Combine(Root, "cache");
            Directory.CreateDirectory(dir);
            string Make(string name, long size, int daysOld)
            {
                string path = Path.Combine(dir, name);
                using (var f = File.Create(path))
                    f.SetLength(size);
                // The last write time sets each file's age.
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysOld));
                return path;
            }
            // old.ogg (8 days) goes by age. That leaves a.ogg and b.ogg at 300 MiB each, 600 MiB
            // in all, so the older a.ogg goes and 300 MiB remain.
            string old = Make("old.ogg", 10, 8), older = Make("a.ogg", 300L << 20, 2), newer = Make("b.ogg", 300L << 20, 1);
            adapter.Obf_OyC(dir);
            Assert.False(File.Exists(old));
            Assert.False(File.Exists(older));
            Assert.True(File.Exists(newer));
        }
    }
}
