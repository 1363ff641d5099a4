/*
 * Scene-side systems are driven the way the game drives them. Some tests run the engine loop, some
 * call a manager's Tick or Update directly each frame, and some run Lua scripts through XLua.
 * Model builds a registered scene model with one renderer, and SharedArray links a Lua table to a
 * C# accessor that Lua-called code reads its arguments from and writes results into. Tests that
 * need data first write it as files under the data, Resources or streaming assets folders. Several
 * tests put static state back at their end, such as cameras, environment variables, view range
 * stacks and callback queues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Google.Protobuf;
using HappyEngine.GPUDrivenTerrain;
using HappyEngine.WorldStream.WorldStreamTool;
using Script.CSharp.Scene.Lightingmap;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using XLua;
using Xunit;

namespace Game.Tests
{
    // Scene models, streaming and rendering helpers, run through the engine loop, from Lua, or by
    // calling the manager as the program's frame does.
    public class SceneTests : EngineTest
    {
        // A model object with a renderer below it, registered under id once it is enabled, as the
        // scene would load it.
        static T Model<T>(string name, int id, Vector3 position) where T : MonoBehaviour, IBindingUid
        {
            var go = new GameObject(name);
            // The object is kept inactive until Uid is set, so registration on enable uses the
            // given id and not the component's default.
            go.SetActive(false);
            go.transform.position = position;
            var model = go.AddComponent<T>();
            model.Uid = id;
            var mesh = new GameObject("Mesh");
            mesh.transform.SetParent(go.transform);
            mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            go.SetActive(true);
            return model;
        }

        static LuaArrAccess SharedArray(LuaEnv env, int size)
        {
            LuaArrAccessAPI.Register(env.L);
            // Builds a table of size zeros (size 3 gives arr = {0,0,0}) and pins it to the
            // accessor. Register must run first so that CS.LuaArrAccessAPI.Get is available. Lua
            // indexes from 1, so scripts fill arr[1] onward.
            env.DoString("arr = {" + string.Join(",", Enumerable.Repeat("0", size)) + "} acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)");
            return env.Global.Get<LuaArrAccess>("acc");
        }

        // SC-1
        [Fact]
        public void ModelHiddenForTwoReasonsShowsOnlyWhenBothAreCleared()
        {
            var manager = SceneStaticModelManager.Instance;
            var tree = Model<SceneModelBinding>("Tree", 101, Vector3.zero);
            var statue = Model<GPUSkinningPlayerMonoWithBinding>("Statue", 102, Vector3.zero);
            Renderer renderer = tree.GetComponentInChildren<Renderer>();
            Assert.True(manager.HasModel(101) && manager.HasModel(102));
            manager.PlayAnimation(102, "Idle");

            // The model is hidden under two flags. Clearing only Occlusion keeps it hidden, and
            // the renderer turns on only once LuaLogic is cleared too.
            manager.SetModelVisible(101, false, SceneStaticModelManager.enum_EnableFlag.LuaLogic);
            manager.SetModelVisible(101, false, SceneStaticModelManager.enum_EnableFlag.Occlusion);
            manager.SetModelVisible(101, true, SceneStaticModelManager.enum_EnableFlag.Occlusion);
            Assert.False(renderer.enabled);
            manager.SetModelVisible(101, true, SceneStaticModelManager.enum_EnableFlag.LuaLogic);
            Assert.True(renderer.enabled);

            // Deactivating the objects removes both ids from the manager.
            tree.gameObject.SetActive(false);
            statue.gameObject.SetActive(false);
            Assert.False(manager.HasModel(101) || manager.HasModel(102));
        }

        // SC-2
        [Fact]
        public void WallBetweenCameraAndPlayerFadesOutAndShowsAgainWhenFadingStops()
        {
            // Layers.txt names layer 9 SceneObject, so the mask below finds it, and the wall,
            // moved to layer 9, falls inside that mask.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Application.dataPath).FullName, "Layers.txt"), "9 SceneObject\n");
            SceneModelOcclusionFader.OccludeLayerMask = LayerMask.GetMask("SceneObject");
            var camera = new GameObject("Main Camera").AddComponent<UnityEngine.Camera>();
            LC_WorldManager.Instance.m_kMainCamera = camera;
            var controller = new GameObject("Effects").AddComponent<RD_RenderEffectController>();
            // Fading to intensity 0 at speed 10 is expected to finish within the 20 frames below,
            // leaving the renderer off.
            controller.occludeFadeIntansity = 0f;
            controller.occludeFadeSpeed = 10f;
            var wall = Model<SceneModelBinding>("Wall", 201, new Vector3(0, 0, 5));
            wall.gameObject.layer = 9;
            wall.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
            Renderer renderer = wall.GetComponentInChildren<Renderer>();
            var player = new GameObject("Player").transform;
            // The camera sits at the origin and the player at (0, -2, 10), so the line between
            // them crosses z = 5 at y = -1. That point is inside the wall's 4 by 4 box, which puts
            // the wall between them.
            player.position = new Vector3(0, -2, 10);

            var manager = SceneStaticModelManager.Instance;
            manager.Init();
            manager.AttachFader();
            SceneModelOcclusionFader.Instance.m_kTarget = player;
            // Each frame runs the loop and then ticks the manager, which the test calls itself in
            // place of the game's frame.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.Run(1);
                manager.Tick();
            }
            Assert.False(renderer.enabled);

            // With fading turned off, a single Tick puts the renderer back on.
            controller.enableModelFade = false;
            manager.Tick();
            Assert.True(renderer.enabled);
            manager.DetachFader();
        }

        // SC-3
        [Fact]
        public void SceneParticlesTurnOnNearTheTargetAndOffFarFromIt()
        {
            // The target stands at the origin. The near system, 10 away, starts inactive and the
            // far one, 100 away, starts playing. After ten ticks each has been switched to match
            // its distance.
            var manager = SceneParticleManager.Instance;
            manager.Init();
            var near = new GameObject("Near").AddComponent<ParticleSystem>();
            near.transform.position = new Vector3(10, 0, 0);
            near.gameObject.SetActive(false);
            var far = new GameObject("Far").AddComponent<ParticleSystem>();
            far.transform.position = new Vector3(100, 0, 0);
            far.Play();
            manager.SetTarget(new GameObject("Player").transform);
            manager.AddParticles(new[] { near, far });
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.Run(1);
                manager.Tick();
            }
            Assert.True(near.gameObject.activeSelf && near.isPlaying);
            Assert.False(far.gameObject.activeSelf || far.isPlaying);
            // The removal is checked only after a Tick has run.
            manager.RemoveParticles(new[] { near, far });
            manager.Tick();
            Assert.Empty(manager.GetParticles());
            manager.SetTarget(null);
            manager.Uninit();
        }

        // SC-4
        [Fact]
        public void ChangingLightingSetupSwitchesLightmapsAndClearsThePreviousRenderers()
        {
            var go = new GameObject("Lighting");
            // The object stays inactive while the private setup list is set by reflection, so the
            // list is in place when the component enables.
            go.SetActive(false);
            var lighting = go.AddComponent<SC_MultiLightmap>();
            var rock = new GameObject("Rock").AddComponent<MeshRenderer>();
            var tree = new GameObject("Tree").AddComponent<MeshRenderer>();
            // Builds one named setup with the given number of 2 by 2 lightmap textures, a fog
            // density, and each renderer's lightmap index with a 0.5 scale.
            LightingmapInfo Setup(string key, int lightmaps, float fog, params (MeshRenderer, int)[] renderers)
            {
                var info = new LightingmapInfo
                {
                    m_kKey = key,
                    m_kLightInfos = new List<LightInfo>(),
                    m_kLightmapDatas = new List<Script.CSharp.Scene.Lightingmap.LightmapData>(),
                    m_kRendererLightingmapInfos = new List<RendererLightingmapInfo>(),
                    m_kEnvSetting = new EnvSetting { m_fFogDensity = fog },
                };
                for (int i = 0; i < lightmaps; i++)
                    info.m_kLightmapDatas.Add(new Script.CSharp.Scene.Lightingmap.LightmapData { m_kLightmapColor = new Texture2D(2, 2) });
                foreach (var (renderer, index) in renderers)
                    info.m_kRendererLightingmapInfos.Add(new RendererLightingmapInfo { m_kRenderer = renderer, m_iLightmapIndex = index, m_kScaleOffset = new Vector4(0.5f, 0.5f, 0, 0) });
                return info;
            }
            // Day has two lightmaps, with rock at index 1 and tree at 0. Night has one lightmap
            // and lists only the tree.
            typeof(SC_MultiLightmap).GetField("m_kLightmapInfos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lighting,
                new List<LightingmapInfo> { Setup("day", 2, 0.01f, (rock, 1), (tree, 0)), Setup("night", 1, 0.05f, (tree, 0)) });
            go.SetActive(true);

            SC_MultiLightmap.ChangeLightingmap("day");
            Assert.Equal(1, rock.lightmapIndex);
            Assert.Equal(2, LightmapSettings.lightmaps.Length);
            // Switching to night resets rock, which night does not list, to -1. Tree stays at 0,
            // one lightmap remains, and night's fog of 0.05 is applied.
            SC_MultiLightmap.ChangeLightingmap("night");
            Assert.Equal(-1, rock.lightmapIndex);
            Assert.Equal(0, tree.lightmapIndex);
            Assert.Single(LightmapSettings.lightmaps);
            Assert.Equal(0.05f, RenderSettings.fogDensity);
        }

        // SC-5
        [Fact]
        public void DebugLineBecomesOneQuadOfFourVerticesAndSixIndices()
        {
            var camera = new GameObject("Main Camera").AddComponent<UnityEngine.Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            var data = camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
            data.scriptableRenderer.rendererFeatures.Add(ScriptableObject.CreateInstance<URP_DebugShapeDrawer>());
            LC_WorldManager.Instance.m_kMainCamera = camera;
            // CamMain is cleared before the singleton is taken and again at the end, so no camera
            // from another test carries over.
            TB_DebugShapeDrawer.CamMain = null;
            TB_DebugShapeDrawer drawer = TB_DebugShapeDrawer.Singleton;

            TB_DebugShapeDrawer.DrawDebugLine(Vector3.zero, Vector3.right, Color.red);
            Assert.True(URP_DrawerBootstrapper.bUrpFeatureActive());
            // The combined mesh is read after the URP feature's draw action has run.
            Assert.True(URP_DebugShapeDrawer.m_kDrawAction(new CommandBuffer()));
            var mesh = (Mesh)typeof(TB_DebugShapeDrawer).GetField("m_kCombinedMesh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawer);
            // One line becomes one quad: 4 vertices and two triangles of 3 indices each, 6 in all.
            Assert.Equal(4, mesh.vertexCount);
            Assert.Equal(6, mesh.triangles.Length);
            TB_DebugShapeDrawer.FlashDebuginfo();
            TB_DebugShapeDrawer.CamMain = null;
        }

        // SC-6
        [Fact]
        public void ChunkOfTwoInstancesCombinesIntoOneMeshOfTwoSubmeshes()
        {
            var element = new SceneStream.MapElement();
            for (int i = 0; i < 2; i++)
            {
                element.MKID.Add(i + 1);
                // The two transforms differ only in their fourth value, i * 4, which gives 0 and
                // 4. Both instances use rock.asset but different materials, so the chunk gets one
                // submesh and one material slot for each.
                element.MKWorldMatrix4X4.Add(new float[] { 1, 0, 0, i * 4, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
                element.MKMeshPaths.Add("rock.asset");
                element.MKMaterialPaths.Add(i == 0 ? "rock.mat" : "moss.mat");
                element.MLightmapScaleOffset.Add(new float[] { 1, 1, 0, 0 });
                element.MRealtimeLightmapScaleOffset.Add(new float[] { 1, 1, 0, 0 });
            }
            // With one row and one column the only chunk is (0, 0), which LoadChunkAt builds for
            // the player as the child Combine(0,0).
            var map = new SceneStream.MapInfo { MISplitCount = 64, MIRow = 1, MICol = 1 };
            map.MKMapElements.Add(element);
            string resources = Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources")).FullName;
            File.WriteAllBytes(Path.Combine(resources, "stream.bytes"), map.ToByteArray());

            var go = new GameObject("Stream");
            go.SetActive(false);
            var stream = go.AddComponent<UM_SceneStreamManager>();
            // Resources.Load takes the path without its extension, so stream.bytes loads as
            // "stream". The component is added inactive so textAsset is set before it enables.
            stream.textAsset = Resources.Load<TextAsset>("stream");
            go.SetActive(true);
            var target = new GameObject("Player").transform;
            target.position = new Vector3(10, 0, 20);
            stream.LoadChunkAt(target);

            Transform chunk = go.transform.Find("Combine(0,0)");
            Assert.NotNull(chunk);
            Assert.Equal(2, chunk.GetComponent<MeshFilter>().sharedMesh.subMeshCount);
            Assert.Equal(2, chunk.GetComponent<MeshRenderer>().sharedMaterials.Length);

            // The materials load after the chunk's renderer is made, and reach it.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Application.streamingAssetsPath).FullName, "rock.mat"), "");
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "moss.mat"), "");
            // One loop run, one resource manager update and one drain deliver both materials, in
            // instance order: rock, then moss. m?.name lets an unfilled slot show as null in the
            // comparison.
            EngineLoop.Run(1);
            HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager.Instance.Update(Time.deltaTime);
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            Assert.Equal(new[] { "rock", "moss" }, chunk.GetComponent<MeshRenderer>().sharedMaterials.Select(m => m?.name));
        }

        // SC-7
        [Fact]
        public void ViewRangesArePushedAndRestoredAndQualitySetsTerrainParameters()
        {
            WS_WorldStreamProxy.InstallResMgr();
            WS_WorldStreamProxy.Init();
            Assert.NotNull(WorldStreamFacade.Instance.MainView);

            int view = WS_WorldStreamProxy.CreateView(false, () => new Vector3(1, 2, 3));
            // Push saves the five ranges, the 1s overwrite them, and Pop brings the saved set
            // back, so layer 2 reads 30, the third value.
            WS_WorldStreamProxy.SetViewRange(view, 10, 20, 30, 40, 50);
            WS_WorldStreamProxy.PushViewRange(view);
            WS_WorldStreamProxy.SetViewRange(view, 1, 1, 1, 1, 1);
            WS_WorldStreamProxy.PopViewRange(view);
            StreamingWorldView streamView = WorldStreamFacade.Instance.GetViewByIndex(view);
            Assert.Equal(30f, streamView.LayerSettings[2].ViewRange);
            Assert.Equal(new Vector3(1, 2, 3), streamView.GetViewPosition());

            // Quality level 2 is expected to set the clipmap's pixels per meter to 18 and its
            // patch size to 24.
            WS_WorldStreamProxy.ApplyDefaultSettings(2);
            Assert.Equal(18, GPUDrivenTerrainBase.ClipmapBasePixelsPerMeter());
            Assert.Equal(24, GPUDrivenTerrainBase.ClipmapPatchSize());
            // While set, the custom function decides the view position. It is set back to null so
            // it does not carry into later code.
            WS_WorldStreamProxy.CustomViewPositionFunc = () => new Vector3(5, 0, 5);
            Assert.Equal(new Vector3(5, 0, 5), WS_WorldStreamProxy.GetViewPosition());
            WS_WorldStreamProxy.CustomViewPositionFunc = null;
            // Each fixed view keeps the position that it was created at.
            int first = WS_WorldStreamProxy.CreateFixedView(1, 0, 1);
            int second = WS_WorldStreamProxy.CreateFixedView(9, 0, 9);
            Assert.Equal(new Vector3(1, 0, 1), WorldStreamFacade.Instance.GetViewByIndex(first).GetViewPosition());
            // The views are destroyed newest first, then the range stack is cleared so no pushed
            // ranges outlive the test.
            WS_WorldStreamProxy.DestroyView(second);
            WS_WorldStreamProxy.DestroyView(first);
            WS_WorldStreamProxy.DestroyView(view);
            WS_WorldStreamProxy.ClearViewRangeStack();
        }

        // SC-8
        [Fact]
        public void FollowerAcceleratesTowardItsTargetAndSnapsPastTheMaxDistance()
        {
            using var env = new LuaEnv();
            SharedArray(env, 8);
            env.Global.Set("pet", new GameObject("Pet").transform);
            // The accessor is handed over and arr[1..4] filled before SetFollowParams is called.
            // The first target is x = 10.
            env.DoString(@"
                CS.PendantFollowDriver.SetArgs(acc)
                arr[1] = 1 arr[2] = 10 arr[3] = 20 arr[4] = 5
                local d = CS.PendantFollowDriver.Get()
                d:SetFollowParams()
                d:SetCustomTarget(10, 0, 0)
                d:Bind(pet)
                d:Tick(0.1, 0) x1 = pet.position.x
                d:Tick(0.1, 0.1) x2 = pet.position.x
                d:SetCustomTarget(100, 0, 0)
                d:Tick(0.1, 0.2) x3 = pet.position.x
                d:Release()");
            double x1 = env.Global.Get<double>("x1"), x2 = env.Global.Get<double>("x2");
            // The follower accelerates, so the second 0.1 s step must be longer than the first (x1
            // = 1 and x2 = 3 would pass). After the target jumps to 100, one tick lands on it to
            // three places.
            Assert.True(x1 > 0 && x2 - x1 > x1);
            Assert.Equal(100, env.Global.Get<double>("x3"), 3);
        }

        // SC-9
        [Fact]
        public void SavedResolutionOffItsRatioIsRepairedAndWindowSizeIsSaved()
        {
            // The saved 1920 by 1200 does not fit the saved 16:9 ratio, whose height at 1920 wide
            // is 1920 * 9 / 16 = 1080. Init repairs it to 1920 by 1080 and applies it windowed,
            // because IsFullScreen is 0.
            PlayerPrefs.SetInt("ResolutionX", 1920);
            PlayerPrefs.SetInt("ResolutionY", 1200);
            PlayerPrefs.SetInt("ResolutionRatioX", 16);
            PlayerPrefs.SetInt("ResolutionRatioY", 9);
            PlayerPrefs.SetInt("IsFullScreen", 0);
            var resolution = HappyEngine.Base.Singleton<ResolutionManager>.Instance;
            resolution.Init();
            Assert.Equal(new Vector2Int(1920, 1080), resolution.resolution);
            Assert.Equal(1080, Screen.height);
            Assert.False(Screen.fullScreen);

            // RefreshScreenData writes the changed size back to the prefs, so ResolutionY reads
            // 720.
            resolution.SetResolution(1280, 720);
            resolution.RefreshScreenData();
            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, PlayerPrefs.GetInt("ResolutionY"));
            resolution.Uninit();
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        }

        // SC-10: the scene list in StreamingAssets names one scene; the tool loads it and sweeps the camera target along
        // its one lane (x = 20, the ground being 40 by 20), the resource manager ticked as the Launcher ticks it.
        [Fact]
        public void ProfilerToolLoadsTheListedSceneAndSweepsIt()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            // The list names SC_Test, while the scene file and the logged names use lower case
            // sc_test.
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "UwaTestScene.txt"), "SC_Test");
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "sc_test.unity"), "");
            var resources = HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager.Instance;
            resources.Init();
            // The ground's bounds span x 0 to 40 and z 0 to 20, whose middle in x is 20.
            new GameObject("Ground").AddComponent<MeshRenderer>().bounds = new Bounds(new Vector3(20, 0, 10), new Vector3(40, 0, 20));
            var go = new GameObject("SceneProfiler");
            // The tool stays inactive while its input field, camera, target and private resVer
            // text are set, so it enables with all of them in place.
            go.SetActive(false);
            var tool = go.AddComponent<CP_SceneProfilerTools>();
            tool.m_kMapName = go.AddComponent<TMPro.TMP_InputField>();
            tool.m_camera = go.AddComponent<UnityEngine.Camera>();
            tool.m_kTarget = new GameObject("Target").transform;
            new GameObject("VCam").AddComponent<Cinemachine.CinemachineVirtualCamera>().transform.SetParent(tool.m_kTarget);
            typeof(CP_SceneProfilerTools).GetField("resVer", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(tool, go.AddComponent<TMPro.TextMeshProUGUI>());
            go.SetActive(true);

            var logs = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += onLog;
            float laneX = 0;
            // The scene list is read off the main thread, so frames run until the sweep ends, at
            // most 10 s of real time; each frame also ticks the resource manager, as the Launcher does.
            Media.RunUntil(() =>
            {
                resources.Update(Time.deltaTime);
                // laneX is taken while the log reports profiler time 2. The wait ends once the
                // end-of-test line has been logged.
                if (logs.Contains("SceneName: sc_test, ProfilerTime: 2"))
                    laneX = tool.m_kTarget.position.x;
                return logs.Contains("Scene test end sc_test");
            }, 10);
            Application.logMessageReceived -= onLog;
            // Nothing in the tool drains the scene's load callback: the unload drops it, and one
            // drain takes its id off the static queue so that the next test starts clean.
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID((long)typeof(CP_SceneProfilerTools).GetField("nCurSceneLoadID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tool));
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            Assert.Contains("UwaTest Message: Loaded UwaTestScene.txt Success: SC_Test", logs);
            Assert.Contains("Scene test end sc_test", logs);
            Assert.Equal("sc_test", SceneManager.GetActiveScene().name);
            Assert.Equal(20, laneX);
        }

        // SC-10
        [Fact]
        public void GpuTierOfAKnownCardIsReadFromTheDatabase()
        {
            string resources = Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources")).FullName;
            // There are two entries, a short pattern with tier 2 and a longer one with tier 3, and
            // both match the card name set below. The expected tier 3 comes from the longer match.
            File.WriteAllText(Path.Combine(resources, "PCGPUInfoData.json"),
                "{\"PCGPUInfo\": [{\"Vendor\": \"NVIDIA\", \"Pattern\": \"RTX\", \"Tier\": 2, \"VRAM_MB\": 8192}," +
                " {\"Vendor\": \"NVIDIA\", \"Pattern\": \"RTX 3060\", \"Tier\": 3, \"VRAM_MB\": 12288}]}");
            // The card's name and memory come from these variables. ResetCache drops the cached
            // tier so that GetTier reads them again.
            Environment.SetEnvironmentVariable("GAME_GPU_NAME", "NVIDIA GeForce RTX 3060");
            Environment.SetEnvironmentVariable("GAME_GPU_MEMORY_MB", "12288");
            try
            {
                PCGpuTierDetector.ResetCache();
                // The machine's own memory and cores may cap the card's tier 3 at 2.
                int expected = SystemInfo.systemMemorySize >= 8192 && SystemInfo.processorCount >= 4 ? 3 : 2;
                Assert.Equal(expected, PCGpuTierDetector.GetTier());

                // Less than half the card's memory lowers the database tier by one.
                string downgrade = null;
                Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("[PCGpuTierDetector] VRAM validation")) downgrade = text; };
                Application.logMessageReceived += onLog;
                // 4096 MB is below 6144, half of the listed 12288 MB, so tier 3 drops to 2 and the
                // log line reports it.
                Environment.SetEnvironmentVariable("GAME_GPU_MEMORY_MB", "4096");
                PCGpuTierDetector.ResetCache();
                Assert.Equal(2, PCGpuTierDetector.GetTier());
                Application.logMessageReceived -= onLog;
                Assert.EndsWith("downgrade tier 3->2", downgrade);
            }
            finally
            {
                // Clearing the variables and the cache keeps this card's tier from reaching other
                // tests.
                Environment.SetEnvironmentVariable("GAME_GPU_NAME", null);
                Environment.SetEnvironmentVariable("GAME_GPU_MEMORY_MB", null);
                PCGpuTierDetector.ResetCache();
            }
        }

        // SC-11
        [Fact]
        public void LuaSpatialManagerAnswersOverlapQueriesInTheSharedArray()
        {
            using var env = new LuaEnv();
            SharedArray(env, 8);
            // Each call takes its arguments from arr, filled just before it. The handle returned
            // by H.Obf_Bd goes back in arr[1] to the later calls and is passed to H.Obf_cd at the
            // end. The last call writes into arr, and its first two values are read as count and
            // first, expected to be 2 and 7.
            env.DoString(@"
                local H = CS.UT_SceneObjectManagerHelper
                H.Obf_ed(acc)
                arr[1] = 0 arr[2] = 0 arr[3] = 100 arr[4] = 100 arr[5] = 1
                local mgr = H.Obf_Bd()
                arr[1] = mgr arr[2] = 7 arr[3] = 10 arr[4] = 10 arr[5] = 2 arr[6] = 2 arr[7] = 1
                added = H.Obf_Cd()
                arr[1] = mgr arr[2] = 8 arr[3] = 50 arr[4] = 50 arr[5] = 2 arr[6] = 2 arr[7] = 1
                H.Obf_Cd()
                arr[1] = mgr arr[2] = 0 arr[3] = 0 arr[4] = 20 arr[5] = 20 arr[6] = 8 arr[7] = 0
                H.Obf_Ed()
                count, first = arr[1], arr[2]
                H.Obf_cd(mgr)");
            Assert.True(env.Global.Get<bool>("added"));
            Assert.Equal(2, env.Global.Get<double>("count"));
            Assert.Equal(7, env.Global.Get<double>("first"));
        }

        // SC-12
        [Fact]
        public void SmallSceneComponentsSetAmbientAndTakeTheirParentAlong()
        {
            var envLight = new GameObject("Env").AddComponent<JClusterLightEnvoriment>();
            envLight.ambientColor = Color.red;
            var root = new GameObject("Walker Root");
            var walker = new GameObject("Walker");
            walker.transform.SetParent(root.transform);
            walker.AddComponent<CharacterController>();
            walker.AddComponent<AudioSceneCharacter>();
            // After two frames the ambient color is in the global shader property, and the walker
            // at the origin has not moved.
            EngineLoop.Run(2);
            Assert.Equal(Color.red, Shader.GetGlobalColor(Shader.PropertyToID("_ROCAmbientColor")));
            Assert.Equal(Vector3.zero, walker.transform.position);

            // Destroy takes effect at the end of a frame, so two more frames run. root == null
            // uses Unity's destroyed-object check and shows that the root was removed along with
            // its child.
            UnityEngine.Object.Destroy(walker);
            EngineLoop.Run(2);
            Assert.True(root == null);
        }
    }
}
