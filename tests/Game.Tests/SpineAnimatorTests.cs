/*
 * Drives the Spine-based UI animators and the external-dependency hooks on a SkeletonGraphic built
 * in code from named animations of set durations. Each test adds its component, runs one engine
 * frame so it can initialize, then plays and steps frames. It checks track state, material
 * keywords and properties, shader passes and colors at known times. Frames run at 30 a second, as
 * the sequence timings show (36 frames = 1.2 s), so 15 frames is 0.5 s. Every test restores what
 * it changed and checks that the starting animation, materials or quality level come back.
 */
using System.Collections.Generic;
using HLQS;
using Spine.Unity;
using Spine.Unity.Examples;
using UIAnimation;
using UIAnimation.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // UI-3: the Spine animators on the UIAnimator base, and UIAnimationExtern's hooks.
    public class SpineAnimatorTests : EngineTest
    {
        /// <summary>
        /// Absolute tolerance, 0.001 by default; the failure message shows both values.
        /// </summary>
        static void Near(float expected, float actual, float within = 1e-3f) => Assert.True(System.Math.Abs(expected - actual) < within, $"expected {expected}, got {actual}");

        // A skeleton graphic whose data holds the named animations with their durations.
        static SkeletonGraphic Skeleton(params (string name, float duration)[] animations)
        {
            var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            foreach (var (name, duration) in animations)
                asset.GetSkeletonData(true).Animations.Add(new Spine.Animation(name, duration));
            var graphic = new GameObject("spine", typeof(RectTransform)).AddComponent<SkeletonGraphic>();
            graphic.skeletonDataAsset = asset;
            // Initialized after the data asset is set, so AnimationState carries the added
            // animations.
            graphic.Initialize(true);
            return graphic;
        }

        [Fact]
        public void SequenceQueuesItsItemsForTheirTotalLengthAndPutsBackTheStartingAnimation()
        {
            var graphic = Skeleton(("idle", 2f), ("a", 1f), ("b", 0.5f));
            graphic.AnimationState.SetAnimation(0, "idle", true);
            var seq = graphic.gameObject.AddComponent<UIAnimationPlaySpineSequence>();
            seq.m_pkSkeletonGraphic = graphic;
            // "a" has a repeat count of 2 and "b" a count of 0.
            seq.m_tSequenceItems.Add(new SpineAnimSequenceItem { kAnimName = "a", iRepeatCount = 2 });
            seq.m_tSequenceItems.Add(new SpineAnimSequenceItem { kAnimName = "missing" });
            seq.m_tSequenceItems.Add(new SpineAnimSequenceItem { kAnimName = "b", iRepeatCount = 0 });
            EngineLoop.Run(1);

            Assert.True(seq.Play(true));
            // 2.5 is "a" (1 s) played twice plus "b" (0.5 s) once; "missing" names no animation in
            // the data and adds nothing.
            Near(2.5f, seq.length);
            EngineLoop.Run(36); // 1.2 s: the second "a"
            Assert.Equal("a", graphic.AnimationState.GetCurrent(0).Animation.Name);
            // The second "a" starts at 1.0 s, so at 1.2 s its track time is 0.2.
            Near(0.2f, graphic.AnimationState.GetCurrent(0).TrackTime);
            EngineLoop.Run(30); // 2.2 s: "b"
            Assert.Equal("b", graphic.AnimationState.GetCurrent(0).Animation.Name);
            // 66 frames is 2.2 s, and "b" began at 2.0 s, giving 0.2.
            Near(0.2f, graphic.AnimationState.GetCurrent(0).TrackTime);
            EngineLoop.Run(10); // past 2.5 s the animator stops and empties the track
            Assert.Equal(UIAnimator.EState.Finished, seq.State);
            Assert.Null(graphic.AnimationState.GetCurrent(0));

            // Removing the animator puts back the looping idle that was set before Play.
            seq.OnRemove();
            Assert.Equal("idle", graphic.AnimationState.GetCurrent(0).Animation.Name);
            Assert.True(graphic.AnimationState.GetCurrent(0).Loop);
        }

        [Fact]
        public void TintDrivesTheRenderTextureQuadAndSwitchesItOffAtTheEnd()
        {
            var graphic = Skeleton();
            var rt = graphic.gameObject.AddComponent<SkeletonGraphicRenderTexture>();
            rt.quadMaterial = new Material();
            var tint = graphic.gameObject.AddComponent<UIAnimationSpineTint>();
            tint.m_pkSkeletonGraphic = graphic;
            tint.m_kTintColor = Color.green;
            EngineLoop.Run(1);

            tint.Play(true);
            // Playing switches the keyword on and sets the tint color on the quad material.
            Assert.True(rt.quadMaterial.IsKeywordEnabled("ENABLE_DIRECTIONAL_TINT"));
            Assert.Equal(Color.green, rt.quadMaterial.GetColor(Shader.PropertyToID("_TintColor")));
            EngineLoop.Run(15);
            // After 15 frames (0.5 s) progress is 0.5. By 35 frames the tint has ended, the
            // keyword is off and progress is back at 0.
            Near(0.5f, rt.quadMaterial.GetFloat(Shader.PropertyToID("_TintProgress")));
            EngineLoop.Run(20);
            Assert.False(rt.quadMaterial.IsKeywordEnabled("ENABLE_DIRECTIONAL_TINT"));
            Assert.Equal(0f, rt.quadMaterial.GetFloat(Shader.PropertyToID("_TintProgress")));
        }

#pragma warning disable CS0618 // UIAnimationSpineMaterial is marked obsolete but still built
        [Fact]
        public void MaterialAnimatorTintsAndOutlinesClonedPagesThenRestoresThem()
        {
            var graphic = Skeleton();
            var rt = graphic.gameObject.AddComponent<SkeletonGraphicRenderTexture>();
            var page = new Material { name = "page" };
            rt.meshRendererMaterialForTexture.Add(new SkeletonGraphicRenderTexture.TextureMaterialPair(null, page));
            rt.shaderPasses = new[] { 2 };
            var anim = graphic.gameObject.AddComponent<UIAnimationSpineMaterial>();
            anim.m_pkSkeletonGraphic = graphic;
            anim.m_kTintColorFrom = Color.white;
            anim.m_kTintColorTo = Color.black;
            anim.m_bOutlineEnabled = true;
            EngineLoop.Run(1);

            anim.Play(true);
            // During play the shader passes become 0 and 1, and the texture's material is swapped
            // for a clone.
            Assert.Equal(new[] { 0, 1 }, rt.shaderPasses);
            Material clone = rt.meshRendererMaterialForTexture[0].material;
            Assert.NotSame(page, clone);
            EngineLoop.Run(15);
            // Halfway from white to black, red is 0.5. The outline width is 1 on the clone while
            // the original page stays at 0.
            Near(0.5f, rt.color.r);
            Near(1f, clone.GetFloat(Shader.PropertyToID("_OutlineWidth")));
            Assert.Equal(0f, page.GetFloat(Shader.PropertyToID("_OutlineWidth")));
            EngineLoop.Run(20);
            // At the end the color, the shader passes and the original page are all restored.
            Assert.Equal(Color.white, rt.color);
            Assert.Equal(new[] { 2 }, rt.shaderPasses);
            Assert.Same(page, rt.meshRendererMaterialForTexture[0].material);
        }
#pragma warning restore CS0618

        [Fact]
        public void TintRegistryClonesPagesOnceAndRestoresWhenTheLastUserLeaves()
        {
            var graphic = Skeleton();
            graphic.material = new Material();
            graphic.material.EnableKeyword("_CANVAS_GROUP_COMPATIBLE");
            var rt = graphic.gameObject.AddComponent<SkeletonGraphicRenderTexture>();
            var page = new Material();
            rt.meshRendererMaterialForTexture.Add(new SkeletonGraphicRenderTexture.TextureMaterialPair(null, page));

            List<Material> shared = UIAnimationSpineTintRenderTextureRegistry.TryAddRefCount(graphic);
            // The second add returns the same list, so the page is cloned only once.
            Assert.Same(shared, UIAnimationSpineTintRenderTextureRegistry.TryAddRefCount(graphic));
            Assert.Same(shared[0], rt.meshRendererMaterialForTexture[0].material);
            // The clone carries the keyword set on the graphic's own material.
            Assert.True(shared[0].IsKeywordEnabled("_CANVAS_GROUP_COMPATIBLE"));
            rt.color = Color.red;

            // One user remains after the first removal, so the clone stays.
            UIAnimationSpineTintRenderTextureRegistry.TryRemoveRefCount(graphic);
            Assert.Same(shared[0], rt.meshRendererMaterialForTexture[0].material);
            UIAnimationSpineTintRenderTextureRegistry.TryRemoveRefCount(graphic);
            Assert.Same(page, rt.meshRendererMaterialForTexture[0].material);
            // The last removal puts back the page, resets the red color to white and drops the
            // shared entry.
            Assert.Equal(Color.white, rt.color);
            Assert.Null(UIAnimationSpineTintRenderTextureRegistry.GetRenderTextureSharedMaterial(graphic));
        }

        [Fact]
        public void ExternHooksScrubPlayAndFinishSpineTracks()
        {
            UIAnimationExtern.InitExternalDependency();
            var graphic = Skeleton(("run", 1f));
            GameObject go = graphic.gameObject;
            EngineLoop.Run(1);

            Near(1f, UIAnimationExternalDependency.GetSpineLength(go, 0, "run"));
            // Looping "run" (1 s) simulated to 2.5 s gives 2.5 mod 1 = 0.5. Non-looping to 1.5 s
            // runs past the end and clears the track.
            UIAnimationExternalDependency.SpineSimulate(go, 0, true, "run", 0f, 2.5f);
            Near(0.5f, graphic.AnimationState.GetCurrent(0).TrackTime);
            UIAnimationExternalDependency.SpineSimulate(go, 0, false, "run", 0f, 1.5f);
            Assert.Null(graphic.AnimationState.GetCurrent(0));

            // Driver level 2 is Low quality: the skeleton advances at 15 frames a second, every other 30 fps frame.
            QS_QualitySystem.Instance.DriverDetailLevel = 2;
            try
            {
                UIAnimationExternalDependency.SpinePlay(go, 0, false, "run", 0.1f);
                Spine.TrackEntry entry = graphic.AnimationState.GetCurrent(0);
                Near(0.1f, entry.MixDuration);
                EngineLoop.Run(1);
                // The first frame leaves the track at 0. The next adds two frames' time at once,
                // 2/30 s.
                Assert.Equal(0f, entry.TrackTime);
                EngineLoop.Run(1);
                Near(2f / 30f, entry.TrackTime);
                // Finishing jumps the entry to its 1 s end and clears the track.
                UIAnimationExternalDependency.SpineFinish(go, 0);
                Near(1f, entry.TrackTime);
                Assert.Null(graphic.AnimationState.GetCurrent(0));
            }
            finally
            {
                // The finally block restores level 3 and clears the tracks even when an assert
                // fails.
                QS_QualitySystem.Instance.DriverDetailLevel = 3;
                UIAnimationExternalDependency.SpineClear(go);
            }
        }
    }
}
