/*
 * Tests for video playback: a Lua-driven channel manager, a mesh player, an adapter that resolves
 * StreamingAssets paths, a full-screen player with a fade, and an audio bridge that feeds decoder
 * samples to a sound engine. The Media helpers create short clips with ffmpeg, hash them, and add
 * bare mesh objects to act as display targets. Decoding runs on other threads, so the tests wait
 * through Media.RunUntil, which advances engine frames until a condition holds or time runs out.
 * After each wait, extra frames are run to show that start and end callbacks fired only once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using HappyEngine.Base;
using IxdeVio.Base;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Video;
using valrilix.libvlc;
using XLua;
using Xunit;

namespace Game.Tests
{
    // Small media files made with ffmpeg, and frames run until libvlc (on its own threads) has answered.
    static class Media
    {
        public static string Make(string file, string lavfi, string codec)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // -y overwrites an older file, -f lavfi reads the synthetic source named in lavfi, and
            // -t 1 keeps one second; the codec text is inserted as given, so it can hold several
            // options.
            var start = new ProcessStartInfo("ffmpeg", $"-v error -y -f lavfi -i {lavfi} -t 1 {codec} \"{file}\"") { RedirectStandardError = true };
            using (Process p = Process.Start(start))
            {
                p.WaitForExit();
                // A non-zero exit fails the test with ffmpeg's error text as the message.
                Assert.True(p.ExitCode == 0, p.StandardError.ReadToEnd());
            }
            return file;
        }

        // One second of 64x48 test pattern at 25 frames a second.
        public static string Video(string file) => Make(file, "testsrc=size=64x48:rate=25", "-pix_fmt yuv420p -c:v mpeg4");

        /// <summary>
        /// Gives 32 lowercase hex characters with no dashes, the form passed as the checksum to
        /// PlayByChannel.
        /// </summary>
        public static string Md5(string file)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// done is checked before each frame, so a condition that already holds returns true
        /// without running a frame. Otherwise one engine frame runs, then a 5 ms sleep gives the
        /// decoder threads time, until the wall-clock limit passes and false is returned for the
        /// caller to assert on.
        /// </summary>
        public static bool RunUntil(Func<bool> done, double seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    return false;
                EngineLoop.Run(1);
                Thread.Sleep(5);
            }
            return true;
        }

        public static GameObject Quad(string name)
        {
            // Has a MeshRenderer but no mesh; the players only need its renderer and material.
            var go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public class VideoTests : EngineTest
    {
        // VID-1: from Lua, a channel plays a downloaded file: start, then end, once each; a wrong MD5
        // ends at once; an empty batch calls back.
        [Fact]
        public void ChannelPlaysADownloadedFileFromLua()
        {
            // Saved under persistentDataPath/Videos, so the manager can find it by the bare name
            // 'intro.mp4'.
            string file = Media.Video(Path.Combine(Application.persistentDataPath, "Videos", "intro.mp4"));
            VideoManager manager = VideoManager.Instance;
            manager.Init();
            GameObject quad = Media.Quad("screen");
            using (var env = new LuaEnv())
            {
                // The manager and the quad's transform become Lua globals, and the script reaches
                // them as vm and screen.
                env.Global.Set("vm", manager);
                env.Global.Set("screen", quad.transform);
                env.DoString($@"
                    starts, ends, bad, batch = 0, 0, 0, 0
                    vm:SetDisplayTargetToMeshByChannel(0, screen)
                    vm:PlayByChannel(0, 'intro.mp4', '{Media.Md5(file)}', function() starts = starts + 1 end, function() ends = ends + 1 end, false, true)");
                Assert.True(Media.RunUntil(() => env.Global.Get<int>("starts") == 1));
                Assert.True(manager.IsPlayingByChannel(0));
                // The clip was cut to one second with -t 1, which allows a tenth of a second
                // either way.
                Assert.InRange(manager.GetDurationByChannel(0), 0.9, 1.1);
                Assert.True(Media.RunUntil(() => env.Global.Get<int>("ends") == 1));
                // Ten more frames show that neither callback fires again.
                EngineLoop.Run(10);
                Assert.Equal(1, env.Global.Get<int>("starts"));
                Assert.Equal(1, env.Global.Get<int>("ends"));

                // Channel 1 gets a checksum that cannot match the file and no start callback; the
                // batch call gets two empty tables.
                env.DoString(@"vm:PlayByChannel(1, 'intro.mp4', 'ffff', nil, function() bad = bad + 1 end, false, true)
                               vm:DownloadMultipleCdnFiles({}, {}, function() batch = batch + 1 end)");
                // Only three frames run here, so both callbacks have to come almost at once and
                // not after decoding.
                EngineLoop.Run(3);
                Assert.Equal(1, env.Global.Get<int>("bad"));
                Assert.Equal(1, env.Global.Get<int>("batch"));
            }
        }

        // VID-2
        [Fact]
        public void MeshPlayerDecodesFramesIntoItsTexture()
        {
            string file = Media.Video(Path.Combine(Root, "clip.mp4"));
            GameObject quad = Media.Quad("quad");
            var player = quad.AddComponent<MediaPlayerMesh>();
            int starts = 0, stops = 0;
            player.OnPlayEvent.AddListener(() => starts++);
            player.OnStopEvent.AddListener(() => stops++);
            // Play events are counted here; the test later reads the texture from the quad's own
            // material.
            player.SetSource(file, true);
            Assert.True(Media.RunUntil(() => starts == 1));
            Assert.True(Media.RunUntil(() => stops == 1));
            EngineLoop.Run(10);
            Assert.Equal(1, starts);
            Assert.Equal(1, stops);
            var texture = (Texture2D)quad.GetComponent<MeshRenderer>().material.mainTexture;
            Assert.Equal(1280 * 720, texture.GetPixels().Length);
            // At least one pixel with r+g+b above 0.5 shows that test-pattern frames, and not a
            // blank texture, reached the texture.
            Assert.Contains(texture.GetPixels(), c => c.r + c.g + c.b > 0.5f);
        }

        // VID-3: the adapter ends at once without a display target, and copies a StreamingAssets file
        // before playing it on the mesh.
        [Fact]
        public void AdapterResolvesStreamingAssetsBeforePlaying()
        {
            Media.Video(Path.Combine(Application.streamingAssetsPath, "cg", "a.mp4"));
            var adapter = new GameObject("adapter").AddComponent<AndroidMediaPlayerAdapter>();
            int starts = 0, ends = 0;
            adapter.SetCompatCallbacks(() => starts++, () => ends++);
            // No frames run before the assert, so with no display target the end callback must run
            // inside OpenMedia.
            adapter.OpenMedia("cg/a.mp4", true, false, PlayerPathType.RelativeToStreamingAssetsFolder);
            Assert.Equal(1, ends);
            adapter.SetDisplayTargetToMesh(Media.Quad("quad").transform);
            adapter.OpenMedia("cg/a.mp4", true, false, PlayerPathType.RelativeToStreamingAssetsFolder);
            Assert.True(Media.RunUntil(() => starts == 1));
            // The copy keeps the same relative path, moved from StreamingAssets to
            // persistentDataPath.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "cg", "a.mp4")));
            Assert.True(adapter.IsPlaying());
            adapter.StopMedia();
            // The count reaches 2 because the first end came from the call that had no target.
            Assert.True(Media.RunUntil(() => ends == 2));

            // An Android view, the mesh, then the same view again: the view's events still arrive.
            Transform view = new GameObject("view").AddComponent<MediaPlayerAndroid>().transform;
            adapter.SetDisplayTarget(view);
            adapter.SetDisplayTargetToMesh(GameObject.Find("quad").transform);
            adapter.SetDisplayTarget(view);
            adapter.OpenMedia("cg/a.mp4", true, false, PlayerPathType.RelativeToStreamingAssetsFolder);
            // Counts go on from the first part: this play is the second start, and its stop is the
            // third end.
            Assert.True(Media.RunUntil(() => starts == 2));
            adapter.StopMedia();
            Assert.True(Media.RunUntil(() => ends == 3));
        }

        // VID-3: the full-screen player fades in from 0 and calls its end action once.
        [Fact]
        public void FullScreenPlayerFadesInAndEndsOnce()
        {
            string asset = Path.Combine(Application.streamingAssetsPath, "video", "intro.prefab");
            Directory.CreateDirectory(Path.GetDirectoryName(asset));
            // An empty asset file is enough for the resource manager to find the name
            // 'intro.prefab'.
            File.WriteAllText(asset, "");
            HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager.Instance.Init();
            // This camera must be enabled again once the video has ended.
            LC_WorldManager.Instance.m_kMainCamera = new GameObject("main").AddComponent<UnityEngine.Camera>();
            var go = new GameObject("fullscreen");
            var video = go.AddComponent<VideoPlayer>();
            video.targetCamera = new GameObject("videoCam").AddComponent<UnityEngine.Camera>();
            var player = go.AddComponent<VD_VideoPlayer>();
            player.m_kVideoPlayer = video;
            int ends = 0;
            EngineLoop.Run(1);
            player.PlayVideo("intro.prefab", () => ends++);
            // Loading is asynchronous: each frame pumps the resource manager and the load
            // callbacks, with at most five tries before the player has to be enabled.
            for (int i = 0; i < 5 && !player.enabled; i++)
            {
                EngineLoop.Run(1);
                HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager.Instance.Update(Time.deltaTime);
                UT_ResourceLoadManager.RunProcessObjectCallBack();
            }
            Assert.True(player.enabled);
            EngineLoop.Run(30);
            // After 30 frames the fade that starts at 0 should be about halfway.
            Assert.InRange(video.targetCameraAlpha, 0.4f, 0.6f);
            // The decoder reaches the clip's end.
            var end = (VideoPlayer.EventHandler)typeof(VideoPlayer).GetField("loopPointReached", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(video);
            // The private loopPointReached delegate is called directly, so every handler the
            // player added runs as it would at a real clip end.
            end(video);
            Assert.Equal(1, ends);
            // Ninety more frames let the fade-out finish; the player turns itself off and gives
            // the main camera back.
            EngineLoop.Run(90);
            Assert.Equal(1, ends);
            Assert.False(player.enabled);
            Assert.True(LC_WorldManager.Instance.m_kMainCamera.enabled);

            // An end action that plays the next video: that video loads and ends with its own action.
            int nextEnds = 0;
            player.PlayVideo("intro.prefab", () => player.PlayVideo("intro.prefab", () => nextEnds++));
            // The first pass ends the outer video, whose action calls PlayVideo again; the second
            // pass waits for that load and ends it, so only the inner action counts.
            for (int played = 0; played < 2; played++)
            {
                for (int i = 0; i < 5 && !player.enabled; i++)
                {
                    EngineLoop.Run(1);
                    HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager.Instance.Update(Time.deltaTime);
                    UT_ResourceLoadManager.RunProcessObjectCallBack();
                }
                Assert.True(player.enabled);
                end(video);
            }
            Assert.Equal(1, nextEnds);
        }

        // The platform decoder's audio: a ramp 0, 1, 2, ... interleaved over two channels.
        class RampAudio : IMediaControl
        {
            /// <summary>
            /// The counter keeps going across calls, so each value is its position in the whole
            /// interleaved stream.
            /// </summary>
            int m_Next;
            public int GetAudioChannelCount() => 2;
            public int GetAudioBufferedSampleCount() => 4000;
            /// <summary>
            /// Fills sampleCount floats whatever channelCount is; the first 512-value grab gives
            /// 0..511, with even values for channel 0 and odd ones for channel 1.
            /// </summary>
            public int GrabAudio(float[] buffer, int sampleCount, int channelCount)
            {
                for (int i = 0; i < sampleCount; i++)
                    buffer[i] = m_Next++;
                return sampleCount;
            }
            public bool IsPlaying() => true;
        }

        // VID-4: the sample rate comes from the MP4's audio entry; the ring buffer gives each channel
        // its own samples in order, block after block.
        [Fact]
        public void BridgeReadsTheSampleRateAndDeliversFramesInOrder()
        {
            // One second of a 440 Hz tone at 22050 Hz in AAC, so the rate can only come from the
            // file's audio entry.
            string file = Media.Make(Path.Combine(Root, "tone.mp4"), "sine=frequency=440:sample_rate=22050", "-c:a aac");
            var media = new GameObject("media").AddComponent<MediaPlayer>();
            media.MediaPath = new MediaPath(file);
            media.Control = new RampAudio();
            var bridge = media.gameObject.AddComponent<AVProWwiseBridge>();
            bridge.StartBridge(media);
            // No sound engine runs here: the event does not start and the video keeps its own sound.
            Assert.False(media.AudioMuted);
            FieldInfo Field(string name) => typeof(AVProWwiseBridge).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(22050, Field("sampleRate").GetValue(bridge));

            // The test pulls as Wwise would: the format first, then each channel's block in turn.
            Field("mediaPlayer").SetValue(bridge, media);
            // isRunning and mediaPlayer are set directly so the callbacks work with no sound
            // engine.
            Field("isRunning").SetValue(bridge, true);
            MethodInfo Method(string name) => typeof(AVProWwiseBridge).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            var format = new AkAudioFormat();
            Method("OnAudioFormat").Invoke(bridge, new object[] { 1u, format });
            Assert.Equal(22050u, format.uSampleRate);
            Assert.Equal(2u, format.GetNumChannels());
            // Each block is one 512-value grab split into two 256-sample channels. For example,
            // block 1, channel 1, n = 3 expects 512 + 6 + 1 = 519.
            for (int block = 0; block < 3; block++)
                for (uint channel = 0; channel < 2; channel++)
                {
                    var samples = new float[256];
                    Assert.True((bool)Method("OnAudioSamples").Invoke(bridge, new object[] { 1u, channel, samples }));
                    for (int n = 0; n < samples.Length; n++)
                        Assert.Equal(block * 512 + n * 2 + channel, samples[n]);
                }
        }
    }
}
