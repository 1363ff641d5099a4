using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using HappyEngine.Base;
using UIAnimation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using XLua;
using Xunit;

namespace Game.Tests
{
    using Camera = UnityEngine.Camera;

    public class UiTests : EngineTest
    {
        // What the scene's inspector would set on a private serialized field.
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        /// <summary>
        /// Builds a UI node of the given size under parent, or as a root when parent is null (the
        /// wheel test). When T is RectTransform, GetComponent returns the transform created with
        /// the object. For any other type, the component is added.
        /// </summary>
        static T Node<T>(string name, Transform parent, Vector2 size) where T : Component
        {
            // Passing RectTransform to the constructor makes the transform a RectTransform from
            // the start, so the cast on the sizeDelta line holds.
            var go = new GameObject(name, typeof(RectTransform));
            // worldPositionStays false keeps the node's local position and scale, so each node
            // starts at its parent's centre.
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = size;
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>
        /// The comparison is strict, and the failure message carries both values. The default
        /// tolerance of 0.001 suits exact layout numbers, and callers pass a wider one where easing
        /// or frame steps round the value.
        /// </summary>
        static void Near(float expected, float actual, float within = 1e-3f) => Assert.True(System.Math.Abs(expected - actual) < within, $"expected {expected}, got {actual}");

        // UI-1
        [Fact]
        public void LuaScrollListLaysOutAndRecyclesCells()
        {
            var root = new GameObject("list", typeof(RectTransform));
            var scroll = root.AddComponent<ScrollRect>();
            scroll.viewport = Node<RectTransform>("viewport", root.transform, new Vector2(100, 200));
            scroll.content = Node<RectTransform>("content", scroll.viewport, new Vector2(100, 0));
            scroll.verticalScrollbar = Node<Scrollbar>("bar", root.transform, new Vector2(10, 200));
            scroll.verticalScrollbar.direction = Scrollbar.Direction.TopToBottom;
            // The template cell sits under content but is hidden. Shown() leaves it out, so the
            // counts cover only the cells the list creates.
            var cell = Node<LuaCustomUIItem>("cell", scroll.content, new Vector2(100, 50));
            cell.item = cell.rectTransform;
            cell.gameObject.SetActive(false);
            var list = root.AddComponent<LuaDynamicScrollList>();
            list.m_ItemTemplate = cell;
            list.m_Padding = new RectOffset();
            list.m_Spacing = 10;
            EngineLoop.Run(1);

            using var env = new LuaEnv();
            env.Global.Set("list", list);
            // The Lua callback appends every index it is asked to fill, so shown records all fills
            // in order, including fills into reused cells.
            env.DoString("shown = {} list:SetCellByIndexAction(function(i, item) shown[#shown + 1] = i end) list:SetDynamicDataCount(20)");
            // 20 rows of 50 with 10 between: 1190 high; the 200 window and a row each side show rows 0..4.
            Near(1190f, scroll.content.rect.height);
            // Lua integers come back to C# as long, which is why the expected arrays are long.
            Assert.Equal(new[] { 0L, 1, 2, 3, 4 }, env.Global.Get<long[]>("shown"));
            List<LuaCustomUIItem> Shown() => scroll.content.GetComponentsInChildren<LuaCustomUIItem>().Where(c => c != cell).ToList();
            Assert.Equal(5, Shown().Count);
            // Row 4 starts 4 × (50 + 10) = 240 below the top of content, with no padding.
            Near(-240f, Shown()[4].rectTransform.anchoredPosition.y);

            scroll.verticalScrollbar.value = 1f;   // rows 15..19
            // Jumping from rows 0..4 to 15..19 reuses the same five cells; no new one is made.
            Assert.Equal(5, Shown().Count);
            scroll.verticalScrollbar.value = 0.5f; // rows 7..12: the pooled cell shows again
            Assert.Equal(6, Shown().Count);
            // None of rows 15..19 overlap rows 0..4, so each of the five slots is filled anew. The
            // move to 7..12 then fills six rows.
            Assert.Equal(new long[] { 0, 1, 2, 3, 4, 15, 16, 17, 18, 19, 7, 8, 9, 10, 11, 12 }, env.Global.Get<long[]>("shown"));
            // Two slots recycled and taken again swap their pooled cells, so both rows are filled anew.
            list.UpdateScrollView(420, 650, 0);
            list.UpdateScrollView(420, 770, 0);
            // The first 16 entries are the fills already checked above, so anything after them
            // comes from the two UpdateScrollView calls alone.
            Assert.Equal(new long[] { 11, 12 }, env.Global.Get<long[]>("shown").Skip(16));
        }

        // UI-3
        [Fact]
        public void PolygonAnimatorPlaysFromTheNewDistances()
        {
            var go = new GameObject("poly", typeof(RectTransform));
            var polygon = go.AddComponent<UIPolygon>();
            var anim = go.AddComponent<UIAnimatorPolygon>();
            anim.targetValType = PolygonAnimationType.InitToTrarget;
            anim.sides = 4;
            anim.InitVerticesDistances = 2f;
            EngineLoop.Run(1);

            // The first frame has run, so the animator has already set up the polygon before the
            // play call.
            anim.PlayDistances(1f, 0.5f);
            // The distance array holds sides + 1 = 5 entries. It takes the start value at once,
            // before any frame runs.
            Assert.Equal(Enumerable.Repeat(1f, 5), polygon.VerticesDistances);
            EngineLoop.Run(15);
            Assert.Equal(4, polygon.sides);
            // 0.75 is midway between 1 and 0.5, reached after 15 frames, half a second.
            Near(0.75f, polygon.VerticesDistances[0]);
            EngineLoop.Run(30);
            // The last entry (index 4) reaches the end value as well, so the extra entry moves
            // with the others.
            Near(0.5f, polygon.VerticesDistances[4]);
        }

        // UI-4
        [Fact]
        public void WheelHighlightsTheSegmentUnderTheAngle()
        {
            var graphic = Node<UIPolygon>("wheel", null, new Vector2(100, 100));
            // The material is assigned before the wheel is added, and it is read back after the
            // first frame as the one the wheel writes its properties to.
            graphic.material = new Material();
            var wheel = graphic.gameObject.AddComponent<UIWheelHighlight>();
            EngineLoop.Run(1);
            Material mat = graphic.material;

            wheel.SegmentCount = 8;
            wheel.RotationAngle = 100f;
            // The index is available as soon as the angle is set. With 8 segments of 45°, 100 / 45
            // = 2.2 floors to segment 2, and later 200 / 45 = 4.4 floors to 4.
            Assert.Equal(2, wheel.CurrentHighlightIndex);
            // Four frames are enough for the current segment's intensity to reach 1.
            EngineLoop.Run(4);
            Assert.Equal(2f, mat.GetFloat(Shader.PropertyToID("_CurrentSegmentIndex")));
            Assert.Equal(1f, mat.GetFloat(Shader.PropertyToID("_CurrentHighlightIntensity")));

            wheel.RotationAngle = 200f;
            EngineLoop.Run(9);   // 0.3 s of the 0.6 s fade-out of segment 2
            Assert.Equal(4f, mat.GetFloat(Shader.PropertyToID("_CurrentSegmentIndex")));
            Assert.Equal(2f, mat.GetFloat(Shader.PropertyToID("_PrevSegmentIndex")));
            // Nine frames are half of the 0.6 s fade, so the previous segment stands at about 0.5.
            // The 0.02 tolerance covers frame rounding.
            Near(0.5f, mat.GetFloat(Shader.PropertyToID("_PrevHighlightIntensity")), 0.02f);

            // The list has a duplicate 1 and a 9 that lies outside segments 0..7. Only 1 and 3 are
            // kept, so the count is 2 and the slot after them is -1.
            wheel.SetMultiHighlight(new List<int> { 1, 1, 3, 9 });
            Assert.Equal(2f, mat.GetFloat(Shader.PropertyToID("_MultiHighlightCount")));
            Assert.Equal(new[] { 1f, 3f, -1f }, mat.GetFloatArray(Shader.PropertyToID("_MultiHighlightSegments")).Take(3));
        }

        /// <summary>
        /// Both tests that need the model manager use this builder. It wires the singleton to a UI
        /// camera and a model camera, then runs one frame so the manager starts with them.
        /// </summary>
        static UIModelRenderManager ModelManager(out Camera modelCamera)
        {
            // The UI camera shows the canvas one world unit to a pixel around the screen's centre.
            var uiCamera = new GameObject("ui camera").AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 540;
            uiCamera.transform.position = new Vector3(0, 0, -10);
            modelCamera = new GameObject("model camera").AddComponent<Camera>();
            var manager = SingletonMonoBehaviour<UIModelRenderManager>.Instance;
            manager.m_kUICamera = uiCamera;
            manager.m_kModelCamera = modelCamera;
            EngineLoop.Run(1);
            return manager;
        }

        // UI-5
        [Fact]
        public void ModelManagerMapsNodesToModelsAndEasesTheCamera()
        {
            var manager = ModelManager(out Camera modelCamera);
            var canvas = new GameObject("panel").AddComponent<Canvas>();
            var image = Node<RawImage>("model view", canvas.transform, new Vector2(960, 540));
            var model = new GameObject("model").transform;

            using var env = new LuaEnv();
            env.Global.Set("mgr", manager);
            env.Global.Set("node", image.transform);
            env.Global.Set("canvas", canvas);
            env.Global.Set("model", model);
            env.DoString("mgr:AddUIModelMapping(node, canvas, model)");
            // The 960 × 540 view sits in the middle of the 1920 × 1080 screen. Its left edge is at
            // 480 / 1920 = 0.25, its width is 960 / 1920 = 0.5, and the same works vertically. So
            // the raw image samples the centre quarter of the model texture.
            Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), image.uvRect);
            Assert.Equal(new Vector3(0, 0, 30), model.position);
            // Adding the mapping also attaches the visibility controller to the view node. The
            // deactivation check below depends on it.
            Assert.NotNull(image.GetComponent<UIModelVisibleCtrl>());
            EngineLoop.Run(1);
            Assert.True(manager.HasModel() && modelCamera.enabled);
            // The model camera renders into a texture as wide as the screen.
            Assert.Equal(1920, modelCamera.targetTexture.width);

            // The default easing (0.25, 0.1, 0.25, 1) is at 0.8024 half way.
            manager.SetModelCameraChange(new Vector3(0, 0, 10), Quaternion.identity, 1f, 0f, Vector4.zero);
            EngineLoop.Run(15);
            // The camera eases from z 0 towards 10 over one second. After 15 frames, half way, it
            // sits at 10 × 0.8024 = 8.024.
            Near(8.024f, modelCamera.transform.localPosition.z, 0.01f);
            EngineLoop.Run(16);
            // After 31 frames the ease is past its end and holds the exact target.
            Assert.Equal(10f, modelCamera.transform.localPosition.z);

            image.gameObject.SetActive(false);
            // Hiding the view node deactivates the mapped model through the visibility controller.
            Assert.False(model.gameObject.activeSelf);
            manager.RemoveUIModelMapping(model, canvas);
            EngineLoop.Run(1);
            // Once the last mapping is removed, the next frame turns the model camera off and
            // drops its target texture.
            Assert.False(manager.HasModel() || modelCamera.enabled);
            Assert.Null(modelCamera.targetTexture);
        }

        // UI-6
        [Fact]
        public void ExporterUpsertsItsEntryIntoTheLuaConfig()
        {
            var manager = ModelManager(out _);
            using var env = new LuaEnv();
            env.Global.Set("mgr", manager);
            // The manager's key function is replaced from Lua with one that joins name, range and
            // plan. The 5 in the expected key is the range the exporter passes along with plan 3.
            env.DoString("mgr.GetTransformKey = function(t, range, plan) return t.name .. '_' .. range .. '_' .. plan end");
            var model = new GameObject("hero").transform;
            model.localScale = new Vector3(2, 2, 2);
            var exporter = model.gameObject.AddComponent<TransformLuaExporter>();
            exporter.planId = 3;
            exporter.tipsText = "first";
            // The exporter writes into the test's own temporary folder, which EngineTest deletes
            // afterwards.
            Set(exporter, "outputDirectory", Root);
            EngineLoop.Run(1);

            // The reason string becomes the failure message if the write is refused.
            Assert.True(exporter.TryWriteConfig(out string path, out string key, out string reason), reason);
            Assert.Equal("hero_5_3", key);
            exporter.tipsText = "second";
            Assert.True(exporter.TryWriteConfig(out path, out key, out reason), reason);
            // The written file is run as Lua, and its first return value is the whole config
            // table.
            var table = (LuaTable)env.DoString(File.ReadAllText(path))[0];
            var entry = table.Get<LuaTable>("hero_5_3");
            Assert.Equal("second", entry.Get<string>("tipsText"));
            // Lua numbers come back as double, so the scale is read as 2.0.
            Assert.Equal(2.0, entry.Get<LuaTable>("scale").Get<double>("y"));
            // The key appears once in the file after two writes, so the second write replaced the
            // entry rather than appending a new one.
            Assert.Single(Regex.Matches(File.ReadAllText(path), "hero_5_3"));
        }

        // UI-7
        [Fact]
        public void CaptureBlurHandsBackTheTextureAfterItsTimeout()
        {
            var manager = SingletonMonoBehaviour<CaptureBlurManager>.Instance;
            EngineLoop.Run(1);
            var results = new List<RenderTexture>();
            // Before Init, the request is answered at once, with null.
            manager.DrawCurrentFrame(1f, false, results.Add);   // not set up: refused at once
            // Assert.Single returns the only element, which must then be null.
            Assert.Null(Assert.Single(results));

            manager.Init(new Material());
            // Init fills in default settings, with 3 blur iterations.
            Assert.Equal(3, manager.settings.iterations);
            results.Clear();
            manager.DrawCurrentFrame(0.5f, false, results.Add);
            // A request switches the capture settings on and waits for the pass.
            Assert.True(CaptureScreenSettings.Instance.enable);
            EngineLoop.Run(9);
            Assert.Empty(results);
            // No capture pass runs here, so after 0.3 s the texture comes back as it is.
            EngineLoop.Run(2);
            Assert.Single(results);
            // The returned texture has the screen's size.
            Assert.Equal((1920, 1080), (results[0].width, results[0].height));

            // A capture that the pass finishes is blurred and handed back on the next frame.
            results.Clear();
            manager.DrawCurrentFrame(0.5f, false, results.Add);
            // Clearing the flag stands for the capture pass having finished. The next frame then
            // hands back the blurred texture.
            CaptureScreenSettings.Instance.enable = false;
            EngineLoop.Run(1);
            Assert.Single(results);
            manager.ReleaseTarget();
            // ReleaseTarget comes first, then Release, after which the settings are gone.
            manager.Release();
            Assert.Null(manager.settings);
        }

        // UI-8
        [Fact]
        public void SliderPointerListenersAndHoverTip()
        {
            var slider = new GameObject("slider").AddComponent<Slider>();
            using var env = new LuaEnv();
            env.Global.Set("slider", slider);
            env.DoString("ups = 0 CS.Script.Utility.SliderExtensions.AddPointerUpListener(slider, function() ups = ups + 1 end)");
            // This second listener is added from C# after the Lua one.
            Script.Utility.SliderExtensions.AddPointerUpListener(slider, () => env.DoString("ups = ups + 10"));
            var trigger = slider.GetComponent<EventTrigger>();
            // Both listeners share a single EventTrigger entry.
            Assert.Single(trigger.triggers);
            trigger.OnPointerUp(new PointerEventData());
            slider.interactable = false;
            trigger.OnPointerUp(new PointerEventData());
            // The total of 10 is reached only if the second add replaced the Lua listener (1 + 10
            // would make 11) and the call with interactable off ran nothing (otherwise 20).
            Assert.Equal(10L, env.Global.Get<long>("ups"));
            Script.Utility.SliderExtensions.RemovePointerUpListener(slider);
            // Removing clears the slider's pointer-up entry altogether.
            Assert.Empty(trigger.triggers);

            var view = new GameObject("tip");
            var tip = new GameObject("item").AddComponent<MouseSuspensionTip>();
            // m_view and mIsShowTips are private, so they are set as the inspector would.
            Set(tip, "m_view", view);
            Set(tip, "mIsShowTips", true);
            tip.OnPointerEnter(null);
            Assert.True(view.activeSelf);
            // Disabling the tip component hides its view.
            tip.enabled = false;
            Assert.False(view.activeSelf);
        }

        // UI-2
        [Fact]
        public void PetListCopyFollowsTheDragAndRecruitDraggerDraws()
        {
            var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var list = Node<RectTransform>("list", canvas.transform, new Vector2(300, 300));
            var item = Node<CP_PetListDraggable>("item", list, new Vector2(50, 50));
            item.m_UnDragArea = Node<RectTransform>("area", canvas.transform, new Vector2(100, 100));
            var calls = new List<string>();
            item.m_LuaOnBeginDrag = () => calls.Add("begin");
            item.m_LuaOnDrag = () => calls.Add("drag");
            item.m_LuaOnEndDrag = () => calls.Add("end");
            EngineLoop.Run(1);
            // A press outside the no-drag area spawns the copy on the next frame, on the canvas.
            Input.mousePosition = new Vector3(500, 500, 0);
            item.OnPointerDown(new PointerEventData { position = new Vector2(500, 500) });
            EngineLoop.Run(1);
            var copy = canvas.transform.Find("item(Clone)");
            Assert.NotNull(copy);
            // The copy drops the draggable script, so dragging the copy starts no second drag.
            Assert.Null(copy.GetComponent<CP_PetListDraggable>());
            item.OnDrag(new PointerEventData { position = new Vector2(520, 480) });
            item.OnPointerUp(new PointerEventData());
            EngineLoop.Run(1);
            Assert.Equal(new[] { "begin", "drag", "end" }, calls);
            Assert.Null(canvas.transform.Find("item(Clone)"));
            // After release the copy is removed from the canvas, and the original item is still
            // under list.
            Assert.Same(list, item.transform.parent);

            var dragger = new GameObject("dragger").AddComponent<PetRecruitDragger>();
            dragger.animator = dragger.gameObject.AddComponent<Animator>();
            dragger.controlRotation = new GameObject("arrow").AddComponent<UIAnimatorRotation>();
            float percent = -1f;
            int finished = 0, invalid = 0;
            dragger._dragAction = p => percent = p;
            dragger._finishAction = () => finished++;
            dragger._InValidDragAction = () => invalid++;
            // The first argument, 0.3, is the minimum drag time the next comment refers to, and
            // 360 is the drag length that counts as complete.
            dragger.Reset(0.3f, 360, "Drag");
            dragger.OnBeginDrag(new PointerEventData());
            dragger.OnDrag(new PointerEventData { delta = new Vector2(-270, 0) });
            dragger.OnEndDrag(new PointerEventData());
            // A flick under the minimum time is rejected.
            Assert.Equal(1, invalid);
            dragger.OnBeginDrag(new PointerEventData());
            dragger.OnDrag(new PointerEventData { delta = new Vector2(-270, 0) });
            // The 15 frames are 0.5 s, longer than the 0.3 s minimum, so this drag is accepted.
            EngineLoop.Run(15);
            dragger.OnEndDrag(new PointerEventData());
            // A drag of 270 against a full length of 360 gives 270 / 360 = 0.75.
            Near(0.75f, percent);
            Assert.Equal(1, finished);
            Assert.False(dragger.animator.enabled);
            // The percent maps onto an arrow angle between -47 and 47: -47 + 94 × 0.75 = 23.5.
            Near(-47f + 94f * 0.75f, dragger.controlRotation.InitialRotation_Angle.z);
        }

        // UI-3 (loop list player, preview entries, rotation animator)
        [Fact]
        public void LoopListPlayerAndRotationAnimator()
        {
            var go = new GameObject("loop");
            var loop = go.AddComponent<LoopList>();
            var player = go.AddComponent<LoopListAnimPlayer>();
            // The player is driven only through its IUIAnimatorElement interface, as a sequence
            // would drive it.
            IUIAnimatorElement element = player;
            element.PlayAnim();
            // The player finds the LoopList on its own object. Playing then sets the list's
            // playing flag and the move-home trigger.
            Assert.Same(loop, player.Loop);
            Assert.True(loop.m_bPlaying);
            Assert.Equal(CommonTriggerType.AllMoveHome, loop.m_eTriggerType);
            element.FinishAnim();
            Assert.False(loop.m_bPlaying);
            Assert.Equal(1f, element.AnimLength);
            var preview = go.AddComponent<UIAnimationPreview>();
            preview.previewItems.Add(new UIAnimationPreviewItem { commonTrigger = go.AddComponent<UIAnimationCommonTrigger>(), delay = 0.5f });
            // New preview items default to resetting on play.
            Assert.True(preview.previewItems[0].resetOnPlay);

            var rotation = new GameObject("arrow").AddComponent<UIAnimatorRotation>();
            rotation.TargetRotation_Angle = new Vector3(0, 0, 90);
            Assert.True(rotation.Play(true));
            EngineLoop.Run(15);
            // Half of the 0 to 90 turn is done after 15 frames. The 4° tolerance allows for
            // easing.
            Near(45f, rotation.transform.localEulerAngles.z, 4f);
            EngineLoop.Run(20);
            Near(90f, rotation.transform.localEulerAngles.z);
        }

        // UI-8 (UI_Utils)
        [Fact]
        public void UiUtilsVisibilityColourfulnessLinksAndCameras()
        {
            var scroll = new GameObject("scroll", typeof(RectTransform)).AddComponent<ScrollRect>();
            scroll.viewport = Node<RectTransform>("viewport", scroll.transform, new Vector2(100, 100));
            var cell = Node<RectTransform>("cell", scroll.viewport, new Vector2(20, 20));
            // A 20 × 20 cell at the centre of the 100 × 100 viewport lies well inside it.
            Assert.True(UI_Utils.IsFullyVisibleInScrollRect(cell, scroll.transform));
            cell.localPosition = new Vector3(45, 0, 0);
            // At x 45, the cell's right edge reaches 55, past the viewport's edge at 50.
            Assert.False(UI_Utils.IsFullyVisibleInScrollRect(cell, scroll.transform));
            // The third argument, 6, covers the 5-unit overshoot, so the same cell passes.
            Assert.True(UI_Utils.IsFullyVisibleInScrollRect(cell, scroll.transform, 6f));
            var bounds = UI_Utils.CalculateRelativeBounds(scroll.viewport, cell);
            Assert.Equal(new Vector3(45, 0, 0), bounds.center);
            Assert.Equal(new Vector3(20, 20, 0), bounds.size);

            var root = new GameObject("root");
            var image = Node<Image>("image", root.transform, Vector2.one);
            var raw = Node<RawImage>("raw", root.transform, Vector2.one);
            var text = Node<TMPro.TextMeshProUGUI>("text", image.transform, Vector2.one);
            // Reads the private colourfulness amount that each graphic keeps.
            float Amount(object c) => (float)c.GetType().GetField("m_ColorFulness", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
            UI_Utils.SetColorfulnessEnabled(root, true);
            raw.m_IsOpenColorFulness = false;
            // Raw was switched off after the enable-all call, so only the image and text take
            // 0.25, and raw keeps 1.
            UI_Utils.SetColorfulness(root, 0.25f);
            Assert.True(image.m_IsOpenColorFulness && text.m_IsOpenColorFulness);
            Assert.Equal(0.25f, Amount(image));
            Assert.Equal(0.25f, Amount(text));
            Assert.Equal(1f, Amount(raw));

            var links = new List<string>();
            UnityEngine.Events.UnityAction<float, float, string, string> onLink = (x, y, id, tag) => links.Add($"{x},{y},{id},{tag}");
            UI_Utils.AddLinkRightClickListener(text, onLink);
            text.onLinkRightClick.Invoke(3, 4, "ugc1", "link");
            UI_Utils.RemoveLinkRightClickListener(text, onLink);
            // This call comes after removal, so only the first link reaches the list.
            text.onLinkRightClick.Invoke(5, 6, "ugc2", "link");
            Assert.Equal(new[] { "3,4,ugc1,link" }, links);

            var main = new GameObject("main").AddComponent<UnityEngine.Rendering.Universal.UniversalAdditionalCameraData>();
            var ui = new GameObject("ui").AddComponent<Camera>();
            var uiData = ui.gameObject.AddComponent<UnityEngine.Rendering.Universal.UniversalAdditionalCameraData>();
            uiData.renderType = UnityEngine.Rendering.Universal.CameraRenderType.Overlay;
            main.cameraStack.Add(ui);
            UI_Utils.ResetCameraStack(main.transform, ui);
            // Resetting the stack takes the UI camera out of the main camera's stack and makes it
            // a Base camera again.
            Assert.Equal(UnityEngine.Rendering.Universal.CameraRenderType.Base, uiData.renderType);
            Assert.Empty(main.cameraStack);

            UI_Utils.SetDepthNearByToonPipeline(false);
            Assert.False(RD_LightDepthManager.Instance.m_bDepthNearByToonPipeline);
            UI_Utils.SetDepthNearByToonPipeline(true);
            Assert.True(RD_LightDepthManager.Instance.m_bDepthNearByToonPipeline);
        }

        // UI-9
        [Fact]
        public void FancyScrollViewSamplesKeepTheSelectionInBounds()
        {
            var view = new GameObject("tabs").AddComponent<UnityEngine.UI.Extensions.Examples.FancyScrollViewExample02.ScrollView>();
            var scroller = view.gameObject.AddComponent<Scroller>();
            Set(view, "scroller", scroller);
            view.UpdateData(Enumerable.Range(0, 5).Select(i => new TabSampleData.ItemData("Tab " + i)).ToList());
            var seen = new List<int>();
            // seen records each index the view reports as newly selected.
            view.OnSelectionChanged(seen.Add);
            view.SelectPrevCell();
            view.SelectNextCell();
            view.SelectCell(4);
            view.SelectNextCell();
            view.SelectCell(-1);
            EngineLoop.Run(15);
            // Out-of-range and repeated indices are ignored; the scroll eases to the last one.
            Assert.Equal(new[] { 0, 4 }, seen);
            // currentPosition is private. After 15 frames the scroll has eased to index 4.
            Near(4f, (float)view.GetType().GetField("currentPosition", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view));

            var sample = new GameObject("sample").AddComponent<UnityEngine.UI.Extensions.Examples.FancyScrollViewExample01.Example01>();
            var list = sample.gameObject.AddComponent<UnityEngine.UI.Extensions.Examples.FancyScrollViewExample01.ScrollView>();
            Set(list, "scroller", sample.gameObject.AddComponent<Scroller>());
            Set(sample, "scrollView", list);
            EngineLoop.Run(1);
            // ItemsSource is non-public. The first frame of Example01 has filled it with 20
            // generated cells.
            var items = (IList<AdvSampleData.ItemData>)list.GetType().GetProperty("ItemsSource", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
            Assert.Equal(20, items.Count);
            Assert.Equal("Cell 19", items[19].Message);
        }

        // UI-10
        [Fact]
        public void BezierLineAndMover()
        {
            var points = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                points[i] = new GameObject("p" + i).transform;
                // The heights run 0, 1, 1, 0, 1, 1, 0, so points 0, 3 and 6, the segment ends, lie
                // on the x axis.
                points[i].position = new Vector3(i, i % 3 == 0 ? 0 : 1, 0);
            }
            var line = new GameObject("line").AddComponent<LineRenderer>();
            var curve = line.gameObject.AddComponent<UT_Bezier>();
            curve.m_kControlPoints = points;
            EngineLoop.Run(1);
            var drawn = (Vector3[])typeof(LineRenderer).GetField("m_Positions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(line);
            // 7 points make 2 joined segments of 50 points; x only goes forward.
            Assert.Equal(100, line.positionCount);
            // Index 49 ends the first segment, on point 3. Index 99 ends the second, on point 6.
            Assert.Equal(new Vector3(3, 0, 0), drawn[49]);
            Assert.Equal(new Vector3(6, 0, 0), drawn[99]);
            for (int i = 1; i < 100; i++)
                Assert.True(drawn[i].x > drawn[i - 1].x);

            // A quadratic curve at t = 0.5 weighs the middle point by 2 × 0.5 × 0.5 = 0.5. The
            // ends weigh 0.25 each and lie at y 0, so y = 0.5.
            Near(0.5f, UT_Math.CalculateBezierPoint(0.5f, Vector3.zero, Vector3.up, new Vector3(2, 0, 0)).y);
            var follower = new GameObject("follower").AddComponent<CP_SampleMove>();
            follower.target = points[2];
            EngineLoop.Run(1);
            // After one frame the follower stands exactly on its target.
            Assert.Equal(points[2].position, follower.transform.position);
        }

        // UI-10: TestUpdateAnchorPos asks Lua to refresh anchors once more than 0.2 s has passed; outside the Editor the
        // manager's DoString refuses the code, so nothing runs and the refusal is logged.
        [Fact]
        public void AnchorRefreshEveryFifthOfASecondIsRefusedOutsideTheEditor()
        {
            var lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            lua.Init();
            Directory.CreateDirectory(Application.streamingAssetsPath);
            // The mock module defines UpdateAnchorPos to count its own calls in a Lua global.
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "gmglobalmock.lua"),
                "local M = {} function M.UpdateAnchorPos() anchorTicks = (anchorTicks or 0) + 1 end return M");
            int refused = 0;
            // Counts log lines that start with the manager's refusal text.
            Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("DoString在非Editor下已禁用：")) refused++; };
            Application.logMessageReceived += onLog;
            new GameObject("anchors").AddComponent<TestUpdateAnchorPos>();
            EngineLoop.Run(5);
            // Five frames are about 0.17 s, not yet past 0.2 s, so nothing is asked.
            Assert.Equal(0, refused);
            EngineLoop.Run(3);
            Application.logMessageReceived -= onLog;
            // By the eighth frame, about 0.27 s, one refresh was asked and refused.
            Assert.Equal(1, refused);
            // The mock's counter was never set, so the Lua function never ran.
            Assert.Equal(0, lua.GetLuaEnv().Global.Get<int>("anchorTicks"));
            lua.UnInit(true);
        }
    }
}
