/*
 * Tests of the game's input layer: each test builds a small scene of GameObjects, cameras and
 * colliders, drives the simulated mouse, keyboard or touch state, advances frames with
 * EngineLoop.Run and then checks what callbacks, recorders or managers received. The helpers
 * create a tagged main camera, add components to an inactive object so their fields are set before
 * the component wakes, write fields by reflection and queue keyboard state events. Dispose removes
 * every input device still registered, so the next test starts with none. Tests that set static
 * callbacks or global flags undo them in finally blocks, because those outlive the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.Collider;
using Obf_u;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UWA.UWARecorder;
using Xunit;

namespace Game.Tests
{
    public class InputTests : EngineTest
    {
        /// <summary>
        /// UnityEngine.UI.Graphic is abstract, so this empty subclass gives the last test's button
        /// a concrete Graphic that the UI raycast can hit.
        /// </summary>
        sealed class Box : Graphic { }

        /// <summary>
        /// Centre of a 1920 x 1080 screen; IN-5's normalised position (960, 270) -&gt; (0.5, 0.25)
        /// relies on the same size.
        /// </summary>
        static readonly Vector2 Centre = new Vector2(960, 540);

        // A main camera at z -10 looking down +z, so the screen's centre sees the origin.
        static UnityEngine.Camera MainCamera()
        {
            // The MainCamera tag lets lookups through Camera.main find this camera; IN-8, IN-10
            // and the last test discard the return value and rely on that.
            var go = new GameObject("MainCamera") { tag = "MainCamera" };
            go.transform.position = new Vector3(0, 0, -10);
            return go.AddComponent<UnityEngine.Camera>();
        }

        /// <summary>
        /// Unity runs Awake and OnEnable as soon as a component is added to an active object, so
        /// the object is deactivated first, the component is added and configured, and reactivating
        /// it then wakes the component with its fields already set.
        /// </summary>
        static T Inactive<T>(GameObject go, Action<T> setup) where T : Component
        {
            go.SetActive(false);
            T c = go.AddComponent<T>();
            setup(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>
        /// Finds the field by name on the runtime type, public or private. A private field declared
        /// only on a base class is not found this way.
        /// </summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static Keyboard NewKeyboard() => InputSystem.AddDevice<Keyboard>();

        /// <summary>
        /// A value of 1 presses the key and 0 releases it; the state change goes through the Input
        /// System's event queue.
        /// </summary>
        static void Key(Keyboard k, Key key, bool down) => InputSystem.QueueDeltaStateEvent(k[key], down ? 1f : 0f);

        public override void Dispose()
        {
            // The device list is copied first because RemoveDevice changes InputSystem.devices
            // while it is being looped over.
            foreach (InputDevice d in new List<InputDevice>(InputSystem.devices))
                InputSystem.RemoveDevice(d);
            base.Dispose();
        }

        [Fact] // IN-1
        public void ClickOverAUnitsBoxColliderReportsTheHitPoint()
        {
            LC_WorldManager.Instance.m_kMainCamera = MainCamera();
            // The CP_ColliderBase with UUID 42 sits on the parent while the BoxCollider sits on a
            // child, so the hit reports the parent's id although the ray strikes the child.
            var unit = new GameObject("Unit");
            unit.AddComponent<CP_ColliderBase>().m_iUUID = 42;
            var body = new GameObject("Body");
            body.transform.SetParent(unit.transform);
            body.AddComponent<BoxCollider>();
            new GameObject("Input").AddComponent<MyInput>();
            var hits = new List<(Vector3, long, bool)>();
            MyInput.StartTouchInput();
            MyInput.m_isOPAble = true;
            // Every UUID maps to Enemy, so the hit counts as an operable target; the callback
            // records the point, the UUID and the click flag.
            MyInput.m_GetOPtypeByUUIDToOPTypeFunc = uuid => (int)MyTouchType.Enemy;
            MyInput.m_okOnMouseTouch = (p, cp, click, n) => hits.Add((p, cp.m_iUUID, click));
            try
            {
                Input.mousePosition = Centre;
                Input.SetMouseButton(0, true);
                EngineLoop.Run(1);
            }
            finally
            {
                // Touch input and the operable flag are static, so they are turned off even if the
                // frame throws.
                MyInput.EndTouchInput();
                MyInput.m_isOPAble = false;
            }
            var (point, uuid, isClick) = Assert.Single(hits);
            Assert.Equal(42, uuid);
            Assert.True(isClick);
            // The camera is at z -10 and the default box is a unit cube at the origin, so the
            // centre ray meets its front face at z -0.5.
            Assert.Equal(-0.5f, point.z, 3);
        }

        [Fact] // IN-2
        public void WAndDMoveTheJoystickDiagonally()
        {
            Keyboard keyboard = NewKeyboard();
            InputSystemManager.Instance.RegisterKeyAction("MoveForward", "w");
            InputSystemManager.Instance.RegisterKeyAction("MoveRight", "d");
            var operate = new GameObject("Operate", typeof(RectTransform));
            var area = new GameObject("UserArea", typeof(RectTransform));
            area.transform.SetParent(operate.transform);
            var stick = new GameObject("Joystick", typeof(RectTransform));
            stick.transform.SetParent(area.transform);
            var arrow = new GameObject("Arrow", typeof(RectTransform));
            var moves = new List<Vector2>();
            // Created through Inactive so userArea, thumbArrow and the onMove listener exist
            // before the joystick wakes.
            MyJoyStick joy = Inactive<MyJoyStick>(stick, j =>
            {
                j.userArea = (RectTransform)area.transform;
                j.thumbArrow = (RectTransform)arrow.transform;
                j.onMove.AddListener(moves.Add);
            });
            Key(keyboard, UnityEngine.InputSystem.Key.W, true);
            Key(keyboard, UnityEngine.InputSystem.Key.D, true);
            EngineLoop.Run(1);
            // The last reported move is read because onMove can fire more than once in a frame; W
            // and D give (1, 1), which normalised is about 0.7071 on each axis.
            Vector2 last = moves[moves.Count - 1];
            Assert.Equal(0.7071f, last.x, 3);
            Assert.Equal(0.7071f, last.y, 3);
            // The key actions live on a singleton manager, so they are unregistered to keep them
            // from reaching later tests.
            InputSystemManager.Instance.UnregisterKeyAction("MoveForward");
            InputSystemManager.Instance.UnregisterKeyAction("MoveRight");
        }

        [Fact] // IN-3
        public void KeyCaptureCompletesWithItsModifiersSortedAndTheRebindingRoundTripsThroughJson()
        {
            Keyboard keyboard = NewKeyboard();
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.AddActionMap("RO3").AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
            var go = new GameObject("InputSystemManager");
            InputSystemManager manager = Inactive<InputSystemManager>(go, m =>
            {
                // Both fields are set before the manager wakes; the asset holds one map with Jump
                // bound to space.
                Set(m, "defaultSetting", asset);
                Set(m, "keyDisplayMappingAsset", ScriptableObject.CreateInstance<HappyEngine.InputSystem.KeyDisplayMappingAsset>());
            });
            manager.Initialize();
            string captured = null, display = null;
            int reason = -1;
            manager.StartKeyCapture("Jump", (key, r, text) => { captured = key; reason = r; display = text; });
            // The modifiers go down in separate frames, Ctrl before Shift, and the capture
            // completes only on K; the display text still lists Shift before Ctrl.
            Key(keyboard, UnityEngine.InputSystem.Key.LeftCtrl, true);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.LeftShift, true);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.K, true);
            EngineLoop.Run(1);
            // Reason 0 is what the callback reports for this completed capture.
            Assert.Equal(0, reason);
            Assert.EndsWith("/k", captured);
            Assert.Equal("Shift+Ctrl+K", display);
            Assert.Equal(display, manager.GetDisplayText("Jump"));

            // SetBinding returns JSON describing the override. Applying no JSON brings back the
            // asset's default space binding, and applying the returned JSON restores J, so the
            // rebinding round-trips through the string.
            string json = manager.SetBinding("Jump", "<Keyboard>/j");
            manager.ApplyScheme(false, null);
            Assert.Equal("Space", manager.GetDisplayText("Jump"));
            manager.ApplyScheme(false, json);
            Assert.Equal("J", manager.GetDisplayText("Jump"));
        }

        [Fact] // IN-4
        public void ABindHelperTurnsAReleaseOnlyPressIntoDownClickUpAndRebindsAreSaved()
        {
            Keyboard keyboard = NewKeyboard();
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            InputActionMap map = asset.AddActionMap("UI");
            // The interaction press(behavior=1) is the Input System's release-only press, so the
            // action performs only when Enter is released.
            map.AddAction("Confirm", InputActionType.Button, "<Keyboard>/enter", "press(behavior=1)");
            // The same key on a second action, then a binding without an interaction.
            map.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
            map.AddAction("Back", InputActionType.Button, "<Keyboard>/escape");
            // The asset must be set before the manager wakes, because the map names are read from
            // it straight afterwards.
            Inactive<MyInputSystemManager>(new GameObject("MyInputSystemManager"), m => Set(m, "RoInputActionAsset", asset));
            Assert.Equal(new[] { "UI" }, MyInputSystemManager.Instance.GetActionMaps());
            var events = new List<ClickEvent.ClickEventType>();
            var button = new GameObject("Button");
            button.AddComponent<ClickEvent>().m_OnEvent = (type, data) => events.Add(type);
            button.AddComponent<InputActionBindHelper>();
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Enter, true);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Enter, false);
            Assert.Equal(new[] { ClickEvent.ClickEventType.Down, ClickEvent.ClickEventType.Click, ClickEvent.ClickEventType.Up }, events);
            Assert.True(MyInputSystemManager.Instance.Exists("<Keyboard>/escape"));

            // A binding without an interaction sends Down on press and Up on release.
            events.Clear();
            var back = new GameObject("Back");
            back.AddComponent<ClickEvent>().m_OnEvent = (type, data) => events.Add(type);
            // Index 2 selects Back, the third action in the map after Confirm and Submit, which is
            // the only one bound to Escape.
            Inactive<InputActionBindHelper>(back, h => Set(h, "selectedActionIndex", 2));
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Escape, true);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Escape, false);
            // Back has no interaction, so press and release give Down and Up with no Click between
            // them.
            Assert.Equal(new[] { ClickEvent.ClickEventType.Down, ClickEvent.ClickEventType.Up }, events);
            // A destroyed helper's callbacks leave the manager, which lives on.
            events.Clear();
            // Object.Destroy takes effect at the end of the frame, so a frame runs before Escape
            // is pressed again.
            UnityEngine.Object.Destroy(back);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Escape, true);
            EngineLoop.Run(1);
            Key(keyboard, UnityEngine.InputSystem.Key.Escape, false);
            Assert.Empty(events);

            Directory.CreateDirectory(Application.persistentDataPath);
            // The saved file names the binding by its id, so the JSON uses the id of Confirm's
            // first binding in order to override that exact binding.
            string id = asset.actionMaps[0].actions[0].bindings[0].id.ToString();
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "KeyMapConfig.json"),
                "{\"bindings\":[{\"action\":\"UI/Confirm\",\"id\":\"" + id + "\",\"path\":\"<Keyboard>/space\"}]}");
            var saver = new GameObject("Rebind");
            // Enabling the saver loads the file, which sets the effective path to space; disabling
            // it at 602 writes the bindings back, and the file still holds space.
            Inactive<RebindSaveLoad>(saver, r => r.actions = asset);
            Assert.Equal("<Keyboard>/space", asset.actionMaps[0].actions[0].bindings[0].effectivePath);
            saver.SetActive(false);
            Assert.Contains("<Keyboard>/space", File.ReadAllText(Path.Combine(Application.persistentDataPath, "KeyMapConfig.json")));
        }

        [Fact] // IN-5
        public void TheMouseSimulatesAFingerThatBeginsThenMoves()
        {
            var input = new MouseTouchInput();
            Input.mousePosition = new Vector2(100, 200);
            Input.SetMouseButton(0, true);
            EngineLoop.Run(1);
            // The first frame with the button held gives a new finger in Began with one tap;
            // passing the previous finger back lets the next call compute the move.
            TouchFinger finger = input.GetMouseTouch(0, null);
            Assert.Equal(TouchPhase.Began, finger.phase);
            Assert.Equal(1, finger.tapCount);
            Input.mousePosition = new Vector2(100, 230);
            EngineLoop.Run(1);
            finger = input.GetMouseTouch(0, finger);
            Assert.Equal(TouchPhase.Moved, finger.phase);
            // Moving from (100, 200) to (100, 230) gives the delta (0, 30), which points straight
            // up, so the swipe angle is 90 degrees.
            Assert.Equal(new Vector2(0, 30), finger.deltaPosition);
            var gesture = new TouchGesture { swipeVector = finger.deltaPosition, position = new Vector2(960, 270) };
            Assert.Equal(90f, gesture.GetSwipeOrDragAngle(), 3);
            // The position is divided by the screen size: 960 / 1920 = 0.5 and 270 / 1080 = 0.25.
            Assert.Equal(new Vector2(0.5f, 0.25f), gesture.NormalizedPosition());
        }

        [Fact] // IN-6
        public void TwoSimulatedFingersMovingApartCallOnPinch()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var go = new GameObject("Pinch", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(1920, 1080);
            go.transform.position = new Vector3(960, 540, 0);
            var pinches = new List<(float, float, float)>();
            var pinch = go.AddComponent<CP_UIPinch>();
            pinch.OnPinch = (x, y, d) => pinches.Add((x, y, d));
            Inactive<UI_PinchInputSimulator>(new GameObject("Simulator"), s =>
            {
                s.enableSimulation = true;
                s.TargetPinch = pinch;
                // Both touches are on y 540, 120 px apart, so their midpoint (960, 540) is the
                // centre the pinch reports; scale simulation pushes them apart, giving a positive
                // delta.
                s.touch1Position = new Vector2(900, 540);
                s.touch2Position = new Vector2(1020, 540);
                s.enableScaleSimulation = true;
                s.scaleSpeed = 60f;
            });
            try
            {
                EngineLoop.Run(4);
            }
            finally
            {
                // Simulated touches are cleared here so that later tests do not see them.
                TouchInputHelper.ClearSimulatedTouches();
            }
            Assert.NotEmpty(pinches);
            var (cx, cy, delta) = pinches[0];
            Assert.Equal(960f, cx, 1);
            Assert.Equal(540f, cy, 1);
            Assert.True(delta > 0);
        }

        [Fact] // IN-7
        public void AClickWhileAimingReleasesTheSkill()
        {
            SkillInputManager skills = SkillInputManager.Instance;
            var released = new List<(int, int, bool)>();
            Action<int, int, bool> onRelease = (id, target, confirm) => released.Add((id, target, confirm));
            skills.AddOnSkillSightReleaseChanged(onRelease);
            try
            {
                // Aiming skill 7 at target 2 also turns on MyInput's vertical flag. The press is
                // made in the frame and Update is then called directly, and that release is
                // confirmed.
                skills.SetSkillReleaseState((int)SkillState.ReleasingSkill, 7, 2);
                Assert.True(MyInput.m_VerticalInit);
                Input.SetMouseButton(0, true);
                EngineLoop.Run(1);
                skills.Update();
            }
            finally
            {
                skills.RemoveOnSkillSightReleaseChanged(onRelease);
            }
            Assert.Equal(new[] { (7, 2, true) }, released);
            Assert.Equal((int)SkillState.Regular, skills.GetSkillReleaseState());
            // After the release the state returns to Regular and a release delay is flagged.
            Assert.True(skills.IsSkillReleaseDelay());
        }

        [Fact] // IN-8
        public void ATapOnThePlacementGroundReportsItsCellAndNamesGiveTheirId()
        {
            MainCamera();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var ground = new GameObject("Ground");
            ground.transform.position = new Vector3(0, 0, 1);
            // A 10 x 10 x 1 box centred at z 1 spans x -5 to 5, which lines up with gridOriginX
            // -5; the centre ray strikes its front face.
            ground.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
            var cells = new List<(int, int)>();
            var handler = new GameObject("Handler").AddComponent<NoviceChallenge_PlaceGame_InputHandler>();
            // ~0 sets every bit, so every layer counts as ground.
            handler.groundLayerMask = ~0;
            handler.gridOriginX = -5f;
            handler.OnGridClick = (x, z) => cells.Add((x, z));
            Input.mousePosition = Centre;
            Input.SetMouseButton(0, true);
            EngineLoop.Run(1);
            Input.SetMouseButton(0, false);
            EngineLoop.Run(1);
            // A press and a release over two frames report exactly one cell.
            Assert.Equal(new[] { (6, 1) }, cells);
            // ParseGoodsRootId is private and is called by reflection; for this name it returns
            // the number that follows "ID".
            Assert.Equal(25193, typeof(NoviceChallenge_PlaceGame_InputHandler).GetMethod("ParseGoodsRootId", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, new object[] { "GoodsRoot_ID25193_233_313_0" }));
        }

        [Fact] // IN-9
        public void TheCursorManagerTracksTypeAndModeAndATagSwapsItOnHover()
        {
            LC_CursorManager cursors = LC_CursorManager.Instance;
            cursors.Init();
            cursors.m_bSetAttach = true;
            cursors.ChangeSpecificCursorPath((int)enum_CursorType.Attack, "attack.cur");
            cursors.ChangeSpecificCursorPath((int)enum_CursorType.Chat, "chat.cur");
            cursors.ChangeSpecificCursorPath((int)enum_CursorType.NormalAble, "normal.cur");
            cursors.SetCursorType((int)enum_CursorType.Attack, true);
            Assert.Equal(enum_CursorType.Attack, cursors.m_eCursorType);

            // The skill manager is a singleton that IN-7 also uses, so its state is set to Regular
            // before the hover and again at the end.
            SkillInputManager.Instance.SetSkillReleaseState((int)SkillState.Regular, 0);
            var tag = new GameObject("Tag").AddComponent<UI_CursorTag>();
            tag.HoverCursorType = enum_CursorType.Chat;
            tag.OnPointerEnter(new PointerEventData());
            // Entering the tag swaps the cursor to its hover type and marks the pointer as in the
            // UI zone; leaving it restores Attack, the type set earlier.
            Assert.Equal(enum_CursorType.Chat, cursors.m_eCursorType);
            Assert.True(cursors.m_bIsInUIZone);
            tag.OnPointerExit(new PointerEventData());
            Assert.Equal(enum_CursorType.Attack, cursors.m_eCursorType);

            // With false, the cursor is hidden and locked while the manager's own hidden flag
            // stays false; true shows it again.
            cursors.SetCursorMode(false);
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(cursors.m_bHidden);
            cursors.SetCursorMode(true);
            Assert.True(Cursor.visible);
            cursors.RestoreCursor();
            Assert.Equal(enum_CursorType.NormalAble, cursors.m_eCursorType);
            SkillInputManager.Instance.SetSkillReleaseState((int)SkillState.Regular);
        }

        [Fact] // IN-10
        public void AClickOnATerritoryCellFiresAfterTheDoubleClickWindow()
        {
            MainCamera();
            var cell = new GameObject("Cell");
            var collider = new GameObject("Collider");
            collider.transform.SetParent(cell.transform);
            collider.AddComponent<BoxCollider>();
            // The map id is set on the child that holds the collider, and the clicked and hover
            // callbacks report that id.
            collider.AddComponent<LC_TerritoryCellCollider>().SetMapId(12);
            var clicked = new List<int>();
            var entered = new List<int>();
            LC_TerritoryCellCollider.SetOnCellClicked(clicked.Add);
            LC_TerritoryCellCollider.SetOnCellHoverEnter(entered.Add);
            try
            {
                Input.mousePosition = Centre;
                // Ten frames over the cell give exactly one hover-enter report.
                EngineLoop.Run(10);
                Input.SetMouseButton(0, true);
                EngineLoop.Run(1);
                Input.SetMouseButton(0, false);
                EngineLoop.Run(2);
                // Two frames after the release the click has still not fired, because a click
                // waits out the double-click window; it arrives within the next ten frames.
                Assert.Empty(clicked);
                EngineLoop.Run(10);
            }
            finally
            {
                // The cell callbacks are set through static methods, so they are cleared even if
                // an assert fails.
                LC_TerritoryCellCollider.ClearAllCallbacks();
            }
            Assert.Equal(new[] { 12 }, entered);
            Assert.Equal(new[] { 12 }, clicked);
        }

        [Fact] // IN-11: the package's own joystick awakes like any component, so its renamed axis is bound to the direct-action object.
        public void PlainJoystickAxisDrivesTheDirectActionTransform()
        {
            Inactive<ETCJoystick>(new GameObject("Pan", typeof(RectTransform)), j =>
            {
                j.axisX = new ETCAxis("PanX");
                j.axisY = new ETCAxis("PanY");
            });
            var target = new GameObject("Target");
            // Only PanX is named, so after a frame PanX drives the target transform and PanY keeps
            // no direct transform.
            Inactive<ETCSetDirectActionTransform>(target, d => d.axisName1 = "PanX");
            EngineLoop.Run(1);
            Assert.Same(target.transform, ETCInput.GetAxis("PanX").directTransform);
            Assert.Null(ETCInput.GetAxis("PanY").directTransform);
        }

        [Fact] // IN-11
        public void MousePressesReachTheRecorderWithTheUIOrWorldObjectUnderThem()
        {
            MainCamera();
            var system = new GameObject("EventSystem");
            system.AddComponent<EventSystem>();
            var button = new GameObject("Button", typeof(RectTransform));
            button.transform.position = new Vector3(100, 100, 0);
            button.AddComponent<Box>();
            var wall = new GameObject("Wall");
            wall.AddComponent<BoxCollider>();
            new GameObject("Listener").AddComponent<MouseInputListener>();
            // The recorder is a shared instance, so earlier mouse events are cleared before
            // counting.
            Recorder.Instance.mouseEvents.Clear();
            Input.mousePosition = new Vector2(100, 100);
            Input.SetMouseButton(0, true);
            EngineLoop.Run(1);
            // The press lands on the button at (100, 100) and the release at the screen centre
            // lands on the unit box at the origin, giving one UI target and one world target.
            Input.mousePosition = Centre;
            Input.SetMouseButton(0, false);
            EngineLoop.Run(1);
            var events = Recorder.Instance.mouseEvents;
            Assert.Equal(2, events.Count);
            Assert.True(events[0].down);
            Assert.Same(button, events[0].target);
            Assert.False(events[1].down);
            Assert.Same(wall, events[1].target);
        }
    }
}
