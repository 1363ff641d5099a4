/*
 * Tests the game's Lua support against a bare LuaEnv created for each test and disposed
 * afterwards. It covers the file loader and its cache, extension helpers that walk dotted paths
 * and call functions without throwing, per-frame forwarding into Lua, a number array shared by
 * both sides, the heap snapshot writer, delegates made from Lua functions, typed array indexing,
 * bridge delegates that Lua assigns, and calls into exported C# members. Scripts are written to
 * streaming assets first. Tests that need the view loader or the array API add it to the
 * environment themselves.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using XLua;
using Xunit;

namespace Game.Tests
{
    public class LuaTests : EngineTest
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own environment.
        /// </summary>
        readonly LuaEnv m_Env = new LuaEnv();

        public override void Dispose()
        {
            m_Env.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Returns the full path so a test can delete the file afterwards.
        /// </summary>
        string WriteScript(string path, string text)
        {
            string file = Path.Combine(Application.streamingAssetsPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        // LUA-1 (loader side): require finds a module through LA_LuaLoader's view loader.
        [Fact]
        public void RequireLoadsModuleThroughTheResourceLoader()
        {
            WriteScript("ui/login.lua", "local M = {} function M.add(a, b) return a + b end return M");
            // Without this loader, require would not look in streaming assets.
            m_Env.AddLoader(LA_LuaLoader.LoadLuaView);
            // SafeDoString requires ui.login and calls add on the returned module: 2 + 5 gives 7.
            object[] result = LuaExtension.SafeDoString(m_Env, "ui.login", "add", false, true, 2, 5);
            Assert.Equal(7, result[0]);
            // Plain DoString does not guard its call, so a missing module raises a LuaException.
            Assert.Throws<LuaException>(() => m_Env.DoString("require 'ui.missing'"));
        }

        // LUA-2
        [Fact]
        public void ExtensionRefusesCodeAndWalksPaths()
        {
            // Outside the Editor the extension's DoString runs nothing.
            Assert.Null(LuaExtension.DoString(m_Env, "a = 1"));
            // The global stays unset, which shows the script never ran.
            Assert.Null(m_Env.Global.Get<object>("a"));
            m_Env.DoString("a = { b = { c = 5 } } function twice(x) return x * 2 end");
            Assert.Equal(5, LuaExtension.SafeGet<int>(m_Env, "a.b.c"));
            // A missing step in the path gives the type's default, 0 for int.
            Assert.Equal(0, LuaExtension.SafeGet<int>(m_Env, "a.x.c"));
            // A value of the wrong type gives null rather than throwing.
            Assert.Null(LuaExtension.SafeGet<LuaTable>(m_Env, "a.b.c"));
            // The result comes back as a Lua number object, so it is converted before comparing:
            // 21 * 2 = 42.
            Assert.Equal(42L, Convert.ToInt64(LuaExtension.SafeCall(m_Env, "twice", 21)[0]));
            Assert.Null(LuaExtension.SafeCall(m_Env, "missing"));
            // A single null parameter packs to an empty array.
            Assert.Empty(LuaExtension.PackParams(new object[] { null }));
        }

        // LUA-3
        [Fact]
        public void LoaderNormalisesNamesAndCaches()
        {
            // The loader cache is static; clearing it first stops entries cached by earlier tests
            // from answering.
            LA_LuaLoader.ClearCache();
            string file = WriteScript("ui/login.lua", "return 1");
            string name = "ui.login.lua";
            Assert.Equal("return 1", System.Text.Encoding.UTF8.GetString(LA_LuaLoader.ReadLuaBytes(ref name)));
            // The name passed by ref is rewritten to the bare file name, with folders and
            // extension dropped.
            Assert.Equal("login", name);
            File.Delete(file);
            name = "Lua/ui/login";
            // The file is gone yet the read succeeds, so the bytes come from the cache, and the
            // Lua/ prefix with slashes resolves to the same entry.
            Assert.NotNull(LA_LuaLoader.ReadLuaBytes(ref name));
            // Removing by the dotted name with its extension evicts that entry, so the next read
            // finds neither cache nor file and returns null.
            LA_LuaLoader.RemoveCache("ui.login.lua");
            name = "login";
            Assert.Null(LA_LuaLoader.ReadLuaBytes(ref name));
        }

        // LUA-4
        [Fact]
        public void UpdateForwardsFrameTimesToLua()
        {
            m_Env.DoString("total, late = 0, 0 function Update(dt, unscaled) total = total + dt + unscaled end function LateUpdate() late = late + 1 end");
            var update = new LA_XLuaUpdate();
            update.Init(m_Env);
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.Run(1);
                update.Update();
                update.LateUpdate();
                update.FixedUpdate();
            }
            // Each of three frames adds deltaTime plus unscaled time; the expected 6 * FrameTime
            // takes both to equal one FrameTime.
            Assert.Equal(6 * EngineLoop.FrameTime, m_Env.Global.Get<float>("total"), 4);
            Assert.Equal(3, m_Env.Global.Get<int>("late"));
            update.Clear();
            // Update must still be callable after Clear, and late stays at 3.
            update.Update();
            Assert.Equal(3, m_Env.Global.Get<int>("late"));
        }

        // LUA-5
        [Fact]
        public void SharedArrayIsReadAndWrittenFromBothSides()
        {
            // Register must run before the script uses CS.LuaArrAccessAPI.
            LuaArrAccessAPI.Register(m_Env.L);
            m_Env.DoString("arr = {0, 0, 0, 0} acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)");
            var access = m_Env.Global.Get<LuaArrAccess>("acc");
            Assert.Equal(4, access.Obf_NAD());
            // Indices are 1-based on both sides: 1.5 goes into slot 2 and 9 into slot 4, so Lua's
            // arr[2] + arr[4] is 10.5, and the 7 that Lua wrote into arr[3] reads back in C#.
            access.Obf_PAD(2, 1.5);
            access.Obf_OAD(4, 9);
            m_Env.DoString("arr[3] = 7 got = arr[2] + arr[4]");
            Assert.Equal(10.5, m_Env.Global.Get<double>("got"));
            Assert.Equal(7, access.Obf_oAD(3));
            // Index 5 on a four-element array, and any read on an accessor never bound to a table,
            // raise LuaArrIndexError.
            Assert.Throws<LuaArrIndexError>(() => access.Obf_pAD(5));
            Assert.Throws<LuaArrIndexError>(() => new LuaArrAccess().Obf_oAD(1));
        }

        // LUA-7
        [Fact]
        public void HeapAnalyzerWritesRegistrySnapshot()
        {
            // child.back points back to holder, which makes a cycle for CircularRefCount to count.
            m_Env.DoString("holder = { child = { leaf = 'x' } } holder.child.back = holder");
            string output = Path.Combine(Root, "heap.xml");
            var scanner = new Obf_Q.LuaHeapAnalyzer();
            // The snapshot is written to the file as XML, and the counts stay on the scanner for
            // the assertions.
            scanner.AnalyzeToFile(m_Env, output);
            var doc = new XmlDocument();
            doc.Load(output);
            Assert.Contains("holder", doc.OuterXml);
            Assert.True(scanner.ObjectCount > 0);
            Assert.True(scanner.CircularRefCount > 0);
        }

        // LUA-8
        [Fact]
        public void LuaFunctionCastToDelegateCallsBackThroughTheWrap()
        {
            m_Env.DoString(@"
                function sum(a, b) return a + b end
                function entry(name, i) seen = name .. i return { name = name, index = i } end
                function moved(v) movedY = v.y end");
            // The cast gives a delegate whose target is the generated wrap, and its method carries
            // the name generated for this signature.
            var sum = m_Env.Global.Get<LuaFunction>("sum").Cast<Func<double, double, double>>();
            Assert.IsType<DelegateBridge_Wrap>(sum.Target);
            Assert.Equal("__Gen_Delegate_Imp25", sum.Method.Name);
            Assert.Equal(5.5, sum(2, 3.5));
            // The entry function returns a table, which is read back through the bridge's config
            // delegate type.
            LuaTable row = m_Env.Global.Get<LA_LuaBridge.GetConfigEntryDelegate>("entry")("Item", 3);
            Assert.Equal("Item", row.Get<string>("name"));
            Assert.Equal(3, row.Get<int>("index"));
            Assert.Equal("Item3", m_Env.Global.Get<string>("seen"));
            var moved = m_Env.Global.Get<Action<Vector3>>("moved");
            Assert.Equal("__Gen_Delegate_Imp29", moved.Method.Name);
            // The Vector3 passed from C# exposes y to Lua, so movedY becomes 2.
            moved(new Vector3(1, 2, 3));
            Assert.Equal(2.0, m_Env.Global.Get<double>("movedY"));
        }

        // LUA-9
        [Fact]
        public void LuaIndexesTypedArraysThroughTheAccessor()
        {
            var points = new[] { new Vector3(1, 2, 3), Vector3.zero };
            var clicks = new[] { ClickEvent.ClickEventType.Click, ClickEvent.ClickEventType.Up };
            m_Env.Global.Set("points", points);
            m_Env.Global.Set("clicks", clicks);
            // C# arrays are indexed from 0 in Lua: points[0] is (1, 2, 3) and is copied into
            // points[1]. clicks[1] is Up, which reads as 3, and writing 4 stores LHeldDown.
            m_Env.DoString("local p = points[0] y = p.y points[1] = p up = clicks[1] clicks[0] = 4");
            Assert.Equal(2.0, m_Env.Global.Get<double>("y"));
            Assert.Equal(new Vector3(1, 2, 3), points[1]);
            Assert.Equal(3, m_Env.Global.Get<int>("up"));
            Assert.Equal(ClickEvent.ClickEventType.LHeldDown, clicks[0]);
            IntPtr L = m_Env.L;
            int top = XLua.LuaDLL.Lua.lua_gettop(L);
            // TryArrayGet pushes the element and returns true, so the stack top rises by exactly
            // one; for int[] it returns false.
            Assert.True(ScriptBridge.ArrayValueAccessor.TryArrayGet(typeof(Vector3[]), L, m_Env.translator, points, 1));
            Assert.Equal(top + 1, XLua.LuaDLL.Lua.lua_gettop(L));
            Assert.False(ScriptBridge.ArrayValueAccessor.TryArrayGet(typeof(int[]), L, m_Env.translator, new[] { 1 }, 0));
            // Restores the stack top so the pushed value does not stay on the shared state.
            XLua.LuaDLL.Lua.lua_settop(L, top);
        }

        // LUA-11
        [Fact]
        public void BridgeDelegatesSetByLuaAnswerCSharp()
        {
            // Before Lua assigns the delegate, the call returns null.
            Assert.Null(LA_LuaBridge.DoLuaSingleton("Shop", "Open"));
            m_Env.DoString(@"
                CS.LA_LuaBridge.Instance.DoLuaSingletonFunc = function(tbl, method, a, b) return { tbl .. '.' .. method, a + b } end
                CS.TL_EventToLua.m_onCallLuaClientEvent = function(e) lastEvent = e end");
            // The Lua function joins the table and method names and adds the two numbers: 2 + 3 =
            // 5.
            object[] result = LA_LuaBridge.DoLuaSingleton("Shop", "Open", 2, 3);
            Assert.Equal(new object[] { "Shop.Open", 5 }, result);
            // The event reaches Lua through the function that Lua stored in
            // m_onCallLuaClientEvent.
            TL_EventToLua.CallLuaClientEvent("opened");
            Assert.Equal("opened", m_Env.Global.Get<string>("lastEvent"));
        }

        // LUA-12
        [Fact]
        public void GenConfigShortensListedUnityNames()
        {
            // Listed Unity names lose their namespace; names not on the list pass through
            // unchanged.
            Assert.Equal("Transform", C_LuaGenConfig.GetChangedName("UnityEngine.Transform"));
            Assert.Equal("My.Type", C_LuaGenConfig.GetChangedName("My.Type"));
            Assert.Contains("UnityEngine.RectTransform", C_LuaGenConfig.m_listComponentType);
        }

        // LUA-13
        [Fact]
        public void LuaCallsExportedStaticAndInstanceMembers()
        {
            var go = new GameObject("mover");
            var mover = go.AddComponent<AutoSmoothPosition>();
            m_Env.Global.Set("mover", mover);
            // The script expects GetTargetPosition to return three values that sum to 6, and it
            // expects IsSmoothing to read false after this SetPosition call.
            object[] result = m_Env.DoString(@"
                mover:SetPosition(1, 2, 3, 0)
                local x, y, z = mover:GetTargetPosition()
                return x + y + z, CS.C_LuaGenConfig.GetChangedName('UnityEngine.Camera'), mover.IsSmoothing");
            Assert.Equal(6.0, result[0]);
            Assert.Equal("Camera", result[1]);
            Assert.Equal(false, result[2]);
            Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
            // An argument of the wrong type raises a LuaException.
            Assert.Throws<LuaException>(() => m_Env.DoString("mover:SetPosition('a')"));
        }
    }
}
