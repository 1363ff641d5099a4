/*
 * Builds a small 6x6 map on disk and checks the RoSpace navigation calls against it: loading,
 * height and walk queries, air walls set from Lua, paths written into a Lua array, waypoint
 * reading and search, and the debug view. LoadSpace writes a block-nav grid from
 * NavGridTests.MapFile and a serialized waypoint map, then loads them; each test that loads ends
 * with Obf_TU. Lua tables are bound with LuaArrAccessAPI and lua_safe_pin_bind, and the tests read
 * the results from those tables after the C# calls.
 */
using System.Collections.Generic;
using System.IO;
using HappyEngine.Runtime.NewRuntimeSystem;
using SceneEditor.Data;
using SceneEditor.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NavSpaceTests : EngineTest
    {
        // The 6x6 block-nav map of NavGridTests with a wall along x = 2 for z 1..3 (open above),
        // ground at 1.0; cell (3, 3) also at 5.0.
        static bool Wall(int x, int z) => NavGridTests.Inner(x, z) && !(x == 2 && z <= 3);

        // Waypoints 1 (1, 3), 2 (1, 5), 3 (4, 1): 1 <-> 2 costs 2, 2 <-> 3 costs 5; monster 101 at 1.
        static WayPointMap WayPoints()
        {
            var map = new WayPointMap { MIWidth = 6, MIHeight = 6 };
            // Cells go in index order x * 6 + z, as the GetWayPointRef checks confirm. Index 9 is
            // cell (1, 3), the only ground cell with a waypoint ref (1); all others hold 0.
            for (int i = 0; i < 36; i++)
                map.MKMapGridRefs.Add(new GridLayerData { MIWayPointRef = i == 1 * 6 + 3 ? 1 : 0 });
            // Cell (3, 3) gets a second layer, index 1, with waypoint ref 3, which
            // GetWayPointRef(3, 3, 1) reads back.
            map.MKMapGridRefs[3 * 6 + 3].LayerDatas.Add(new LayerData { MILayerIndex = 1, MIWayPointRef = 3 });
            // A link names only its target and cost, so each connection is listed at both ends: 1
            // and 2 name each other, as do 2 and 3.
            MonsterPoint Point(uint id, int x, int z, params (int target, float cost)[] links)
            {
                var point = new MonsterPoint { MLId = id, MIPosX = x, MIPosZ = z };
                foreach (var (target, cost) in links)
                    point.MKLinks.Add(new MonsterPointLink { MITarget = target, MFCost = cost });
                return point;
            }
            map.MKMonsterPoints[1] = Point(1, 1, 3, (2, 2));
            map.MKMonsterPoints[1].MKMonsterIds.Add(101);
            map.MKMonsterPoints[2] = Point(2, 1, 5, (1, 2), (3, 5));
            map.MKMonsterPoints[3] = Point(3, 4, 1, (2, 5));
            return map;
        }

        /// <summary>
        /// Both files must exist in the streaming assets folder before Obf_QU and Obf_tU run.
        /// </summary>
        void LoadSpace()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "town_dynamicmapdata.bytes"), NavGridTests.MapFile(6, 6, 2, Wall));
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "town_waypointruntimedata.bytes"), WayPointConvert.Serialize(WayPoints()));
            RoSpace.Obf_QU();
            RoSpace.Obf_tU("towndata.bytes");
        }

        // NAV-8: the map loads into the scene space; heights, walks, an air wall, the offline file
        // query, and a path found from Lua into the shared path array.
        [Fact]
        public void SpaceLoadsAnswersAndFindsPathFromLua()
        {
            LoadSpace();
            Assert.Equal(new Vector2(6, 6), RoSpace.Obf_zU());
            // (3.5, 3.5) is cell (3, 3), whose 5.0 floor is returned. Cell (4, 1) gives the 1.0
            // ground, and (2.5, 1.5) lies in wall cell (2, 1).
            Assert.Equal(5f, RoSpace.Obf_uU(3.5f, 3.5f), 3);
            Assert.Equal(1f, RoSpace.Obf_wU(4.5f, 1.5f), 3);
            Assert.False(RoSpace.Obf_VU(2.5f, 1.5f));
            Assert.True(RoSpace.Obf_vU(new Vector3(4.5f, 1f, 1.5f)));
            // The straight run along z = 1.5 enters wall cell (2, 1), so the check fails and x
            // stops just short of the wall face at 2.
            Assert.False(RoSpace.Obf_WU(new Vector3(1.5f, 1f, 1.5f), new Vector3(4.5f, 1f, 1.5f), out float x, out _, out _));
            Assert.InRange(x, 1.9f, 2f);
            Assert.True(RoSpace.Obf_ZU("towndata.bytes", 4.5f, 1.5f));
            Assert.False(RoSpace.Obf_ZU("towndata.bytes", 2.5f, 1.5f));

            using var env = new XLua.LuaEnv();
            LuaArrAccessAPI.Register(env.L);
            // The 200-slot array holds a count slot plus four slots per point, leaving room for 49
            // path points.
            env.DoString("walls = {{x = 4.5, y = 1, z = 1.5}} arr = {} for i = 1, 200 do arr[i] = 0 end acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)");
            RoSpace.Obf_bv(1, env.Global.Get<XLua.LuaTable>("walls"));
            // With the points registered under id 1 and Obf_Bv(1, 2) called, the open cell (4, 1)
            // reads as blocked until Obf_cv(1).
            RoSpace.Obf_Bv(1, 2);
            Assert.False(RoSpace.Obf_VU(4.5f, 1.5f));
            RoSpace.Obf_cv(1);
            Assert.True(RoSpace.Obf_VU(4.5f, 1.5f));

            env.Global.Set("from", new Vector3(1.5f, 1f, 1.5f));
            env.Global.Set("to", new Vector3(4.5f, 1f, 1.5f));
            // arr[1] receives the point count n. Point i sits at slots 4i + 2, 4i + 3 and 4i + 4
            // as x, y and z times 100; the first point, 150, 100, 150, is the start.
            env.DoString("CS.RoSpace.Obf_xv(acc) CS.RoSpace.Obf_Jv(from, to, 0) n = arr[1]");
            int n = env.Global.Get<int>("n");
            var arr = env.Global.Get<XLua.LuaTable>("arr");
            Assert.True(n >= 3);
            Assert.Equal(new[] { 150, 100, 150 }, new[] { arr.Get<int, int>(2), arr.Get<int, int>(3), arr.Get<int, int>(4) });
            Assert.Equal(new[] { 450, 100, 150 }, new[] { arr.Get<int, int>(4 * n - 2), arr.Get<int, int>(4 * n - 1), arr.Get<int, int>(4 * n) });
            for (int i = 0; i < n; i++)
                Assert.True(RoSpace.Obf_VU(arr.Get<int, int>(4 * i + 2) / 100f, arr.Get<int, int>(4 * i + 4) / 100f));
            // The straight distance is 3, but the wall at x = 2 is only open from z = 4 up, so the
            // value for these ends must exceed 3.
            Assert.True(RoSpace.Obf_kv(new Vector3(1.5f, 1f, 1.5f), new Vector3(4.5f, 1f, 1.5f)) > 3f);
            RoSpace.Obf_TU();
        }

        // NAV-9: a waypoint file written from editor data reads back; node round trip; the greedy
        // search falls back to Dijkstra; the scene space finds the monster waypoint.
        [Fact]
        public unsafe void WayPointFileReadsAndFindsPaths()
        {
            byte[] bytes = WayPointConvert.Serialize(WayPoints());
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "w_waypointruntimedata.bytes"), bytes);
            var data = new WayPointMapRuntimeData();
            data.ReadFromFile(UT_ResourceLoadManager.Instance.OpenFilePtr("w_waypointruntimedata.bytes"), "w_waypointruntimedata.bytes");
            Assert.Equal(3, data.m_kWayPointNodeDict.Count);
            Assert.Equal(1u, data.GetWayPointRef(1, 3, 0));
            Assert.Equal(3u, data.GetWayPointRef(3, 3, 1));
            // Waypoint 1 reaches 3 only through 2, at a total cost of 2 + 5 = 7.
            Assert.Equal(new[] { 1, 2, 3 }, data.FindNearestWayRefPath(1, 3).ToArray());

            var nodes = new Dictionary<uint, WayPointNodeInfo>();
            fixed (byte* p = bytes)
                WayPointConvert.Deserialize((System.IntPtr)(p + 4 * (3 + 36 + 1 + 2)), nodes);
            Assert.Equal(101, new List<int>(nodes[1].MonsterIdDict.Keys)[0]);
            // Links keep the order they were added in WayPoints, so node 2's second link is the
            // one to 3, with cost 5.
            Assert.Equal((3, 5f), (nodes[2].LinkDataList[1].PointId, nodes[2].LinkDataList[1].Cost));
            data.Release();

            LoadSpace();
            using var env = new XLua.LuaEnv();
            LuaArrAccessAPI.Register(env.L);
            env.DoString("arr = {0, 0, 0, 0} acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)");
            RoSpace.Obf_nv(env.Global.Get<LuaArrAccess>("acc"));
            // (1.5, 3.5) lies in cell (1, 3), which holds waypoint 1 and monster 101. The call
            // returns true and writes (1, 1) into the first two slots.
            Assert.True(RoSpace.Obf_Nv(1.5f, 3.5f, 3));
            var arr = env.Global.Get<XLua.LuaTable>("arr");
            Assert.Equal((1, 1), (arr.Get<int, int>(1), arr.Get<int, int>(2)));
            // Returns waypoint 2's position (1, 5) as set in WayPoints.
            RoSpace.Obf_ov(2, out int wx, out int wz);
            Assert.Equal((1, 5), (wx, wz));
            RoSpace.Obf_TU();
        }

        // NAV-10: the debug view builds its grid mesh and waypoint spheres and marks a path;
        // the segment checker and the Y-up/Z-up conversion.
        [Fact]
        public void DebugViewBuildsGridMeshAndMarksPath()
        {
            LoadSpace();
            RoSpace.Obf_Ev();
            GameObject grid = GameObject.Find("RoSpaceGrids");
            // 25 inner cells less the 3 wall cells, a quad each.
            Assert.Equal(22 * 4, grid.GetComponent<SceneGrid>().GridMesh.vertexCount);
            Assert.Equal(4, GameObject.Find("RoSpaceWayPoints").transform.childCount);
            RoSpace.Obf_zv(new Vector3(1.5f, 1f, 1.5f), new Vector3(4.5f, 1f, 1.5f));
            // Obf_zv's path shows up as a GameObject under this name with a LineRenderer.
            GameObject path = GameObject.Find("__auto_destory_path_0__");
            Assert.True(path.GetComponent<LineRenderer>().positionCount >= 2);
            RoSpace.Obf_fv();
            Assert.False(grid.activeSelf);

            // Agrees with Obf_VU on open cell (4, 1) and wall cell (2, 1), taking System.Numerics
            // vectors.
            Assert.True(SegmentWalkChecker.Instance(1f).IsWalkable(new System.Numerics.Vector2(4.5f, 1.5f), 0, 0));
            Assert.False(SegmentWalkChecker.Instance(1f).IsWalkable(new System.Numerics.Vector2(2.5f, 1.5f), 0, 0));
            // Swaps axes: Unity (1, 2, 3) becomes X 1, Y 3 (from z) and Height 2 (from y).
            // ToUnityPosition reverses this exactly.
            var space = new Vector3(1, 2, 3).ToSpacePosition();
            Assert.Equal((1f, 3f, 2f), (space.X, space.Y, space.Height));
            Assert.Equal(new Vector3(1, 2, 3), space.ToUnityPosition());
            RoSpace.Obf_TU();
        }
    }
}
