using System.IO;
using IxdeVio.Base;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using XLua;
using Xunit;

namespace Game.Tests
{
    // The timeline pieces that play through VideoManager, with a video ffmpeg makes in the download cache.
    public class TimelineVideoTests : EngineTest
    {
        static readonly int Alpha = Shader.PropertyToID("_Alpha");
        readonly LuaEnv m_Env = new LuaEnv();
        readonly string m_Md5;

        public TimelineVideoTests()
        {
            m_Md5 = Media.Md5(Media.Video(Path.Combine(Application.persistentDataPath, "Videos", "intro.mp4")));
            VideoManager.Instance.Init();
        }

        public override void Dispose()
        {
            LA_LuaBridge.Instance.GetConfigEntry = null;
            base.Dispose();
            m_Env.Dispose();
        }

        static TimelineAsset Timeline<TTrack, TClip>(double duration, out TClip clip) where TTrack : TrackAsset, new() where TClip : PlayableAsset
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            TimelineClip c = timeline.CreateTrack<TTrack>("Track").CreateClip<TClip>();
            c.start = 0;
            c.duration = duration;
            clip = (TClip)c.asset;
            return timeline;
        }

        // TL-5: the director holds at the clip, with the quad hidden, until channel 0 has started the
        // video from the configured "file;md5"; then both go on.
        [Fact]
        public void VideoTrackHoldsTheDirectorUntilTheVideoStarts()
        {
            LA_LuaBridge.Instance.GetConfigEntry = (table, id) =>
            {
                if (table != "m_kCFG_VideoConfig" || id != 7)
                    return null;
                LuaTable entry = m_Env.NewTable();
                entry.Set("_kVideo", "intro.mp4;" + m_Md5 + "|other.mp4;0");
                return entry;
            };
            TimelineAsset timeline = Timeline<TL_TrackVideo, TL_ClipVideo>(3, out TL_ClipVideo clip);
            clip.m_iVideoId = 7;
            GameObject quad = Media.Quad("quad");
            var director = new GameObject("Director").AddComponent<PlayableDirector>();
            director.playableAsset = timeline;
            director.SetGenericBinding(System.Linq.Enumerable.First(timeline.GetOutputTracks()), quad);
            var renderer = quad.GetComponent<MeshRenderer>();

            // The first frame enters the clip and hides the quad; however fast the video then starts,
            // the director has not moved on past the clip's start while the quad was hidden.
            EngineLoop.Run(1);
            Assert.True(Media.RunUntil(() => renderer.enabled));
            double held = director.time;
            Assert.True(VideoManager.Instance.IsPlayingByChannel(0));
            Assert.True(held < 0.2);
            EngineLoop.Run(10);
            Assert.True(director.time > held + 0.2);
        }

        // TL-8: the scaffold repairs the creator scene once; its manager calls back at the timeline's
        // end, fades the roles not in focus, and plays a video on the Main channel.
        [Fact]
        public void RoleSelectSceneIsRepairedAndItsManagerRuns()
        {
            SceneManager.LoadScene("sc_creator_002", LoadSceneMode.Additive);
            Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
            Assert.True(CreatorSceneScaffold.Ensure(scene) > 0);
            Assert.Equal(0, CreatorSceneScaffold.Ensure(scene));

            GameObject managerGo = System.Array.Find(scene.GetRootGameObjects(), g => g.name == "CreateOrSelectRoleManager");
            var manager = managerGo.GetComponent<LC_CreateOrSelectRoleManager>();
            Transform roles = manager.selectRoleNodeGameObject.transform;
            // The select root is made hidden; the game shows it with the select screen.
            roles.parent.gameObject.SetActive(true);
            for (int i = 0; i < roles.childCount; i++)
                roles.GetChild(i).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Role"));

            TimelineAsset timeline = Timeline<TL_TrackTimeDilation, TL_ClipTimeDilation>(0.5, out TL_ClipTimeDilation dilation);
            dilation.targetTimeScale = 1f;
            dilation.timeScaleCurve = AnimationCurve.Linear(0, 1, 1, 1);
            var timelineGo = new GameObject("Select_Timeline");
            timelineGo.AddComponent<PlayableDirector>().playableAsset = timeline;
            int done = 0;
            manager.PlayTimeline(timelineGo, () => done++);
            manager.BeginRoleSelectFocusFade(2, 1f);
            EngineLoop.Run(15);
            Assert.Equal(0, done);
            Assert.Equal(0.5f, roles.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.GetFloat(Alpha), 1);
            Assert.False(roles.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial.HasProperty(Alpha));
            EngineLoop.Run(30);
            Assert.Equal(1, done);
            Assert.Equal(0f, roles.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.GetFloat(Alpha));

            int starts = 0, ends = 0;
            manager.PlayVideo(managerGo.transform.Find("VideoScreen").gameObject);
            manager.PlayVideoExtend("intro.mp4", m_Md5, () => starts++, () => ends++);
            Assert.True(Media.RunUntil(() => starts == 1));
            Assert.True(VideoManager.Instance.IsPlaying());
            manager.StopVideo();
            Assert.True(Media.RunUntil(() => !VideoManager.Instance.IsPlaying()));
            EngineLoop.Run(5);
            Assert.Equal(0, ends);
        }
    }
}
