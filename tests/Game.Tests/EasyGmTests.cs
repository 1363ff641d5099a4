using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyGM;
using HappyEngine.Base;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EasyGmTests : EngineTest
    {
        readonly List<string> m_Logs = new List<string>();

        public EasyGmTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type) => m_Logs.Add(condition);

        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

        static void Set(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        // GM-1: GMCallback's switch makes the tool; at Start GMRegistry registers the GM types, the tool groups their
        // [GMCommand] methods by class, a search narrows them, and a command runs with its values converted.
        [Fact]
        public void ToolCollectsFiltersAndRunsCommands()
        {
            GMCallback.Obf_Kl(true);
            EngineLoop.Run(1);
            var tool = GameObject.Find("EasyGMTool").GetComponent<EasyGMTool>();
            var groups = Field<List<GMCategoryInfo>>(tool, "allGroups");
            Assert.Equal(new[] { "EasyGMTool", "GMCallback", "GMManager" }, groups.Select(g => g.CategoryName).ToArray());
            Assert.Contains(groups[1].Commands, c => c.Name == "内存-全部");

            Set(tool, "searchText", "selection");
            Call(tool, "FilterCommands");
            GMCommandInfo command = Field<List<GMCategoryInfo>>(tool, "filteredGroups").Single().Commands.Single();
            Assert.Equal("物品选择示例", command.Name);

            command.ParamValues[0] = "2";
            Call(tool, "ExecuteCommand", command);
            Assert.Contains("物品ID: 3003", m_Logs);
            command.ParamValues[0] = "two";
            Call(tool, "ExecuteCommand", command);
            Assert.Contains(m_Logs, l => l.StartsWith("执行GM命令 EasyGMTool.物品选择示例 失败"));

            // A search that drops the groups before the chosen one keeps that command selected.
            Set(tool, "searchText", "");
            Call(tool, "FilterCommands");
            Set(tool, "selectedGroupIndex", 1);
            Set(tool, "selectedCommandIndex", 0);
            GMCommandInfo chosen = groups[1].Commands[0];
            Set(tool, "searchText", chosen.Name);
            Call(tool, "FilterCommands");
            Assert.Same(chosen, Field<List<GMCategoryInfo>>(tool, "filteredGroups")[Field<int>(tool, "selectedGroupIndex")].Commands[Field<int>(tool, "selectedCommandIndex")]);

            GMCallback.Obf_Kl(false);
            Assert.False(tool.enabled);
        }

        // GM-2: the Lua call command parses its argument texts, the Lua code command is refused outside the Editor, the net limit switch reads its second argument,
        // width settings persist with their defaults, and the version string joins cl_version with Lua's proto version.
        [Fact]
        public void CallbacksCallLuaKeepWidthsAndReportTheVersion()
        {
            var lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            lua.Init();
            lua.GetLuaEnv().DoString("__ProtoVersion = '42' function kinds(a, b, c) return type(a) .. type(b) .. type(c) .. tostring(c) end");
            // ExecuteLuaCode runs nothing outside the Editor.
            GMCallback.Obf_WK(new object[] { "refused = 1" });
            Assert.Contains("DoString在非Editor下已禁用：refused = 1", m_Logs);
            Assert.Null(lua.GetGlobalString("refused"));
            GMCallback.Obf_pl(new object[] { "", "kinds", null, "", null, "", "true", "'true'", "2.5" });
            Assert.Contains("[LuaCallTest][1] booleanstringnumber2.5", m_Logs);

            GMCallback.Obf_tK(new object[] { "net", true });
            Assert.True(HappyEngine.Runtime.Resource.JobManagerSystem.GlobalDownRateLimiter.CloseNetLimit);
            GMCallback.Obf_tK(new object[] { false });
            Assert.Contains("CloseNetLimit obj is null", m_Logs);
            HappyEngine.Runtime.Resource.JobManagerSystem.GlobalDownRateLimiter.CloseNetLimit = false;

            Assert.Equal(3840, GMCallback.Obf_hl());
            GMCallback.Obf_Fl(1920);
            Assert.Equal(1920, GMCallback.Obf_hl());

            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "cl_version.txt"), "1.2.3");
            Assert.Equal("1.2.3;protoVersion:42", GMCallback.Obf_lK());
            lua.UnInit(true);
        }
    }
}
