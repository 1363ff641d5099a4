/*
 * Exercises the game's camera, collider, physics-helper and occlusion components inside the engine
 * test harness. Each test builds its scene by hand from GameObjects and steps frames with
 * EngineLoop.Run. The constructor writes a layer table to the data path first, so the layer names
 * match the constants used here. Static helpers stand in for the editor and the physics step: Set
 * writes serialized fields by reflection, Send invokes collision messages, and CameraRig assembles
 * the main camera, brain and virtual camera node that several tests share. Some steps go through
 * an XLua environment to check the calls that scripts make.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Cinemachine;
using Game.Collider;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using XLua;
using Xunit;

namespace Game.Tests
{
    using Camera = UnityEngine.Camera;

    /// <summary>
    /// xUnit constructs a new instance for every test, so the layer file is written again before
    /// each test runs.
    /// </summary>
    public class CameraTests : EngineTest
    {
        /// <summary>
        /// Layer indices that the constructor writes into the layer table; the ground box, unit
        /// colliders and wall below are placed on these layers.
        /// </summary>
        const int Ground = 8, Monster = 9, Obstruct = 12;

        public CameraTests()
        {
            // The project's layer settings, as the player would have them.
            Directory.CreateDirectory(Application.dataPath);
            // Each line pairs an index with a name, for example 8 Ground; Obstruct is written
            // under the name DynamicObstruct.
            File.WriteAllText(Path.Combine(Application.dataPath, "Layers.txt"), $"{Ground} Ground\n{Monster} Monster\n{Obstruct} DynamicObstruct\n");
        }

        // What the scene's inspector would set on a private serialized field.
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        // What the physics step would deliver to a component's collision message.
        static void Send(object target, string message, Collision collision) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { collision });

        /// <summary>
        /// Compares vectors by the length of their difference, so the 1e-3 default absorbs float
        /// error from rotations; the path checks widen it to 0.02 for curve evaluation.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f) => Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");

        /// <summary>
        /// Creates a named child on the given layer and returns the component added to it.
        /// </summary>
        static T Child<T>(Transform parent, string name, int layer = 0) where T : Component
        {
            var go = new GameObject(name) { layer = layer };
            // Passing false keeps the local pose, so the child sits at the parent's origin rather
            // than the world origin.
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A 200 by 1 by 200 box centred half a unit below the origin, so its top face lies exactly
        /// at y 0; the ground hits below expect y 0 because of this.
        /// </summary>
        static BoxCollider GroundBox()
        {
            var ground = new GameObject("ground") { layer = Ground }.AddComponent<BoxCollider>();
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.size = new Vector3(200, 1, 200);
            return ground;
        }

        /// <summary>
        /// Gives the virtual camera an offset extension and a framing transposer body, which
        /// SetCameraOffset and GetFramingTransposer read back in CAM-1.
        /// </summary>
        static CinemachineVirtualCamera VirtualCamera(Transform parent, string name)
        {
            var cam = Child<CinemachineVirtualCamera>(parent, name);
            cam.gameObject.AddComponent<CinemachineCameraOffset>();
            cam.AddCinemachineComponent<CinemachineFramingTransposer>();
            return cam;
        }

        // The main camera with its brain and a virtual camera node over Lua and Lua2, as GameMain holds them.
        static CA_VirtualCameraNode CameraRig(out CA_MainCamera main)
        {
            // The MainCamera tag lets Camera.main find this object.
            var camGo = new GameObject("Main Camera") { tag = "MainCamera" };
            camGo.AddComponent<Camera>();
            var brain = camGo.AddComponent<CinemachineBrain>();
            brain.m_CustomBlends = ScriptableObject.CreateInstance<CinemachineBlenderSettings>();
            // Two empty custom blend slots; CAM-1 expects SwitchActiveCamera to write its blend
            // time into the first one.
            brain.m_CustomBlends.m_CustomBlends = new CinemachineBlenderSettings.CustomBlend[2];
            var root = new GameObject("CameraRoot").transform;
            var node = new GameObject("Node").AddComponent<CA_VirtualCameraNode>();
            node.cinemachineBrain = brain;
            node.m_kLuaCameraRootParent = root;
            node.m_kLuaCameraFollowDefine = new GameObject("FollowDefine").transform;
            node.m_kLuaCamera = VirtualCamera(root, "Lua");
            node.m_kLuaCamera2 = VirtualCamera(root, "Lua2");
            // cameras holds Lua at index 0 and Debug at index 1; Lua2 is held only in
            // m_kLuaCamera2.
            node.cameras.Add(node.m_kLuaCamera);
            node.cameras.Add(Child<CinemachineVirtualCamera>(root, "Debug"));
            // A 15 degree roll, which CAM-1 expects on the root's z angle and on the Debug
            // camera's lens PreRot.
            Set(node, "m_fRoll", new Vector3(0, 0, 15));
            Set(node, "m_kLuaCameraFollowLock", new GameObject("FollowLock").AddComponent<CA_LuaCameraFollowLock>());
            main = camGo.AddComponent<CA_MainCamera>();
            main.m_VirtualCameraNode = node;
            // One frame is stepped before returning, so every test sees the rig after its first
            // update.
            EngineLoop.Run(1);
            return node;
        }

        // CAM-1
        [Fact]
        public void VirtualCameraNodeSwitchesCamerasAndSetsTheActiveOne()
        {
            CA_VirtualCameraNode node = CameraRig(out _);
            CinemachineVirtualCamera lua = node.m_kLuaCamera, lua2 = node.m_kLuaCamera2;
            Assert.Equal(CA_VirtualCameraNode.enumVirtualCamera.VC_LUA, node.GetVirtualCameraType());
            // The selected camera is expected to hold priority 20 and the others 10; switching
            // swaps which camera holds 20.
            Assert.Equal((20, 10), (lua.Priority, node.cameras[1].Priority));
            Assert.Equal(15f, node.m_kLuaCameraRootParent.localEulerAngles.z, 3);

            node.SwitchVirtualCamera(2);
            Assert.Equal((10, 20), (lua.Priority, node.cameras[1].Priority));
            // The 15 degree roll from the rig is expected in the Debug camera's lens PreRot after
            // the switch.
            Near(new Vector3(0, 0, 15), node.cameras[1].m_Lens.PreRot);

            node.SetCameraDistance(7);
            node.SetCameraOffset(1, 2, 3);
            node.SetFieldOfView(50);
            node.SetCameraScreenOffset(1, 0.1f, -0.2f);
            node.SwitchActiveCamera(0.5f);
            Assert.Same(lua2, node.ActiveCamera);
            Assert.Same(lua2, node.GetCamera(1));
            Assert.Equal((20, 10), (lua2.Priority, lua.Priority));
            CinemachineFramingTransposer body = node.GetFramingTransposer();
            // Each screen offset is added to 0.5: 0.5 + 0.1 gives ScreenX 0.6 and 0.5 + (-0.2)
            // gives ScreenY 0.3.
            Assert.Equal((7f, 0.6f, 0.3f), (body.m_CameraDistance, body.m_ScreenX, body.m_ScreenY), new FloatTuple());
            Near(new Vector3(1, 2, 3), lua2.GetComponent<CinemachineCameraOffset>().m_Offset);
            // The 0.5 passed to SwitchActiveCamera is expected as the blend time in the first
            // custom blend slot.
            Assert.Equal(0.5f, node.cinemachineBrain.m_CustomBlends.m_CustomBlends[0].m_Blend.m_Time);
            Assert.Equal(50f, node.GetVerticalFieldOfView(1));
            // The horizontal value is checked against Unity's own conversion of 50 degrees at a
            // 16:9 aspect.
            Assert.Equal(Camera.VerticalToHorizontalFieldOfView(50, 16f / 9f), node.GetHorizontalFieldOfView(1), 3);

            // Aim modes replace each other in the Aim stage; DoNothing removes it.
            Assert.Equal(5, node.GetAimMode());
            // Mode 1 installs a composer, which GetComposer then returns for the screen position
            // check.
            Assert.True(node.SetAimMode(1));
            node.SetComposerScreenPosition(0.4f, 0.6f);
            Assert.Equal(0.4f, node.GetComposer().m_ScreenX);
            Assert.True(node.SetAimMode(3));
            Assert.Equal(3, node.GetAimMode());
            // After the switch to mode 3 the composer is gone, so GetComposer returns null.
            Assert.Null(node.GetComposer());
            Assert.True(node.SetAimMode(5));
            Assert.Equal(5, node.GetAimMode());
            // Mode 0 is rejected and SetAimMode reports false.
            Assert.False(node.SetAimMode(0));

            // A follow lock holds only while the camera follows the define transform.
            var target = new GameObject("target").transform;
            target.position = new Vector3(3, 0, 0);
            node.SwitchVirtualCamera(1);
            node.SetRoll(Vector3.zero);
            Near(Vector3.zero, node.m_kLuaCameraRootParent.localEulerAngles);
            node.SetFollowPosition(new Vector3(0, 0, 9));
            // SetFollowPosition makes the camera follow the define transform, the condition under
            // which the lock below takes hold.
            Assert.Same(node.m_kLuaCameraFollowDefine, node.GetFollowTarget());
            node.LockFollow(target, true, false, false, 2, 0, 0);
            EngineLoop.Run(1);
            var followLock = Object.FindObjectOfType<CA_LuaCameraFollowLock>();
            // Target x 3 plus a follow distance of 2 on the x axis gives 5.
            Assert.Equal(5f, followLock.transform.position.x, 3);
            node.SetFollowTarget(target);
            // Following any other transform clears the lock's target.
            Assert.Null(followLock.m_Target);

            node.SetCinemachineBlendStyle(CinemachineBlendDefinition.Style.Linear);
            Assert.Equal(CinemachineBlendDefinition.Style.Linear, node.cinemachineBrain.m_DefaultBlend.m_Style);
        }

        // CAM-2 (and the brain's blend is restored to what it was before the shot, once)
        [Fact]
        public void CameraAnimTakesOverThenRestoresTheBlendAndCallsBackOnce()
        {
            CA_VirtualCameraNode node = CameraRig(out CA_MainCamera main);
            // A Cut blend of 0.7 s is set before the animation component is added; the end of the
            // test expects these values again.
            node.cinemachineBrain.m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.Cut, 0.7f);

            var go = new GameObject("shot");
            var vcam = go.AddComponent<CinemachineVirtualCamera>();
            var animator = go.AddComponent<Animator>();
            var anim = go.AddComponent<CA_CameraAnim>();
            // With the component merely added, the test expects priority 21, an EaseInOut default
            // blend and a disabled animator.
            Assert.Equal(21, vcam.Priority);
            Assert.Equal(CinemachineBlendDefinition.Style.EaseInOut, node.cinemachineBrain.m_DefaultBlend.m_Style);
            Assert.False(animator.enabled);

            int calls = 0;
            anim.m_fOutBlendTime = 0.2f;
            // The callback counts its invocations so the test can check it runs exactly once.
            anim.ActiveCamera(0, 0.5f, () => calls++);
            Assert.True(animator.enabled);
            // Total 0.5 s with a 0.2 s out blend: the priority drops at 0.3 s and the shot ends at 0.5 s.
            EngineLoop.Run(8);
            Assert.Equal(21, vcam.Priority);
            // Ten frames in, the priority is expected to have fallen to 0.
            EngineLoop.Run(2);
            Assert.Equal(0, vcam.Priority);
            // The brain blends away over the out-blend time.
            Assert.Equal(0.2f, node.cinemachineBrain.m_DefaultBlend.m_Time);
            Assert.Equal(0, calls);
            // Seven more frames carry past the end of the shot, where the callback runs once and
            // the brain's blend reads Cut 0.7 again.
            EngineLoop.Run(7);
            Assert.Equal(1, calls);
            Assert.Equal((CinemachineBlendDefinition.Style.Cut, 0.7f), (node.cinemachineBrain.m_DefaultBlend.m_Style, node.cinemachineBrain.m_DefaultBlend.m_Time));

            // A later change to the brain stays: the finished shot does not finish again.
            node.cinemachineBrain.m_DefaultBlend.m_Time = 3f;
            // Five further frames must leave both the call count and the new blend time unchanged.
            EngineLoop.Run(5);
            Assert.Equal((1, 3f), (calls, node.cinemachineBrain.m_DefaultBlend.m_Time));
        }

        // CAM-3 (and layer 31 reads as shown once it is shown)
        [Fact]
        public void MainCameraConvertsFovFindsGroundAndKeepsLayerMasks()
        {
            // 60 degrees vertical at 16:9 gives 2 × atan(tan 30° × 16/9) = 2 × atan(1.0264) ≈
            // 91.49 degrees horizontal; the next line converts back to 60.
            Assert.Equal(91.49, CA_MainCamera.ConvertFOV_Vertical2Horizon(60, 16.0 / 9.0), 2);
            Assert.Equal(60, CA_MainCamera.ConvertFOV_Horizon2Vertical(CA_MainCamera.ConvertFOV_Vertical2Horizon(60, 16.0 / 9.0), 16.0 / 9.0), 4);
            // The ray from (0, 10, 0) along (1, -5, 2) reaches y 0 at t = 10 / 5 = 2, which gives
            // (2, 0, 4).
            Near(new Vector3(2, 0, 4), CA_MainCamera.GetIntersectWithHorizontalPlane(new Vector3(0, 10, 0), new Vector3(1, -5, 2), 0));

            CameraRig(out CA_MainCamera main);
            main.transform.position = new Vector3(0, 20, 0);
            GroundBox();
            Assert.Equal(0.3f, main.Distance2Ground(main.transform), 3);

            Camera camera = main.GetComponent<Camera>();
            main.SetLayerMaskDefault();
            // The default mask is expected to cull everything, a cullingMask of 0, which
            // CheckIgnoreAll reports as true.
            Assert.Equal(0, camera.cullingMask);
            Assert.True(main.CheckIgnoreAll());
            main.SetLayerMask2Show(Game.Camera.CA_CameraLayer.IgnoreAll);
            // Showing UI after IgnoreAll leaves a non-empty mask, so CheckIgnoreAll turns false.
            main.SetLayerMask2Show(Game.Camera.CA_CameraLayer.UI);
            Assert.False(main.CheckIgnoreAll());
            Assert.False(main.CheckIgnoreLayer(5));
            main.SetLayerMask2Hide(5);
            // Layer 5 counts as ignored only after it is hidden by its index.
            Assert.True(main.CheckIgnoreLayer(5));
            main.ResetCullingMask();
            // ResetCullingMask is expected to give the same empty mask as the default.
            Assert.Equal(0, camera.cullingMask);
            main.SetCommonCameraBlendStyle(CinemachineBlendDefinition.Style.EaseIn);
            Assert.Equal(CinemachineBlendDefinition.Style.EaseIn, main.GetComponent<CinemachineBrain>().m_DefaultBlend.m_Style);

            // CA_Debug pins to the sibling Lua camera and shows its FOV as horizontal.
            var rig = new GameObject("rig").transform;
            var lua = Child<CinemachineVirtualCamera>(rig, "Lua");
            lua.transform.position = new Vector3(1, 2, 3);
            lua.m_Lens.FieldOfView = 60;
            var debug = Child<CA_Debug>(rig, "Debug");
            // After one frame the debug component is expected to have disabled itself, copied the
            // Lua camera's position and reported 91.49 for its 60 degree FOV, the same conversion
            // as above.
            EngineLoop.Run(1);
            Assert.False(debug.enabled);
            Near(new Vector3(1, 2, 3), debug.transform.position);
            Assert.Equal(91.49, debug.HorizontalFov, 2);
        }

        // CAM-4
        [Fact]
        public void TrackPlayerEvaluatesPathsAndFollowLockFollowsChosenAxes()
        {
            var move = new GameObject("move").AddComponent<CinemachinePath>();
            // Waypoints run from the origin 10 along x, then 30 along z, 40 units in all; lifting
            // the path by 5 puts y 5 on every evaluated point.
            move.m_Waypoints = new[] { new CinemachinePath.Waypoint { position = Vector3.zero }, new CinemachinePath.Waypoint { position = new Vector3(10, 0, 0) }, new CinemachinePath.Waypoint { position = new Vector3(10, 0, 30) } };
            move.transform.position = new Vector3(0, 5, 0);
            var track = new GameObject("track").AddComponent<CA_Track>();
            track.m_kMovePath = move;

            CA_TrackPlayer player = CA_TrackPlayer.Instance;
            player.SetMovePath(track.m_kMovePath.gameObject);
            player.SetTargetPath(null);
            // Positions are spaced by distance along the path: 0.1 of 40 is 4 along x, and 0.5 is
            // 20, which is 10 along x and then 10 along z.
            Near(new Vector3(4, 5, 0), player.EvaluateMovePosition(0.1f), 0.02f);
            Near(new Vector3(10, 5, 10), player.EvaluateMovePosition(0.5f), 0.02f);
            // A value past 1 is expected to stay at the last waypoint.
            Near(new Vector3(10, 5, 30), player.EvaluateMovePosition(1.5f));
            // With no target path set, target evaluation gives the zero vector, and IsLoaded stays
            // false.
            Near(Vector3.zero, player.EvaluateTargetPosition(0.5f));
            Assert.False(player.IsLoaded());

            // The lock works in the node's local axes: the node is turned 90 degrees about y.
            var nodeT = new GameObject("node").transform;
            nodeT.rotation = Quaternion.Euler(0, 90, 0);
            var target = new GameObject("target").transform;
            target.position = new Vector3(0, 0, -3);
            var followLock = new GameObject("lock").AddComponent<CA_LuaCameraFollowLock>();
            followLock.transform.position = new Vector3(0, 7, 0);
            // Only x is followed, at distance 2; with the node turned 90 degrees about y, local +x
            // is world -z.
            followLock.SetFollowAxis(true, false, false);
            followLock.SetFollowDistance(2, 0, 0);
            followLock.SetTarget(target, nodeT);
            EngineLoop.Run(1);
            // The target at z -3 is 3 along the node's local x; adding 2 gives 5, which is world z
            // -5, and the lock keeps its own y of 7.
            Near(new Vector3(0, 7, -5), followLock.transform.position);
            // After ClearTarget, moving the target no longer moves the lock.
            followLock.ClearTarget();
            target.position = new Vector3(0, 0, 50);
            EngineLoop.Run(1);
            Near(new Vector3(0, 7, -5), followLock.transform.position);
        }

        // CAM-5
        [Fact]
        public void ColliderBaseLayersChildCollidersAndObjectColliderSteers()
        {
            // The object's name carries the same number 7 that is passed to InitUnit below.
            var unit = new GameObject("Unit_7");
            var self = unit.AddComponent<CapsuleCollider>();
            var body = Child<BoxCollider>(unit.transform, "body", Ground);
            var head = Child<SphereCollider>(unit.transform, "head", Monster);
            var seat = new GameObject("Ride_Seat").transform;
            seat.SetParent(Child<Transform>(unit.transform, "mount"), false);
            // The rider collider sits under a Ride_Seat transform nested inside the unit's mount
            // child.
            var rider = Child<BoxCollider>(seat, "rider");
            var mover = unit.AddComponent<CP_ObjectCollider>();
            mover.m_kSelfCollider = self;

            using var env = new LuaEnv();
            env.Global.Set("unit", mover);
            env.Global.Set("head", head);
            // The mask 1 << 9 is the Monster layer; head starts disabled, AdjustRayCollider with
            // that mask enables it, and GetColliderScript maps head back to the mover with uuid 7.
            object[] r = env.DoString(@"
                unit:InitUnit(7, 1, true, false, 1 << 9)
                local before = head.enabled
                unit:AdjustRayCollider(1 << 9, true)
                return before, head.enabled, CS.Game.Collider.CP_ColliderBase.GetColliderScript(head).m_iUUID");
            Assert.Equal((false, true, 7L), ((bool)r[0], (bool)r[1], System.Convert.ToInt64(r[2])));
            // After InitUnit, the lookup by uuid 7 is expected to return the unit's transform.
            Assert.Same(unit.transform, RD_Utils.GetUnitInfo(7).kTransform);
            // Colliders under the Ride_Seat chain resolve to the mover, while the root's own
            // capsule resolves to null.
            Assert.Same(mover, CP_ColliderBase.GetColliderScript(rider));
            Assert.Null(CP_ColliderBase.GetColliderScript(self));

            mover.AdjustColliderSize(180, 40);
            // Each size is divided by 100: 180 gives height 1.8, 40 gives radius 0.4, and the
            // centre sits at half the height, 0.9.
            Assert.Equal((1.8f, 0.4f, 0.9f), (self.height, self.radius, self.center.y), new FloatTuple());
            // After the resize only the root capsule is expected to be enabled; the child body and
            // head colliders are off.
            Assert.False(body.enabled || head.enabled);
            Assert.True(self.enabled);

            // A wall on +x: the move slides along it, and a push into it turns back off the wall.
            mover.SetDynamicSimulationActive(true);
            // Turning dynamic simulation on adds a Rigidbody to the unit.
            Assert.NotNull(unit.GetComponent<Rigidbody>());
            var wall = new GameObject("wall") { layer = Obstruct }.AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(5, 0, 0);
            // MoveArrived toward x 10 is expected to return the wall at x 5, which sits on the
            // obstruct layer.
            Assert.Same(wall, mover.MoveArrived(10, 0, 0));
            // The contact normal points to -x, as for a wall touching the unit on its +x side.
            Send(mover, "OnCollisionEnter", new Collision(wall, Vector3.zero, new ContactPoint(new Vector3(0.5f, 0, 0), Vector3.left)));
            // Clamping drops the x part that pushes into the wall, so (1, 0, 1) normalized leaves
            // only z, which normalizes to (0, 0, 1).
            Near(new Vector3(0, 0, 1), mover.ClampMoveDirection(new Vector3(1, 0, 1).normalized).normalized);
            env.Global.Set("mover", mover);
            // XLua returns the out parameters as extra values after the bool, so r holds the flag,
            // then x and z.
            r = env.DoString("return mover:TryGetDirection(1, 0, 1)");
            Assert.Equal(true, r[0]);
            Assert.Equal(-0.16, (double)r[1], 4);
            Assert.Equal(0.0, (double)r[2], 4);
            Send(mover, "OnCollisionExit", new Collision(wall, Vector3.zero));
            // With the contact gone the method returns false and passes the input direction
            // through unchanged.
            Assert.False(mover.TryGetDirection(1, 0, 1, out float x, out float z));
            Assert.Equal((1f, 0f), (x, z));

            // Physics keeps stepping until the last object with dynamic simulation turns it off.
            var other = new GameObject("other").AddComponent<CP_ObjectCollider>();
            other.SetDynamicSimulationActive(true);
            other.SetDynamicSimulationActive(false);
            // One object still simulating keeps FixedUpdate mode; Script mode returns only when
            // the last one stops.
            Assert.Equal(SimulationMode.FixedUpdate, Physics.simulationMode);
            mover.SetDynamicSimulationActive(false);
            Assert.Equal(SimulationMode.Script, Physics.simulationMode);

            // The shadow manager numbers the objects that show a role shadow.
            Set(mover, "m_bUseRoleShadow", true);
            mover.OnSimpleObjectShow();
            // Show adds this object to the shadow manager's count and Hide takes it back out.
            Assert.Equal(1, SingletonMonoBehaviour<RoleShadowManager>.Instance.Count);
            mover.OnSimpleObjectHide();
            Assert.Equal(0, SingletonMonoBehaviour<RoleShadowManager>.Instance.Count);
        }

        // CAM-6
        [Fact]
        public void OcclusionManagerReportsAnOccluderEnteringAndLeaving()
        {
            var camera = new GameObject("cam").AddComponent<Camera>();
            // The camera at z -20 looks along +z by default, so the monster at (3, 0, -10) lies
            // between it and the player at the origin.
            camera.transform.position = new Vector3(0, 0, -20);
            LC_WorldManager world = LC_WorldManager.Instance;
            world.m_kMainCamera = camera;
            world.SetPlayerTransform(new GameObject("player").transform);

            var monster = new GameObject("Unit_42").AddComponent<CP_ColliderBase>();
            Child<SphereCollider>(monster.transform, "body", Monster);
            monster.InitUnit(42, 2);
            monster.transform.position = new Vector3(3, 0, -10);
            var ignored = new GameObject("Unit_43").AddComponent<CP_ColliderBase>();
            Child<SphereCollider>(ignored.transform, "body", Monster);
            ignored.InitUnit(43, 2);
            // Unit 43 sits on the line of sight, but its id goes to AddIgnoreId below and it is
            // never reported.
            ignored.transform.position = new Vector3(0, 0, -5);

            var events = new List<string>();
            using var env = new LuaEnv();
            // The Lua callback formats each report as the id followed by on or off.
            env.Global.Set("report", new System.Action<string>(events.Add));
            env.Global.Set("ids", new List<long> { 43 });
            env.DoString(@"
                local m = CS.LC_CamOcclusionManager.Instance
                m.OnOcclusionCallBack = function(id, blocking) report(tostring(id) .. (blocking and ' on' or ' off')) end
                m:InitGame()
                m:AddIgnoreId(ids)");
            LC_CamOcclusionManager manager = LC_CamOcclusionManager.Instance;
            Assert.True(manager.IsWorking());
            // The first update reports nothing and the second reports 42 as blocking, so the test
            // expects a change to appear only on the second update.
            manager.DoUpdate();
            Assert.Empty(events);
            manager.DoUpdate();
            Assert.Equal(new[] { "42 on" }, events);
            // At x 30 the monster is off the line of sight, and two more updates report it off.
            monster.transform.position = new Vector3(30, 0, -10);
            manager.DoUpdate();
            manager.DoUpdate();
            Assert.Equal(new[] { "42 on", "42 off" }, events);
            env.DoString("CS.LC_CamOcclusionManager.Instance:DeInit()");
            Assert.False(manager.IsWorking());
            // Drops the Lua function held by the manager before the Lua environment is disposed at
            // the end of the method.
            manager.OnOcclusionCallBack = null;
        }

        // CAM-7 (and the ray cast arc is the drawn arc when the direction is not a unit vector)
        [Fact]
        public void PhysicsHelpersHitGroundAndParabolaLandsWhereTheArcMeetsIt()
        {
            GroundBox();
            var camera = new GameObject("cam").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 10, 0);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            // The camera 10 up with a 90 degree pitch looks straight down, so the viewport centre
            // ray hits the ground top at the origin.
            Assert.True(PS_Physics.RaycastGroundFromViewport(camera, new Vector3(0.5f, 0.5f, 0), 100, out RaycastHit hit));
            Near(Vector3.zero, hit.point);
            var unit = new GameObject("Unit_9").AddComponent<CP_ColliderBase>();
            Child<SphereCollider>(unit.transform, "body", Monster).transform.position = new Vector3(0, 2, 0);
            unit.InitUnit(9, 1);
            // Unit 9's sphere is centred at y 2 with Unity's default radius 0.5, so its top, at
            // 2.5, is the reported hit height.
            Assert.True(PS_Physics.RaycastScreenCenter(camera, 100, 1 << Monster, true, out long uuid, out _, out float y, out _));
            Assert.Equal((9L, 2.5f), (uuid, y));
            // The nearest unit under the crosshair is hit, whatever order the units were made in.
            foreach ((int id, float height) in new[] { (10, 5f), (11, 7f) })
            {
                var nearer = new GameObject("Unit_" + id).AddComponent<CP_ColliderBase>();
                Child<SphereCollider>(nearer.transform, "body", Monster).transform.position = new Vector3(0, height, 0);
                nearer.InitUnit(id, 1);
            }
            // Units at 5 and 7 are both nearer the camera at y 10; the one at 7 is nearest, and
            // its top at 7.5 is reported.
            Assert.True(PS_Physics.RaycastScreenCenter(camera, 100, 1 << Monster, true, out uuid, out _, out y, out _));
            Assert.Equal((11L, 7.5f), (uuid, y));
            // qw 0.70711 is cos 45°, the w part of a 90 degree turn about one axis, and y 0 is the
            // ground top.
            Assert.True(PS_Physics.SnapToGround(new Vector3(-1, 1, 0), Vector3.up, new Vector3(0, 0.2f, 0), 2, 1 << Ground, out _, out y, out _, out _, out _, out _, out float qw));
            // Facing the move (+x) on flat ground.
            Assert.Equal((0f, 0.70711f), (y, qw), new FloatTuple());
            // Searching from just above the ground top finds the surface at y 0.
            Assert.True(PS_Physics.FindNearestSurface(new Vector3(0, 0.6f, 0), Vector3.forward, 1, 1 << Ground, out _, out y, out _, out _, out _, out _, out _));
            Assert.Equal(0f, y, 4);

            // The range effect comes from a pool load by id; the game's frame advances the loader.
            NewResourceManager.Instance.Init();
            // An empty prefab file is created under the streaming assets path before it is loaded
            // by name.
            string file = Path.Combine(Application.streamingAssetsPath, "fx_range.prefab");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            long fxId = UT_ResourceLoadManager.Instance.LoadUObjectToID("fx_range.prefab", id => { });
            // After one frame the resource manager is updated and then pending callbacks run, in
            // that order; this id is then passed to SetGfx.
            EngineLoop.Run(1);
            NewResourceManager.Instance.Update(Time.deltaTime);
            UT_ResourceLoadManager.RunProcessObjectCallBack();

            var parabola = new GameObject("parabola").AddComponent<LC_Parabola>();
            var line = parabola.gameObject.AddComponent<LineRenderer>();
            // lineRenderer is a private field, so it is set through reflection.
            Set(parabola, "lineRenderer", line);
            using var env = new LuaEnv();
            env.Global.Set("p", parabola);
            // SetData gets a start of (0, 1, 0), a direction of (1, 1, 0), which is 45 degrees, a
            // speed of 10 and gravity of -9.8.
            env.DoString($@"
                local V = CS.UnityEngine.Vector3
                p:SetGfx({fxId}, true)
                p:SetData(V(0, 1, 0), V(1, 1, 0), 10, -9.8, 0, -1, -1)");
            // Launched at 45 degrees and 10 m/s from 1 m up, it lands about 11.1 m away; the chords are 0.5 s long.
            Assert.InRange(parabola.endPos.x, 10.9f, 11.2f);
            // Each velocity part is 10 × cos 45° ≈ 7.07, and 1 + 7.07t - 4.9t² = 0 gives t ≈ 1.57
            // s, so x ≈ 7.07 × 1.57 ≈ 11.1 at y 0.
            Assert.Equal(0f, parabola.endPos.y, 4);
            // The range effect is expected at the landing point plus the class's fixed offset.
            Near(parabola.endPos + LC_Parabola.m_kOffset, parabola.m_kRangeGfxTrans.position);
            Assert.Equal(3, line.positionCount);
            env.DoString("p:Clean()");
            // Clean empties the line.
            Assert.Equal(0, line.positionCount);
        }

        /// <summary>
        /// Tuple comparers that accept each item within 1e-4; hash codes are constant, so they
        /// never separate tuples that Equals accepts.
        /// </summary>
        sealed class FloatTuple : IEqualityComparer<(float, float, float)>, IEqualityComparer<(float, float)>
        {
            static bool Near(float a, float b) => System.Math.Abs(a - b) < 1e-4f;
            public bool Equals((float, float, float) a, (float, float, float) b) => Near(a.Item1, b.Item1) && Near(a.Item2, b.Item2) && Near(a.Item3, b.Item3);
            public bool Equals((float, float) a, (float, float) b) => Near(a.Item1, b.Item1) && Near(a.Item2, b.Item2);
            public int GetHashCode((float, float, float) v) => 0;
            public int GetHashCode((float, float) v) => 0;
        }
    }
}
