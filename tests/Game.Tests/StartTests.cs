/*
 * Starts GameMain on an object built in the hierarchy the scene gives it, then drives it frame by
 * frame with the engine loop. The checks cover module start-up, the Lua launch, deferred restart,
 * low-memory and game-start handling, and a few standalone helpers. StartGameMain clears the Lua
 * state and script cache, writes launch.lua into streaming assets, and adds a LinuxPlayer asset
 * setting through reflection. It then assembles the camera and splash nodes under an inactive
 * object, assigns the setting and activates it. Private manager state is read through the Field
 * helpers. Dispose undoes the global state a started game leaves behind: the Lua state, the
 * occlusion singleton, the screen size and the quit hook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HappyEngine.Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // ST-2 … ST-5 and UTIL-4's join: GameMain as the scene makes it, driven by the engine loop.
    public class StartTests : EngineTest
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // The Lua entry: Launch.Init counts, the frame functions are bound again, low memory counts.
        const string LaunchLua = @"
Launch = {} GameMain = {} inits = 0 updates = 0 lowMemory = 0
function Update(dt, udt) updates = updates + 1 end
function Launch.Init() inits = inits + 1 CS.LA_LuaManager.Instance:GetXLuaUpdate() end
function GameMain.OnDestroy() end
";

        /// <summary>
        /// By default the start runs three frames, so Launch.Init and at least two Lua Update calls
        /// have happened when it returns.
        /// </summary>
        static GameMain StartGameMain(string lua = LaunchLua, int frames = 3)
        {
            // The Lua state and the script cache outlive a test's objects, as they outlive a scene.
            SingletonMonoBehaviour<LA_LuaManager>.Instance.UnInit(true);
            LA_LuaLoader.ClearCache();
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "launch.lua"), lua);
            // The settings list is private, so the LinuxPlayer entry is added through reflection.
            var setting = ScriptableObject.CreateInstance<AssetLoadingSetting>();
            ((List<AssetLoadingSetting.AssetSettingKeyAndValue>)typeof(AssetLoadingSetting).GetField("settings", Private).GetValue(setting))
                .Add(new AssetLoadingSetting.AssetSettingKeyAndValue { key = "LinuxPlayer", value = new AssetLoadingSetting.AssetSettingItem() });
            var go = new GameObject("GameMain");
            // The object stays inactive while components are added. Unity defers Awake until
            // activation, so GameMain starts with the camera, splash nodes and m_AssetSetting
            // already in place.
            go.SetActive(false);
            var world = go.AddComponent<LC_WorldManager>();
            var cam = new GameObject("Main Camera");
            cam.transform.SetParent(go.transform);
            world.m_kMainCamera = cam.AddComponent<UnityEngine.Camera>();
            world.m_kMainCameraTr = cam.transform;
            cam.AddComponent<Cinemachine.CinemachineBrain>();
            // This builds the path NodeRoot/UINode/SplashScreen under GameMain, which the
            // game-start test looks up.
            var splash = new GameObject("SplashScreen");
            splash.transform.SetParent(new GameObject("UINode").transform);
            splash.transform.parent.SetParent(new GameObject("NodeRoot").transform);
            splash.transform.parent.parent.SetParent(go.transform);
            var main = go.AddComponent<GameMain>();
            main.m_AssetSetting = setting;
            go.SetActive(true);
            EngineLoop.Run(frames);
            return main;
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name ends in a NullReferenceException.
        /// </summary>
        static object Field(object o, string name) => o.GetType().GetField(name, Private).GetValue(o);
        static Obf_Zb Manager(GameMain main) => (Obf_Zb)Field(main, "m_ModuleManager");
        static double LuaNumber(string name) => SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv().Global.Get<double>(name);

        /// <summary>
        /// The screen size is captured when the instance is built, so Dispose can restore it after
        /// the resolution manager has changed it.
        /// </summary>
        readonly Vector2Int m_ScreenSize = new Vector2Int(Screen.width, Screen.height);
        readonly bool m_FullScreen = Screen.fullScreen;

        public override void Dispose()
        {
            // GameMain is torn down while the scene still stands, so the singletons its UnInit asks
            // for belong to the scene that Reset then clears.
            foreach (GameMain main in UnityEngine.Object.FindObjectsOfType<GameMain>())
                UnityEngine.Object.DestroyImmediate(main.gameObject);
            // Nor does its Lua state.
            SingletonMonoBehaviour<LA_LuaManager>.Instance.UnInit(true);
            // Lua objects of the torn-down state are finalised now rather than during the next test.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // The occlusion manager, first made by this test's frames, read its layers from this
            // test's (empty) layer settings; the next test makes its own.
            typeof(Singleton<LC_CamOcclusionManager>).GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The resolution manager sizes the window; the next test gets the screen it had.
            Screen.SetResolution(m_ScreenSize.x, m_ScreenSize.y, m_FullScreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
            // The module manager's quit guard must not outlive the test.
            typeof(Application).GetField("wantsToQuit", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            base.Dispose();
        }

        [Fact]
        public void GameMainInitsModulesAndLaunchesLua()
        {
            // The module manager applies the URP asset before the rest of its start.
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "universalrp-mediumquality.asset"),
                "MonoBehaviour:\n  m_EditorClassIdentifier: Unity.RenderPipelines.Universal.Runtime::UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset\n");
            UnityEngine.Rendering.GraphicsSettings.renderPipelineAsset = null;
            try
            {
                // A single Launch.Init call, at least two Lua Update calls in three frames, and
                // the ready flag together show that start-up finished. The render pipeline was
                // cleared beforehand, so the URP asset seen here is the one the manager loaded
                // from streaming assets.
                GameMain main = StartGameMain();
                Assert.Same(main, GameMain.Instance);
                Assert.Equal(1, LuaNumber("inits"));
                Assert.True(LuaNumber("updates") >= 2);
                Assert.True((bool)Field(Manager(main), "_isTheWholeGameReady"));
                Assert.IsType<UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset>(UnityEngine.Rendering.GraphicsSettings.renderPipelineAsset);
            }
            finally
            {
                // Both pipeline settings are global, so they are cleared even when an assert
                // fails.
                UnityEngine.Rendering.GraphicsSettings.renderPipelineAsset = null;
                QualitySettings.renderPipeline = null;
            }
        }

        [Fact]
        public void StaggeredSchedulerRunsEntryIEveryIPlusOneFrames()
        {
            // The manager is used on its own, with no GameMain. ModuleUpdateSetting returns the
            // per-frame delegate, and its tick list is swapped for three counters.
            var manager = new Obf_Zb();
            Action update = manager.ModuleUpdateSetting();
            var counts = new int[3];
            var systems = (List<Action>)Field(manager, "_tickSystems");
            systems.Clear();
            for (int i = 0; i < 3; i++)
            {
                int k = i;
                systems.Add(() => counts[k]++);
            }
            // The private ready flag is set through reflection before any frame is run.
            typeof(Obf_Zb).GetField("_isTheWholeGameReady", Private).SetValue(manager, true);
            for (int frame = 0; frame < 6; frame++)
                update();
            // Entry i runs every i+1 frames. Over 6 frames that gives 6/1 = 6, 6/2 = 3 and 6/3 = 2
            // runs.
            Assert.Equal(new[] { 6, 3, 2 }, counts);
        }

        [Fact]
        public void RequestRestartRestartsOnTheNextFrameAndSkipsItsUpdate()
        {
            GameMain main = StartGameMain(LaunchLua + "languages = 0 function OnChangeLanguage() languages = languages + 1 end");
            LanguageMain.SetLanguage(LanguageMain.GetCurLanguage());
            XLua.LuaEnv before = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            int ticks = (int)Field(Manager(main), "_tickSystemIndex");
            // The restart is deferred: the Lua environment is still the same object right after
            // the request.
            main.RequestRestart();
            Assert.Same(before, SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv());
            // On the next frame the environment is replaced and the tick index doesn't move, so
            // that frame's update was skipped. Launch.Init runs once in the fresh state.
            EngineLoop.Run(1);
            Assert.Equal(ticks, (int)Field(Manager(main), "_tickSystemIndex"));
            Assert.NotSame(before, SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv());
            Assert.Equal(1, LuaNumber("inits"));
            EngineLoop.Run(1);
            Assert.Equal(ticks + 1, (int)Field(Manager(main), "_tickSystemIndex"));
            // A language change after the restart reaches the new state's handler.
            LanguageMain.SetLanguage(LanguageMain.GetCurLanguage());
            Assert.Equal(1, LuaNumber("languages"));
        }

        [Fact]
        public void LowMemoryCallsTheLuaHandlerOnceItExists()
        {
            StartGameMain();
            // While OnApplicationLowMemory is undefined, a low-memory event changes nothing and
            // doesn't throw. Once it is defined, each event calls it once.
            EngineLoop.LowMemory();
            Assert.Equal(0, LuaNumber("lowMemory"));
            SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv().DoString("function OnApplicationLowMemory() lowMemory = lowMemory + 1 end");
            EngineLoop.LowMemory();
            EngineLoop.LowMemory();
            Assert.Equal(2, LuaNumber("lowMemory"));
        }

        [Fact]
        public void GameStartHidesTheSplashAndUnregistersItself()
        {
            GameMain main = StartGameMain();
            GameObject splash = main.transform.Find("NodeRoot/UINode/SplashScreen").gameObject;
            GlobalEventManager.DispatchEvent((int)GlobalEventType.GameStart);
            Assert.False(splash.activeSelf);
            splash.SetActive(true);
            // The handler unregistered itself on the first GameStart, so a second dispatch leaves
            // the re-shown splash active.
            GlobalEventManager.DispatchEvent((int)GlobalEventType.GameStart);
            Assert.True(splash.activeSelf);
        }

        [Fact]
        public void ProgramFrameTicksSmoothUpdateManager()
        {
            StartGameMain();
            var smooth = new Smooth();
            SmoothUpdateManager.Instance.Register(smooth);
            EngineLoop.Run(3);
            SmoothUpdateManager.Instance.Unregister(smooth);
            // Each of the three frames calls OnSmoothUpdate once, since IsActive always answers
            // true.
            Assert.Equal(3, smooth.Updates);
        }

        class Smooth : ISmoothUpdatable
        {
            public int Updates;
            public void OnSmoothUpdate() => Updates++;
            public bool IsActive => true;
            public void OnRemovedFromManager() { }
        }

        // ST-3
        [Fact]
        public void EditorLauncherCallsLuaWithItsSkill()
        {
            // The Lua ChangeSkill packs its arguments as id*100 + lv*10 + slot, so skill 7, level
            // 2, slot 3 gives 723.
            StartGameMain("GameMain = {} function GameMain.ChangeSkill(id, lv, slot) skill = id * 100 + lv * 10 + slot end Launch = {} function Launch.Init() end");
            var go = new GameObject("Editor");
            var launcher = go.AddComponent<GamePlayerEditorLauncher>();
            launcher.m_iSkillId = 7;
            launcher.m_iSkillLv = 2;
            launcher.m_iSkillSlot = 3;
            launcher.ChangeSkill();
            Assert.Equal(723, LuaNumber("skill"));
        }

        // ST-4
        [Fact]
        public void WorldManagerKeepsFocusAndInputBlock()
        {
            // The world manager is used here without GameMain. It hands back the focus transform
            // it was given and stores the input block flag.
            var world = new GameObject("World").AddComponent<LC_WorldManager>();
            var player = new GameObject("Player").transform;
            world.SetPlayerTransform(player);
            Assert.Same(player, world.GetPlayerInFocus());
            world.SetBlockInput(true);
            Assert.True(world.m_bBlockInput);
            world.SetBlockInput(false);
            Assert.False(world.m_bBlockInput);
        }

        [Fact]
        public void AesRoundTripsAndIntervalTimerTicks()
        {
            string key = "0123456789abcdef", iv = "fedcba9876543210";
            // The ciphertext must differ from the plain text, and decrypting with the same key and
            // IV must return "hello start".
            string secret = UT_Utils.Encrypt("hello start", key, iv);
            Assert.NotEqual("hello start", secret);
            Assert.Equal("hello start", UT_Utils.Decrypt(secret, key, iv));

            var timer = new IntervalTimer();
            // One frame is not enough for the 0.1 interval, three more are. TryTick consumes the
            // elapsed interval, so an immediate second call is false.
            timer.Init(0.1f);
            EngineLoop.Run(1);
            Assert.False(timer.TryTick());
            EngineLoop.Run(3);
            Assert.True(timer.TryTick());
            Assert.False(timer.TryTick());
        }
    }
}
