/*
 * Drives the prefab pool through the TestPrefabPool harness and straight through
 * UT_PrefabPoolManager, advancing the engine one frame at a time with EngineLoop.Run so that async
 * loads finish. The constructor writes placeholder prefab files and hooks the Unity log so tests
 * can match messages; Dispose unhooks it. Ids from AllocAsyncToID resolve to objects through
 * GetIDObject. The tests check that released objects are parked inactive and reused, and that
 * double releases, failed loads and destroyed objects are not handed out again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HappyEngine.Base;
using HappyEngine.PoolSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The TestPrefabPool harness starts the resource manager and the pool and pumps them each frame, as the game does.
    public class PrefabPoolTests : EngineTest
    {
        /// <summary>
        /// Collects the text of every log message raised during the test.
        /// </summary>
        readonly List<string> m_Logs = new List<string>();
        readonly TestPrefabPool m_Harness;

        public PrefabPoolTests()
        {
            Application.logMessageReceived += OnLog;
            string folder = Application.streamingAssetsPath;
            Directory.CreateDirectory(folder);
            // Only these four names exist on disk; nothing.prefab is absent, which produces the
            // failed load.
            foreach (string name in new[] { "ui_sys_deathpaneln.prefab", "ui_sys_achievementpanel.prefab", "ui_sys_activitypanel.prefab", "fx.prefab" })
                File.WriteAllText(Path.Combine(folder, name), "prefab");
            m_Harness = new GameObject("harness").AddComponent<TestPrefabPool>();
            // One frame lets the harness start, after which UT_TimeManager is on it and
            // CoreSetting holds the pool node and loader.
            EngineLoop.Run(1);
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        void OnLog(string text, string stackTrace, LogType type) => m_Logs.Add(text);

        static UT_PrefabPoolManager Pool => UT_PrefabPoolManager.Instance;

        /// <summary>
        /// The as cast gives null when the id maps to something other than a GameObject.
        /// </summary>
        static GameObject Obj(long id) => UT_ResourceLoadManager.Instance.GetIDObject(id) as GameObject;

        static long Alloc(string name, List<long> calledBack) =>
            Pool.AllocAsyncToID((int)PrefabPoolType.UI, name, id => calledBack.Add(id));

        // RES-7 (TestPrefabPool)
        [Fact]
        public void HarnessAllocatesReleasesAndReusesThroughThePool()
        {
            Assert.NotNull(m_Harness.GetComponent<UT_TimeManager>());
            Assert.Equal("Pool", CoreSetting.m_kPoolNode.name);
            Assert.Same(UT_ResourceLoadManager.Instance, CoreSetting.m_kResourceLoader);

            m_Harness.AllocDeathPanel();
            EngineLoop.Run(1);
            // After one frame the pool holds exactly one object, and Assert.Single yields its id.
            long id = Assert.Single(Pool.m_kAllGameObjects.Keys);
            GameObject panel = Obj(id);
            Assert.Equal("ui_sys_deathpaneln", panel.name);
            Assert.Contains(m_Logs, l => l.StartsWith("end loaded prefab pool"));

            // The harness's unload button releases id 0, which the pool does not hold.
            m_Harness.DeallocById();
            Assert.True(panel.activeSelf);

            // Releasing the real id deactivates the panel and moves it under the pool node.
            Pool.DeallocByID((int)PrefabPoolType.UI, id);
            Assert.False(panel.activeSelf);
            Assert.Same(CoreSetting.m_kPoolNode, panel.transform.parent);

            m_Harness.AllocDeathPanel();
            EngineLoop.Run(1);
            // The second request reuses the parked panel, active again and back at the scene root.
            Assert.Same(panel, Obj(Assert.Single(Pool.m_kAllGameObjects.Keys)));
            Assert.True(panel.activeSelf);
            Assert.Null(panel.transform.parent);

            // The module load test asks for 26 prefabs inside one record; its finish comes once all are loaded.
            m_Harness.LoadTest();
            EngineLoop.Run(1);
            // 27 is the death panel plus the 26 load-test entries. Only two of those resolve to a
            // GameObject with another name, matching the two other panels written in the
            // constructor.
            Assert.Equal(27, Pool.m_kAllGameObjects.Count);
            Assert.Equal(2, Pool.m_kAllGameObjects.Keys.Count(k => Obj(k) != null && Obj(k).name != "ui_sys_deathpaneln"));
            Assert.Contains("load succc s", m_Logs);
        }

        [Fact]
        public void ReleaseBeforeTheLoadParksTheObjectWithoutCallingBack()
        {
            var calledBack = new List<long>();
            long id = Alloc("fx.prefab", calledBack);
            // Released before any frame has run, so the load later parks the object inactive and
            // never invokes the callback.
            Pool.DeallocByID(0, id);
            EngineLoop.Run(1);
            Assert.Empty(calledBack);
            Assert.False(Obj(id).activeSelf);

            // The parked object keeps its id, and the callback waits for the next frame.
            Assert.Equal(id, Alloc("fx.prefab", calledBack));
            Assert.Empty(calledBack); // the caller has its id before the callback runs
            EngineLoop.Run(1);
            Assert.Equal(new[] { id }, calledBack);
            Assert.True(Obj(id).activeSelf);
        }

        [Fact]
        public void ReleasingTwiceDoesNotHandOneObjectToTwoCallers()
        {
            var calledBack = new List<long>();
            long id = Alloc("fx.prefab", calledBack);
            EngineLoop.Run(1);
            Pool.DeallocByID(0, id);
            // Releasing a second time must not park the object twice; otherwise first and second
            // would share one object.
            Pool.DeallocByID(0, id);
            long first = Alloc("fx.prefab", calledBack);
            long second = Alloc("fx.prefab", calledBack);
            EngineLoop.Run(1);
            Assert.Equal(id, first);
            Assert.NotEqual(first, second);
            Assert.NotSame(Obj(first), Obj(second));
        }

        [Fact]
        public void FailedOrDestroyedObjectsAreNotHandedOutAgain()
        {
            var calledBack = new List<long>();
            // A load that finds no file still calls back with its id. Releasing it then drops the
            // entry rather than parking it.
            long missing = Alloc("nothing.prefab", calledBack);
            EngineLoop.Run(1);
            Assert.Equal(new[] { missing }, calledBack);
            Pool.DeallocByID(0, missing);
            Assert.False(Pool.m_kAllGameObjects.ContainsKey(missing));

            long id = Alloc("fx.prefab", calledBack);
            EngineLoop.Run(1);
            Pool.DeallocByID(0, id);
            // Destroyed while parked, so the next request must get a new id and a new, live
            // object.
            UnityEngine.Object.DestroyImmediate(Obj(id));
            long again = Alloc("fx.prefab", calledBack);
            Assert.NotEqual(id, again);
            EngineLoop.Run(1);
            Assert.True(Obj(again).activeSelf);
        }
    }
}
