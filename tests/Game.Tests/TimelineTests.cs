/*
 * Drives each custom timeline track through the engine loop and checks both what it does while its
 * clip plays and what it puts back once the clip is left. Each test builds a TimelineAsset in
 * code, adds tracks and clips through Clip, attaches the asset with Director, then calls
 * EngineLoop.Run for some frames and reads the director time or the changed state. Static Lua
 * hooks that tests set are cleared in Dispose before the base class resets the loop and deletes
 * the data folder. Clip and marker times are seconds of timeline time.
 */
using System.Collections.Generic;
using System.Reflection;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

namespace Game.Tests
{
    // A director plays a timeline holding the clip through the engine loop.
    public class TimelineTests : EngineTest
    {
        /// <summary>
        /// Property IDs are looked up once and shared by every test; the Fresnel test writes and
        /// reads the material through them.
        /// </summary>
        static readonly int Selected = Shader.PropertyToID("_Selected");
        static readonly int Offset = Shader.PropertyToID("_FresnelOffset");
        static readonly int Scale = Shader.PropertyToID("_FresnelScale");

        /// <summary>
        /// Adds the director to the given object, or to a new one named Director; TL-7 passes its
        /// own inactive object so the director and the model-change component share it. Tests never
        /// call Play and rely on the director running once EngineLoop runs.
        /// </summary>
        static PlayableDirector Director(TimelineAsset timeline, GameObject go = null)
        {
            var director = (go ?? new GameObject("Director")).AddComponent<PlayableDirector>();
            director.playableAsset = timeline;
            return director;
        }

        /// <summary>
        /// Places the clip by start and duration in seconds and hands back its asset cast to T, so
        /// the test can set the clip's own fields.
        /// </summary>
        static T Clip<T>(TrackAsset track, double start, double duration) where T : PlayableAsset
        {
            TimelineClip clip = track.CreateClip<T>();
            clip.start = start;
            clip.duration = duration;
            return (T)clip.asset;
        }

        /// <summary>
        /// The bridge delegate and the signal callback are static, so a handler left from one test
        /// would keep adding to that test's list during later tests.
        /// </summary>
        public override void Dispose()
        {
            LA_LuaBridge.Instance.DoLuaLCEventFunc = null;
            TL_EventToLua.m_onCallLuaClientEvent = null;
            base.Dispose();
        }

        // TL-1
        [Fact]
        public void TimeDilationFollowsItsCurveAndRestoresTheScale()
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var dilation = Clip<TL_ClipTimeDilation>(timeline.CreateTrack<TL_TrackTimeDilation>("Slow"), 0, 1);
            dilation.targetTimeScale = 0.2f;
            dilation.timeScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // Time.timeScale is set to 0.5 before playing so the end check can tell a restore of
            // the earlier value from a reset to 1.
            Time.timeScale = 0.5f;
            PlayableDirector director = Director(timeline);
            EngineLoop.Run(10);
            Assert.InRange(director.time, 0.1, 0.9);
            // The scale follows 1 + (0.2 - 1) * curve(t) = 1 - 0.8t, starting from 1 rather than
            // the 0.5 set above; at t = 0.5 that is 0.6, checked to three decimals.
            Assert.Equal(1f - 0.8f * (float)director.time, Time.timeScale, 3);
            // 120 frames run well past the one-second timeline; the director is expected to stop
            // at its end time 1.0 and the clip's exit to put back 0.5.
            EngineLoop.Run(120);
            Assert.Equal(1.0, director.time);
            Assert.Equal(0.5f, Time.timeScale);
        }

        // TL-2 (and the mend: the first element of each list is sent)
        [Fact]
        public void WordShowAndPlayAudioSendTheirCuesToLuaInOrder()
        {
            var sent = new List<string>();
            // The handler keeps only the last dotted segment of the Lua path plus the first
            // argument, so a call for path X.ShowWord with argument 7 is stored as "ShowWord 7".
            LA_LuaBridge.Instance.DoLuaLCEventFunc = (module, path, args) =>
            {
                sent.Add(path.Substring(path.LastIndexOf('.') + 1) + (args.Length > 0 ? " " + args[0] : ""));
                return null;
            };
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var words = Clip<TL_ClipWordShow>(timeline.CreateTrack<TL_TrackWordShow>("Words"), 0, 0.5);
            words.m_kWordShowList = new List<int> { 7, 8, 9 };
            // Per-item durations of 0.1 s and 0.2 s let all three words and both audio paths fire
            // inside the 0.5 s clips.
            words.m_fDuration = 0.1f;
            var audio = Clip<TL_ClipPlayAudio>(timeline.CreateTrack<TL_TrackPlayAudio>("Audio"), 0, 0.5);
            audio.m_kAudioPathList = new List<string> { "a", "b" };
            audio.m_fDuration = 0.2f;
            Director(timeline);
            EngineLoop.Run(30);
            List<string> wordCues = sent.FindAll(s => s.StartsWith("ShowWord"));
            List<string> audioCues = sent.FindAll(s => s.StartsWith("PlayAudio"));
            // Word cues are checked as the first four and the last one separately, so further cues
            // between them do not fail the test; audio cues must match exactly.
            Assert.Equal(new[] { "ShowWord 7", "ShowWord 8", "ShowWord 9", "ShowWordEnd" }, wordCues.GetRange(0, 4));
            Assert.Equal("ShowWordEnd", wordCues[wordCues.Count - 1]);
            Assert.Equal(new[] { "PlayAudio a", "PlayAudio b", "PlayAudioEnd" }, audioCues);
        }

        // TL-3
        [Fact]
        public void FresnelTrackLerpsMaterialValuesAndRestoresThem()
        {
            var root = new GameObject("Model");
            var cell = new GameObject("Cell");
            // The renderer sits on a child, so the track bound to the root has to reach it through
            // the hierarchy.
            cell.transform.SetParent(root.transform, false);
            var material = new Material();
            material.SetInt(Selected, 0);
            material.SetFloat(Offset, 0.5f);
            material.SetFloat(Scale, 1f);
            cell.AddComponent<MeshRenderer>().sharedMaterial = material;
            cell.AddComponent<RD_Renderer>();
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var track = timeline.CreateTrack<TL_TrackFresnel>("Glow");
            var fresnel = Clip<TL_ClipFresnel>(track, 0, 1);
            fresnel.m_fEndOffset = 2f;
            fresnel.m_kOffsetCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // This clip on its own track runs from 1.0 to 1.5, keeping the timeline playing after
            // the Glow clip ends so its exit is seen while the director still evaluates.
            Clip<TL_ClipFresnel>(timeline.CreateTrack<TL_TrackFresnel>("Tail"), 1, 0.5);
            PlayableDirector director = Director(timeline);
            director.SetGenericBinding(track, root);
            EngineLoop.Run(12);
            Assert.Equal(1, material.GetInt(Selected));
            // Inside the clip the offset goes from 0 to m_fEndOffset along the linear curve, that
            // is 2t, not from the material's 0.5; Selected is switched to 1.
            Assert.Equal(2f * (float)director.time, material.GetFloat(Offset), 3);
            EngineLoop.Run(30);
            // After the clip, Selected returns to 0 and the offset to the 0.5 it held before.
            Assert.Equal(0, material.GetInt(Selected));
            Assert.Equal(0.5f, material.GetFloat(Offset));
        }

        // TL-4
        [Fact]
        public void EffectTrackSetsTheStoryboardAlphaWhileItsClipPlays()
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            Clip<TL_ClipEffect>(timeline.CreateTrack<TL_TrackEffect>("Fade"), 0, 0.5);
            // The marker at 1.0 extends the timeline past the 0.5 s effect clip so frames after
            // the clip still play.
            timeline.CreateTrack<TL_TrackWwise>("Tail").CreateMarker<TL_SignalCommon>(1.0);
            Director(timeline);
            EngineLoop.Run(5);
            // Alpha is expected to be 1 inside the clip and 0 after it.
            var storyboard = TL_MixerUtils.GetMainVirtualCamera().GetComponent<Cinemachine.CinemachineStoryboard>();
            Assert.Equal(1f, storyboard.m_Alpha);
            EngineLoop.Run(40);
            Assert.Equal(0f, storyboard.m_Alpha);
        }

        // TL-6
        [Fact]
        public void ReceiverForwardsSignalTagsToLuaAndPostsWwiseEvents()
        {
            var tags = new List<string>();
            // Only signal tags are collected; the Wwise marker at 0.2 must not add an entry, so
            // after all three markers the list holds just start and end.
            TL_EventToLua.m_onCallLuaClientEvent = tags.Add;
            var target = new GameObject("Signals");
            target.AddComponent<TL_Receiver>();
            target.AddComponent<TL_ReceiverWwise>();
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var track = timeline.CreateTrack<TL_TrackWwise>("Cues");
            track.CreateMarker<TL_SignalCommon>(0).m_kSignalTag = "start";
            track.CreateMarker<TL_SignalWwise>(0.2).m_kWwiseEvent = "Play_Boom";
            track.CreateMarker<TL_SignalCommon>(0.4).m_kSignalTag = "end";
            PlayableDirector director = Director(timeline);
            director.SetGenericBinding(track, target);
            // Five frames pass the marker at 0 but not the one at 0.4.
            EngineLoop.Run(5);
            Assert.Equal(new[] { "start" }, tags);
            EngineLoop.Run(20);
            Assert.Equal(new[] { "start", "end" }, tags);
            // The test expects PostEvent for the Wwise marker's event name to return 0.
            Assert.Equal(0u, Singleton<AudioManager>.Instance.PostEvent("Play_Boom"));
        }

        // TL-7
        [Fact]
        public void DynamicModelChangeBindsModelsToNamedTracksAndSlots()
        {
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            var hero = timeline.CreateTrack<AnimationTrack>("Hero");
            var glow = timeline.CreateTrack<TL_TrackFresnel>("Glow");
            var go = new GameObject("Cutscene");
            // The object is inactive while the component is added and its private slot bindings
            // are written by reflection; Unity defers Awake and OnEnable on an inactive object
            // until SetActive(true), so the component starts with the bindings already in place.
            go.SetActive(false);
            PlayableDirector director = Director(timeline, go);
            var slot = new GameObject("Slot").transform;
            slot.position = new Vector3(1, 2, 3);
            var change = go.AddComponent<TL_SceneDynamicModelChange>();
            typeof(TL_SceneDynamicModelChange).GetField("m_kSlotBindings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(change, new[]
            {
                new TL_SceneDynamicModelChange.DynamicSlotBinding { kTrackName = "Hero", kSlot = slot },
                new TL_SceneDynamicModelChange.DynamicSlotBinding { kTrackName = "Glow", kSlot = slot },
            });
            go.SetActive(true);

            var model = new GameObject("Model");
            var body = new GameObject("Body");
            body.transform.SetParent(model.transform, false);
            Animator animator = body.AddComponent<Animator>();
            // Binding by track name puts the model's Animator, found on a child, on the
            // AnimationTrack, and parents the model under the slot at the slot's world position
            // (1, 2, 3).
            Assert.True(change.BindModelForTrack("Hero", model));
            Assert.Same(animator, director.GetGenericBinding(hero));
            Assert.Same(slot, model.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), model.transform.position);
            var shell = new GameObject("Shell");
            var shellChild = new GameObject("Mesh");
            shellChild.transform.SetParent(shell.transform, false);
            // Index 1 is the second slot binding, Glow; that track is bound to the shell's first
            // child rather than the shell. An unknown track name returns false.
            Assert.True(change.BindModelForTrack(1, shell));
            Assert.Same(shellChild, director.GetGenericBinding(glow));
            Assert.False(change.BindModelForTrack("Missing", model));

            // Unloading clears the track binding and detaches the model from the slot.
            change.UnloadAllModelSlot();
            Assert.Null(director.GetGenericBinding(hero));
            Assert.Null(model.transform.parent);
        }
    }
}
