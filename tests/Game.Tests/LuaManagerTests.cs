/*
 * Tests LA_LuaManager, the singleton around the Lua environment. It covers requiring scripts from
 * streaming assets, calling Lua functions, reading globals by dotted path, the transform helpers
 * exposed to Lua, LA_LuaComponent binding a Lua class to a GameObject, and LA_Utils conversions.
 * The constructor initialises the manager and Dispose shuts it down with UnInit(true), so every
 * test starts with a freshly initialised environment.
 */
using System.IO;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;
using Xunit;

namespace Game.Tests
{
    public class LuaManagerTests : EngineTest
    {
        /// <summary>
        /// The shared singleton instance, initialised again for each test by the constructor.
        /// </summary>
        readonly LA_LuaManager m_Manager;

        public LuaManagerTests()
        {
            m_Manager = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            m_Manager.Init();
        }

        public override void Dispose()
        {
            m_Manager.UnInit(true);
            base.Dispose();
        }

        /// <summary>
        /// Dotted module names map to these folders, so logic.shop is read from logic/shop.lua.
        /// </summary>
        static void WriteScript(string path, string text)
        {
            string file = Path.Combine(Application.streamingAssetsPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        // LUA-1
        [Fact]
        public void ManagerRequiresScriptsAndCallsLua()
        {
            // The script sets a global Shop table and also returns module M, so both the global
            // call path and the returned-module call path can be checked.
            WriteScript("logic/shop.lua", "Shop = { price = 3 } function Shop.buy(n) return n * Shop.price end local M = {} function M.twice(x) return x * 2 end return M");
            var module = (LuaTable)m_Manager.DoRequire("logic.shop")[0];
            // With Shop.price at 3, buy(4) returns 4 * 3 = 12.
            Assert.Equal(12, m_Manager.DoLuaFunc("Shop", "buy", true, true, 4)[0]);
            Assert.Equal(10, m_Manager.CallLuaFunction(module, "twice", 5)[0]);
            // Calling a function the module lacks yields null rather than throwing.
            Assert.Null(m_Manager.CallLuaFunction(module, "missing"));
            m_Manager.GetLuaEnv().DoString("name = 'hero' cfg = { a = { b = 7 } } function add(a, b) return a + b end");
            Assert.Equal("hero", m_Manager.GetGlobalString("name"));
            // The dotted path walks cfg, then a, then b, reaching 7.
            Assert.Equal(7, m_Manager.GetGlobalPath<int>("cfg.a.b"));
            Assert.Equal(5, m_Manager.DoGlobalLuaFunc("add", 2, 3)[0]);
            Assert.Equal(3, m_Manager.CreateArrayTable(1, 2, 3).Length);
            // With an odd number of arguments, the trailing key b gets no value and reads back as
            // nil.
            LuaTable map = m_Manager.CreateMapTable("a", 1, "b");
            Assert.Equal(1, map.Get<int>("a"));
            Assert.Null(map.Get<object>("b"));
            // A one-byte buffer is rejected with SecurityException.
            Assert.Throws<System.Security.SecurityException>(() => m_Manager.LoadHotfix(new byte[] { 1 }));
            m_Manager.UnInit(true);
            // After UnInit there is no environment, so require returns null instead of throwing.
            Assert.Null(m_Manager.DoRequire("logic.shop"));
        }

        // LUA-6
        [Fact]
        public void NoGcFunctionsReadAndWriteTransforms()
        {
            var go = new GameObject("t");
            LuaEnv env = m_Manager.GetLuaEnv();
            env.Global.Set("t", go.transform);
            // The object has no parent, so setting local position (1, 2, 3) also gives world
            // position (1, 2, 3). The local getter returns three values summing to 6. The world
            // getter writes into the array bound through SetTRSCShareValue, so arr[1] becomes 1
            // and arr[3] becomes 3.
            object[] result = env.DoString(@"
                SetTransformLocalPositionNOGC(t, 1, 2, 3)
                local x, y, z = GetTransformLocalPositionNOGC(t)
                arr = { 0, 0, 0 }
                local access = CS.LuaArrAccessAPI.Get()
                lua_safe_pin_bind(arr, access)
                SetTRSCShareValue(access)
                GetTransformPositionNOGC(t)
                return x + y + z, arr[1], arr[3]");
            Assert.Equal(new object[] { 6.0, 1.0, 3.0 }, result);
            Assert.Equal(new Vector3(1, 2, 3), go.transform.localPosition);
            // A nil transform raises a LuaException.
            Assert.Throws<LuaException>(() => env.DoString("GetTransformLocalPositionNOGC(nil)"));
        }

        // LUA-10
        [Fact]
        public void LuaComponentBindsInstanceAndExports()
        {
            WriteScript("ui/panel.lua", @"
                local Panel = { ExportConfigs = { count = { export = 'pod', type = 'number' }, title = { export = 'pod', type = 'string' } } }
                Panel.__index = Panel
                function Panel.New(name, go) return setmetatable({ name = name, go = go }, Panel) end
                function Panel:OnLoad() self.loaded = self.count + 1 end
                return Panel");
            var go = new GameObject("panel");
            var component = go.AddComponent<LA_LuaComponent>();
            component.m_kLuaFileShortPath = "ui.panel";
            // count is exported from the text 41; OnLoad adds one, giving loaded 42. That also
            // means the exports must be applied before OnLoad runs.
            component.m_kExportEntries_POD.Add(new LA_LuaExportEntry_POD { m_kVariableName = "count", m_kExportType = "number", m_kPODStr = "41" });
            // This entry's type differs from the string type the script declares for title, and
            // the assertion below expects title to stay nil.
            component.m_kExportEntries_POD.Add(new LA_LuaExportEntry_POD { m_kVariableName = "title", m_kExportType = "number", m_kPODStr = "7" });
            // The class's New receives the GameObject's name and the object, and the resulting
            // instance also carries the object as gameObject.
            LuaTable self = component.InitLua(true);
            Assert.Equal(42, self.Get<int>("loaded"));
            Assert.Equal("panel", self.Get<string>("name"));
            Assert.Same(go, self.Get<GameObject>("gameObject"));
            Assert.Null(self.Get<object>("title"));
            // The component is also found as the active scene's Lua component.
            Assert.Same(component, LA_Utils.FindSceneLuaComponent(SceneManager.GetActiveScene()));

            // A path with no script fails the component instead of throwing.
            string failed = null;
            Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("Lua Component fail,lua file:ui.none")) failed = text; };
            Application.logMessageReceived += onLog;
            var missing = new GameObject("missing").AddComponent<LA_LuaComponent>();
            missing.m_kLuaFileShortPath = "ui.none";
            // InitLua returns null, and the logged message starts with the failed short path.
            Assert.Null(missing.InitLua());
            Application.logMessageReceived -= onLog;
            Assert.NotNull(failed);
        }

        // LUA-11 (LA_Utils)
        [Fact]
        public void UtilsConvertPathsAndTicks()
        {
            // Dots become folder separators, but the final .lua stays as the extension.
            Assert.Equal("ui/login.lua", LA_Utils.ToLuaFilePath("ui.login.lua"));
            // The result is compared as a whole number: 25,000,000 ticks must give exactly 2.
            Assert.Equal(2, LA_Utils.TicksToSeconds(25_000_000));
            Assert.Null(LA_Utils.GetFirstTable(null));
        }
    }
}
