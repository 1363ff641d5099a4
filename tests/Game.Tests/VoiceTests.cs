using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GME;
using Obf_l;
using VoiceChat;
using Xunit;

namespace Game.Tests
{
    // Voice chat over the gmesdk stand-in: the main context is one per process, so each test
    // initialises it, and leaves its room and uninitialises it at the end.
    public class VoiceTests : EngineTest
    {
        [DllImport("gmesdk", EntryPoint = "GMEStandIn_SetDevices")]
        static extern void SetDevices(int speakers, string list);

        readonly Obf_VD m_Context = Obf_VD.Obf_nnA();

        public VoiceTests() => Assert.Equal(0, m_Context.Obf_LeD("1400000000", "user1"));

        public override void Dispose()
        {
            m_Context.Obf_seD();
            m_Context.Obf_MeD();
            m_Context.Obf_JeD();
            SetDevices(0, "");
            base.Dispose();
        }

        // VOI-1: enter a room; the enter event comes back through the native event dispatch on Poll,
        // its JSON parsed into result and error text.
        [Fact]
        public void EnterRoomRaisesTheEnterEventOnPoll()
        {
            var got = new List<string>();
            RoomExitCallback onEnter = (result, info) => got.Add(result + ":" + info);
            m_Context.Obf_a += onEnter;
            Assert.Equal(0, m_Context.Obf_ReD("room7", ITMGRoomType.ITMG_ROOM_TYPE_STANDARD, ""));
            Assert.Empty(got);
            m_Context.Obf_JeD();
            m_Context.Obf_a -= onEnter;
            Assert.Equal(new[] { "0:" }, got);
            Assert.True(m_Context.Obf_reD());
            Assert.Equal("room7", m_Context.Obf_SeD().GetQualityTips());
        }

        // VOI-1: music progress from its JSON reaches subscribers as (id, duration, progress), the
        // order SoundProgressCallback declares (Obf_PD used to pass progress before duration).
        [Fact]
        public void MusicProgressArrivesInTheDeclaredOrder()
        {
            IntPtr handle = ((Obf_RD)m_Context).Obf_bnA();
            long[] got = null;
            SoundProgressCallback onProgress = (id, duration, progress) => got = new[] { id, duration, progress };
            m_Context.Obf_veD().Obf_A += onProgress;
            Obf_rD.Obf_nMA(handle, 1088, "{\"sound_id\":7,\"process_ms\":1500,\"duration_ms\":3000}");
            m_Context.Obf_veD().Obf_A -= onProgress;
            Assert.Equal(new long[] { 7, 3000, 1500 }, got);
        }

        // VOI-1: network quality JSON becomes the local record and one record per remote user;
        // an unknown handle or bad JSON drops the event.
        [Fact]
        public void NetworkQualityParsesIntoRecords()
        {
            IntPtr handle = ((Obf_RD)m_Context).Obf_bnA();
            JitterBufferParam local = null;
            List<JitterBufferParam> remote = null;
            NetworkQualityCallback onQuality = (l, r) => { local = l; remote = r; };
            m_Context.Obf_d += onQuality;
            Obf_rD.Obf_nMA(IntPtr.Zero, 1021, "{\"local\":{\"quality\":1},\"remote\":[]}");
            Obf_rD.Obf_nMA(handle, 1021, "{not json");
            Assert.Null(local);
            Obf_rD.Obf_nMA(handle, 1021, "{\"local\":{\"quality\":2,\"rtt\":40,\"up_loss\":1,\"down_loss\":3},\"remote\":[{\"user_id\":\"u2\",\"quality\":4,\"rtt\":90,\"up_loss\":5,\"down_loss\":6}]}");
            m_Context.Obf_d -= onQuality;
            Assert.Equal(ITMG_NETWORK_QUALITY.ITMG_NETWORK_QUALITY_GOOD, local.NetworkQuality);
            Assert.Equal(40, local.MaxDelay);
            Assert.Equal("u2", remote[0].DeviceName);
            Assert.Equal(ITMG_NETWORK_QUALITY.ITMG_NETWORK_QUALITY_BAD, remote[0].NetworkQuality);
            Assert.Equal(6, remote[0].Option);
        }

        // VOI-1: a sub-context enters the handle registry when it is initialised, so its own events
        // reach it and not the main context.
        [Fact]
        public void SubContextReceivesItsOwnEvents()
        {
            Obf_VD sub = m_Context.Obf_IeD();
            int subEnters = 0, mainEnters = 0;
            RoomExitCallback onSub = (r, e) => subEnters++, onMain = (r, e) => mainEnters++;
            sub.Obf_a += onSub;
            m_Context.Obf_a += onMain;
            Assert.Equal(0, sub.Obf_LeD("1400000000", "user2"));
            Assert.Equal(0, sub.Obf_ReD("room8", ITMGRoomType.ITMG_ROOM_TYPE_FLUENCY, ""));
            sub.Obf_JeD();
            m_Context.Obf_JeD();
            m_Context.Obf_a -= onMain;
            m_Context.Obf_jeD(sub);
            Assert.Equal(1, subEnters);
            Assert.Equal(0, mainEnters);
            Assert.Null(Obf_RD.Obf_BnA(((Obf_RD)sub).Obf_bnA()));
        }

        // VOI-2: the device list ("id$name~id$name") parses into devices; a count that does not
        // match the list is refused; the selected device is read back.
        [Fact]
        public void MicListParsesIntoDevices()
        {
            Obf_UD audio = m_Context.Obf_UeD();
            Assert.Equal(-1, audio.Obf_eDD(out List<Device> none, audio.Obf_DDD()));
            SetDevices(0, "m1$USB Mic~m2$Headset");
            Assert.Equal(0, audio.Obf_eDD(out List<Device> mics, audio.Obf_DDD()));
            Assert.Equal(new[] { "m1:USB Mic", "m2:Headset" }, mics.ConvertAll(d => d.DeviceId + ":" + d.DeviceName));
            Assert.Equal(-1, audio.Obf_eDD(out _, 3));
            Assert.Equal(0, audio.Obf_EDD("m2"));
            Assert.Equal(0, audio.Obf_fDD(out Device current));
            Assert.Equal("Headset", current.DeviceName);
            Assert.Equal(0, audio.Obf_WdD(true));
            Assert.Equal(1, audio.Obf_xdD());
        }

        // VOI-2: PTT record -> stop -> upload -> play raises record, upload and play events in order;
        // speech-to-text answers "not available" from the stand-in.
        [Fact]
        public void PttFlowRaisesItsEventsInOrder()
        {
            VoiceMessageBase ptt = VoiceMessageBase.GetInstance();
            string file = Path.Combine(Root, "msg.silk");
            var got = new List<string>();
            RecordCompleteCallback onRecord = (code, path) => got.Add("record " + code + " " + path);
            StreamUploadCallback onUpload = (code, path, id) => got.Add("upload " + code + " " + id);
            PlayFileCallback onPlay = (code, path) => got.Add("play " + code + " " + path);
            ptt.UploadFileCompleted += onRecord;
            ptt.DownloadFileCompleted += onUpload;
            ptt.SpeechToTextCompleted += onPlay;
            Assert.Equal(0, ptt.StartRecording(file));
            Assert.Equal(0, ptt.StopRecording());
            m_Context.Obf_JeD();
            Assert.Equal(0, ptt.UploadRecordedFile(file));
            m_Context.Obf_JeD();
            Assert.Equal(0, ptt.PlayRecordedFile(file));
            m_Context.Obf_JeD();
            ptt.UploadFileCompleted -= onRecord;
            ptt.DownloadFileCompleted -= onUpload;
            ptt.SpeechToTextCompleted -= onPlay;
            Assert.Equal(new[] { "record 0 " + file, "upload 0 " + file, "play 0 " + file }, got);
            Assert.Equal(1, ptt.SpeechToText(file, "cmn-Hans-CN"));
        }
    }
}
