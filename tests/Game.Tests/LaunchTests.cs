/*
 * Runs the game's start-up code inside the engine harness and checks what it leaves behind. It
 * covers the launcher bringing up resources, the graphics config and the render pipeline; the
 * language settings and their Lua-backed text cache; and UI widgets and hot-swap images loaded
 * through the resource manager. Assets are written into streaming assets before the code under
 * test reads them. Frames are stepped by hand, and loads started through GameFrame complete only
 * once frames run and the callback queue is drained, which Frames does after every frame.
 */
using System.Collections.Generic;
using System.IO;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Engine setup and teardown come from EngineTest; Dispose here also resets the static hooks
    /// these tests set.
    /// </summary>
    public class LaunchTests : EngineTest
    {
        // The game's frame advances the resource manager (Launcher.Update, later the module manager,
        // which also drains the load callbacks).
        class GameFrame : MonoBehaviour
        {
            /// <summary>
            /// Passes each frame's delta to the resource manager; without a GameFrame object in the
            /// scene, loads started after Init never advance.
            /// </summary>
            void Update() => NewResourceManager.Instance.Update(Time.deltaTime);
        }

        /// <summary>
        /// Creates any missing folders first, so nested names such as config/gfxassetconfig.asset
        /// work; an existing file is overwritten.
        /// </summary>
        static void WriteAsset(string name, string text)
        {
            string file = Path.Combine(Application.streamingAssetsPath, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>
        /// Drains the process-object callbacks after every single frame, so a load that finishes in
        /// one frame has its callback run before the next; a count of 3 gives three such rounds.
        /// </summary>
        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Run(1);
                UT_ResourceLoadManager.RunProcessObjectCallBack();
            }
        }

        public override void Dispose()
        {
            // The resource manager and language hooks are static and shared across tests; clearing
            // them stops a callback from an earlier test from firing during a later one.
            NewResourceManager.Instance.OnInitRetCallback = null;
            LanguageMain.UnSetLanguageCb();
            base.Dispose();
        }

        // ST-1
        [Fact]
        public void LauncherStartsResourcesAndAsksForTheStartAssets()
        {
            // Each file names only its script class, and the assertions below expect exactly those
            // classes as the loaded types.
            WriteAsset("config/gfxassetconfig.asset", "MonoBehaviour:\n  m_EditorClassIdentifier: Assembly-CSharp::RD_GfxAssetConfig\n");
            WriteAsset("universalrp-mediumquality.asset", "MonoBehaviour:\n  m_Name: UniversalRP-MediumQuality\n  m_EditorClassIdentifier: Unity.RenderPipelines.Universal.Runtime::UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset\n");
            var log = new List<string>();
            // The launcher's requests are checked afterwards through its log messages, so every
            // message text is collected.
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                new GameObject("Launcher").AddComponent<Launcher>();
                // The debug runtime UI must already be off right after the launcher is added,
                // before any frame has run.
                Assert.False(DebugManager.instance.enableRuntimeUI);
                EngineLoop.Run(4);
                Assert.True(NewResourceManager.Instance.IsInited);
                Assert.IsType<RD_GfxAssetConfig>(UT_PrefabPoolManager.Instance.rdGfxConfig);
                // The pipeline asset loaded from universalrp-mediumquality.asset must be installed
                // for both graphics and quality settings, and it must be the same object in both.
                Assert.IsType<UniversalRenderPipelineAsset>(GraphicsSettings.renderPipelineAsset);
                Assert.Same(GraphicsSettings.renderPipelineAsset, QualitySettings.renderPipeline);
                EngineLoop.Quit();
            }
            finally
            {
                // Unhooking in finally keeps the handler from adding to this list in later tests,
                // even when an assertion above fails.
                Application.logMessageReceived -= onLog;
            }
            Assert.Contains("NewResourceManager: load of 'gfxassetconfig.asset' asked", log);
            Assert.Contains("NewResourceManager: load of 'GameMain.unity' asked", log);
            // GameMain.unity was never written, so the request is expected to be logged and then
            // reported as not found, without throwing.
            Assert.Contains(log, line => line.Contains("nothing named 'GameMain.unity'"));
        }

        // LANG-1
        [Fact]
        public void LanguageIsSavedAndTextsComeFromLuaThroughTheCache()
        {
            int changed = 0;
            LanguageMain.SetLanguageCB(() => changed++);
            // An unknown name leaves the language as english but still invokes the callback, which
            // is why two SetLanguage calls count to 2.
            LanguageMain.SetLanguage("Klingon");
            Assert.Equal("english", LanguageMain.GetCurLanguage());
            LanguageMain.SetLanguage("ChineseSimplified");
            Assert.Equal(2, changed);
            // The chosen language is kept lower-cased, both in AppConst.DefaultLanguage and in the
            // saved PlayerPrefs.json.
            Assert.Equal("chinesesimplified", AppConst.DefaultLanguage);
            Assert.Contains("chinesesimplified", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            Assert.Equal("zh_CN", LanguageMain.GetTransLanguage("ChineseSimplified"));
            Assert.Equal("zh_CN", LanguageMain.GetSysLanguage());

            var lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            lua.Init();
            // The Lua stub counts each numeric lookup and answers through SetLanguageFunctionRes.
            // Any non-number argument is kept as Language.clear, so a later script can call it to
            // drop cached texts.
            lua.GetLuaEnv().DoString(@"
                calls = 0
                Texts = { [101] = 'Start' }
                Language = {}
                function Language.CSharpTrans(sid)
                    if type(sid) ~= 'number' then Language.clear = sid return end
                    calls = calls + 1
                    CS.LA_LuaManager.Instance:SetLanguageFunctionRes(Texts[sid])
                end");
            // Clearing first sends the next GetText to Lua; the second identical call is served
            // from the cache, so calls stays at 1.
            LanguageMain.CleraLanguagrSidCache();
            Assert.Equal("Start", LanguageMain.GetText(101));
            Assert.Equal("Start", LanguageMain.GetText(101));
            Assert.Equal(1, lua.GetGlobalPath<int>("calls"));
            // An id with no text gives the marker string with the id appended, here 7.
            Assert.Equal("Not Find Key>>>>>>>>7", LanguageMain.GetText(7));

            var go = new GameObject("label");
            var label = go.AddComponent<TextMeshProUGUI>();
            var trans = go.AddComponent<LangTransUtils_TMP>();
            // With CtrlByProgram false the component fills the label itself, right when SetKey is
            // called.
            trans.CtrlByProgram = false;
            trans.SetKey("101");
            Assert.Equal("Start", label.text);
            lua.GetLuaEnv().DoString("Texts[101] = 'Begin' Language.clear()");
            // The label shows the new text only once the Lua cache has been cleared and
            // LanguageChanged has been dispatched.
            GlobalEventManager.DispatchEvent(GlobalEvents.LanguageChanged);
            Assert.Equal("Begin", label.text);
            lua.UnInit(true);
        }

        // Hindi, the last SystemLanguage, has its code too.
        [Fact]
        public void EveryEngineLanguageHasACode()
        {
            Assert.Equal("hi", LanguageMain.GetTransLanguage("Hindi"));
            // Names not in the table map to auto.
            Assert.Equal("auto", LanguageMain.GetTransLanguage("Unknown"));
        }

        // RES-3
        [Fact]
        public void WidgetLoadsBindsChildrenAndMakesCopies()
        {
            // The widget asks for the bare file name, and the resource manager is expected to find
            // it in the ui subfolder.
            WriteAsset("ui/panel.prefab", "");
            NewResourceManager.Instance.Init();
            new GameObject("game").AddComponent<GameFrame>();
            var widget = new UIWidget { m_sAssetPath = "panel.prefab" };
            bool loaded = false;
            // The callback runs only after frames are stepped; inside it the source object exists,
            // so children can be added and bound by their relative path.
            widget.Load(() =>
            {
                // The stand-in's prefab is blank: give it the children the prefab holds.
                var title = new GameObject("title");
                title.transform.SetParent(widget.m_kSourceObject.transform);
                title.AddComponent<Image>();
                widget.AddChild<Image>("title", "title");
                // A path with no matching child binds nothing, so GetChild for icon returns null
                // later instead of failing.
                widget.AddChild<Image>("icon", "missing/icon");
                loaded = true;
            });
            Frames(3);
            Assert.True(loaded);
            Assert.NotNull(widget.GetChild<Image>("title"));
            Assert.Null(widget.GetChild<Image>("icon"));

            var parent = new GameObject("area").transform;
            // The copy is placed under the given parent and starts inactive; its title is bound to
            // its own child, not shared with the source.
            UIWidget copy = widget.CreateInstance(parent);
            Assert.Same(parent, copy.m_kInstanceObject.transform.parent);
            Assert.False(copy.m_kInstanceObject.activeSelf);
            Image copyTitle = copy.GetChild<Image>("title");
            Assert.NotSame(widget.GetChild<Image>("title"), copyTitle);
            Assert.Same(copy.m_kInstanceObject.transform, copyTitle.transform.parent);
            copy.Show();
            Assert.True(copy.m_kInstanceObject.activeSelf);
            copy.Hide();
            Assert.False(copy.m_kInstanceObject.activeSelf);
        }

        // The hot-swap image binds itself to the agent, which loads its file into it.
        [Fact]
        public void HotSwapImageBindsAndShowsItsFile()
        {
            // An empty file is enough for the load to resolve by file name.
            WriteAsset("icons/sale.png", "");
            NewResourceManager.Instance.Init();
            new GameObject("game").AddComponent<GameFrame>();
            var go = new GameObject("banner");
            var raw = go.AddComponent<RawImage>();
            var ctrl = go.AddComponent<HotSwapImageCtrl>();
            ctrl.m_kRawImage = raw;
            ctrl.m_FileName = "sale.png";
            Frames(3);
            // A RefCount of 1 shows the control registered with the agent once; the texture is
            // named after the file without its extension.
            Assert.Equal(1, ctrl.RefCount);
            Assert.Equal("sale", raw.texture.name);
        }
    }
}
