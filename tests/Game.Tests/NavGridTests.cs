using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HappyEngine.Base;
using Obf_I;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NavGridTests : EngineTest
    {
        // A block-nav map file in its layout: the 48-byte header, a (offset, cells, other heights)
        // head per block, then each block's 4-byte cells and 8-byte other-height entries. Cells are
        // walkable where walkable(x, z); cell (3, 3) also stands on a second layer at MeshY 500.
        internal static byte[] MapFile(int width, int height, int blockSize, Func<int, int, bool> walkable, int badBlock = -1)
        {
            int countX = (width + blockSize - 1) / blockSize, countZ = (height + blockSize - 1) / blockSize;
            int blocks = countX * countZ, cells = blockSize * blockSize, headSize = 48 + 12 * blocks;
            var body = new MemoryStream();
            var bw = new BinaryWriter(body);
            var heads = new List<int[]>();
            for (int b = 0; b < blocks; b++)
            {
                int offset = headSize + (int)body.Length, others = 0;
                for (int i = 0; i < cells; i++)
                {
                    int x = b % countX * blockSize + i % blockSize, z = b / countX * blockSize + i / blockSize;
                    bool two = x == 3 && z == 3;
                    bw.Write(BlockNavGridData.BuildFlags(walkable(x, z) ? 1 : 0, 0, 0, 0));
                    bw.Write((byte)(0x80 | (two ? 2 : 1)));
                    bw.Write((short)100);
                }
                if (b == 4 && blockSize == 2)
                    foreach (short meshY in new short[] { 100, 500 })
                    {
                        bw.Write(BlockNavGridData.BuildFlags(1, 0, 0, 0));
                        bw.Write((byte)(meshY == 100 ? 0 : 1));
                        bw.Write(meshY);
                        bw.Write((ushort)3);
                        bw.Write((ushort)3);
                        others++;
                    }
                heads.Add(new[] { b == badBlock ? 1 << 20 : offset, cells, others });
            }
            var file = new MemoryStream();
            var w = new BinaryWriter(file);
            foreach (int v in new[] { headSize, 1, 0, 0, 0, width, height, blockSize, 2, cells * 4 + 16, 0, blocks })
                w.Write(v);
            foreach (int[] head in heads)
                foreach (int v in head)
                    w.Write(v);
            w.Write(body.ToArray());
            return file.ToArray();
        }

        internal static bool Inner(int x, int z) => x >= 1 && z >= 1;

        // NAV-1: the whole file parsed at once; cells, other heights and edge corners.
        [Fact]
        public unsafe void MapFileParsesCellsHeightsAndCorners()
        {
            string path = Path.Combine(Root, "map.bytes");
            byte[] bytes = MapFile(6, 6, 2, Inner);
            File.WriteAllBytes(path, bytes);
            DynamicMapData map = DynamicMapData.ParseFromFile(path, true);
            Assert.Equal(9, map.MapBlockDict.Count);
            Assert.Equal(3, map.MapHeadInfo.BlockCountX);
            Assert.False(map.GetGridMapData(0, 3)->Walkable);
            Assert.True(map.GetGridMapData(3, 3)->Walkable);
            Assert.True(map.TryGetHeight(3, 3, 480, out ushort layer, out short meshY));
            Assert.Equal((1, 500), (layer, meshY));
            Assert.Equal(4, map.GetGridMapData(1, 1)->CornerType);
            Assert.Equal(5, map.GetGridMapData(1, 3)->CornerType);
            Assert.Equal(0, map.GetGridMapData(2, 2)->CornerType);
            map.Destroy();
        }

        // NAV-1: streaming loads the 3x3 ring around the focus a block a frame and evicts the rest;
        // a block that cannot be read leaves the queue (it used to be retried every frame).
        [Fact]
        public unsafe void StreamingLoadsRingAroundFocusAndEvicts()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "nav.bytes"), MapFile(6, 6, 2, Inner, badBlock: 3));
            DynamicMapData map = DynamicMapData.ParseFromFilePtr("nav.bytes", UT_ResourceLoadManager.Instance.OpenFilePtr("nav.bytes"), false);
            map.SetFileRelativePath("nav.bytes");
            map.MaxCachedBlockCount = 3;
            map.SetFocusPos(1.5f, 1.5f);
            for (int i = 0; i < 4; i++)
                map.Update();
            Assert.Equal(new[] { 0, 1, 4 }, Sorted(map.MapBlockDict.Keys));
            Assert.False(map.IsNeighborBlocksLoaded());
            map.SetFocusPos(5.5f, 5.5f);
            for (int i = 0; i < 5; i++)
                map.Update();
            Assert.Equal(new[] { 4, 5, 7, 8 }, Sorted(map.MapBlockDict.Keys));
            Assert.True(map.IsNeighborBlocksLoaded());
            Assert.True(map.GetGridMapData(1, 5)->Walkable);
            Assert.True(map.IsMapBlockLoaded(6));
            map.Destroy();
        }

        static int[] Sorted(IEnumerable<int> keys)
        {
            var list = new List<int>(keys);
            list.Sort();
            return list.ToArray();
        }

        // NAV-1: the grid allocator hands out indices from 1, grows, reuses freed ones and resets.
        [Fact]
        public void GridAllocatorGrowsReusesAndResets()
        {
            var alloc = new GridAllocator();
            alloc.Init(3);
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, new[] { alloc.Alloc(), alloc.Alloc(), alloc.Alloc(), alloc.Alloc() });
            Assert.True(alloc.Free(2));
            Assert.False(alloc.Free(DynamicMapConst.InvalidAllocIndex));
            Assert.Equal(2u, alloc.Alloc());
            alloc.Reset();
            Assert.Equal(1u, alloc.Alloc());
        }
            // NAV-4 from Lua: a 3x3 quad around (10, 10) fills a Lua array from key 1 (it used to
        // start at key 0, which ipairs and # skip); direction picks follow the 2:1 rule.
        [Fact]
        public void SelectorCellsFillLuaArray()
        {
            using var env = new XLua.LuaEnv();
            env.DoString(@"cells = {}
                local S = CS.MiniSceneServer.Battle.SelectorHelper
                S.CheckSelectorRange(cells, 10, 10, 1, 3, 3, 3, 5, false)
                n = #cells
                first = cells[1].mX * 100 + cells[1].mY
                dir = S.GetTargetDirectionIndex(0, 0, 5, 2)");
            Assert.Equal(9, env.Global.Get<int>("n"));
            Assert.Equal(911, env.Global.Get<int>("first"));
            Assert.Equal((int)MiniSceneServer.Battle.Direction.Right, env.Global.Get<int>("dir"));
            Assert.Equal(MiniSceneServer.Battle.Direction.TopRight, MiniSceneServer.Battle.SelectorHelper.GetTargetDirection(0, 0, 4, 2));
        }

        // NAV-7: a pooled request reports progress, finishes once, and comes back cleared.
        [Fact]
        public void PathRequestFinishesOnceAndPools()
        {
            var calls = new List<(int, float, int)>();
            var request = Game.PathFind.PathFindRequest.Create(Vector3.zero, Vector3.one, (id, p, path) => calls.Add((id, p, path.Count)));
            var points = new List<Game.PathFind.PathPoint> { new Game.PathFind.PathPoint { m_vPos = Vector3.one } };
            request.AppendPath(points);
            request.m_fProgress = 0.5f;
            request.NotifyProgress();
            request.Finish();
            request.Finish();
            Assert.Equal(new[] { (request.m_iId, 0.5f, 1), (request.m_iId, 1f, 1) }, calls);
            Assert.NotSame(points[0], request.m_kPath[0]);
            Game.PathFind.PathFindRequest.Release(request);
            Assert.Equal(0, request.m_iId);
            var again = Game.PathFind.PathFindRequest.Create(Vector3.zero, Vector3.zero, null);
            Assert.Same(request, again);
            Assert.Empty(again.m_kPath);
        }
        // A 6x6 map (blocks of 2) written as the scene's "_dynamicmapdata.bytes": walkable inside
        // the outer row and column except a wall along x = 2; ground at 1.0, cell (3, 3) also at 5.0.
        static bool WallAt2(int x, int z) => Inner(x, z) && x != 2;

        PF_AStar LoadAStar()
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "town_dynamicmapdata.bytes"), MapFile(6, 6, 2, WallAt2));
            var aStar = new GameObject("PF_AStar").AddComponent<PF_AStar>();
            aStar.InitSceneMapInfo("towndata.bytes", true);
            return aStar;
        }

        static XLua.LuaEnv LuaWithArray(int size)
        {
            var env = new XLua.LuaEnv();
            LuaArrAccessAPI.Register(env.L);
            env.DoString($"arr = {{}} for i = 1, {size} do arr[i] = 0 end acc = CS.LuaArrAccessAPI.Get() lua_safe_pin_bind(arr, acc)");
            return env;
        }

        // NAV-2: the scene map loads through InitSceneMapInfo; heights, layers, moves and rays.
        [Fact]
        public void AStarAnswersHeightsLayersAndMoves()
        {
            PF_AStar aStar = LoadAStar();
            Assert.Equal("town_dynamicmapdata.bytes", aStar.MapName);
            Assert.Equal(new Vector2(6, 6), aStar.GetMapSizeData());
            Assert.True(aStar.IsCanMove(3.5f, 1f, 1.5f));
            Assert.False(aStar.IsCanMove(2.5f, 1f, 1.5f));
            Assert.Equal(0, aStar.GetHeightLayer(3.5f, 1f, 3.5f));
            Assert.Equal(1, aStar.GetHeightLayer(3.5f, 5f, 3.5f));
            Assert.Equal(1f, PF_AStar.CheckRayLine(4.5f, 1f, 1.5f), 3);
            Assert.Equal(5f, PF_AStar.GetLocationMeshHeight(3.5f, 4.8f, 3.5f), 3);
            Assert.True(PF_AStar.CheckRayLine(3.5f, 1.5f, 0, 5.5f, 4.5f, 0));
            Assert.False(PF_AStar.CheckRayLine(1.5f, 1.5f, 0, 4.5f, 1.5f, 0));
            Assert.True(aStar.FindNearestWalkableGrid(new Vector3(2.5f, 1f, 2.5f), 0, 1, out float hx, out float hy, out float hz));
            Assert.Equal((1.5f, 1f), (hx, hy));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        // NAV-2: replacers stack by priority, the winner decides the cell; the flood fill labels the
        // region cut off by the wall.
        [Fact]
        public void AStarReplacersAndUnreachableRegions()
        {
            PF_AStar aStar = LoadAStar();
            var low = aStar.GetUsableGridReplacer();
            low.m_iPriority = 1;
            low.AddReplacerData(2, 2, false, 0, 100);
            var high = aStar.GetUsableGridReplacer();
            high.m_iPriority = 2;
            high.AddReplacerData(2, 2, true, 3, 100);
            aStar.AddGridReplacerImp(high, false);
            aStar.AddGridReplacerImp(low, false);
            Assert.Same(high, aStar.FindReplacerGrid(2, 2));
            Assert.True(aStar.CheckServerNavigateAccessCurrentPoint(2, 2, 0, true));
            aStar.DoRemoveGridReplacer(high, true);
            Assert.Same(low, aStar.FindReplacerGrid(2, 2));
            Assert.False(aStar.CheckServerNavigateAccessCurrentPoint(2, 2, 0, true));
            aStar.DoRemoveGridReplacer(low, true);

            aStar.MarkCantArriveRegion(4, 4);
            Assert.Equal(1, aStar.GetCantArriveRegionId(1, 3));
            Assert.Equal(0, aStar.GetCantArriveRegionId(4, 4));
            Assert.True(aStar.IsCanMoveImp(1, 1, 1, 5));
            Assert.False(aStar.IsCanMoveImp(1, 1, 4, 4));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        // NAV-2 from Lua: the grid records of a cell go into a Lua shared array (one per layer).
        [Fact]
        public void AStarFillsLuaGridArray()
        {
            PF_AStar aStar = LoadAStar();
            using var env = LuaWithArray(16);
            env.Global.Set("astar", aStar);
            env.DoString(@"astar:SetGridMapArr(acc)
                astar:SetGridRangeArr(3, 3, 3, 3)
                layer = astar:GetHeightLayer(3.5, 5, 3.5)");
            var arr = env.Global.Get<XLua.LuaTable>("arr");
            var values = new List<int>();
            for (int i = 1; i <= 13; i++)
                values.Add(arr.Get<int, int>(i));
            Assert.Equal(new[] { 2, 3, 3, 1000, 0, 1, 0, 3, 3, 5000, 1, 1, 0 }, values);
            Assert.Equal(1, env.Global.Get<int>("layer"));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        // NAV-3: the flood fill marks the cells reached by single steps; radius 0 stays in its grid.
        [Fact]
        public void FloodFillMarksReachableCellsInLuaArray()
        {
            PF_AStar aStar = LoadAStar();
            using var env = LuaWithArray(25);
            var fill = new GSLPathFinding();
            fill.SetNodeArray(env.Global.Get<LuaArrAccess>("acc"));
            fill.Build(1, 2, 1.5f, 1f, 2.5f);
            var arr = env.Global.Get<XLua.LuaTable>("arr");
            // Stride 5: row z holds local cells 0..2; x 0 is off the map, x 2 the wall.
            for (int z = 0; z < 3; z++)
                Assert.Equal(new[] { -1, 1, -1 }, new[] { arr.Get<int, int>(5 * z + 1), arr.Get<int, int>(5 * z + 2), arr.Get<int, int>(5 * z + 3) });
            fill.Build(0, 2, 4.5f, 1f, 4.5f);
            Assert.Equal(1, arr.Get<int, int>(1));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        // NAV-5: a surface mask loads once by name and its nodes, turned about the mask centre, are
        // stamped into a replacer at the given layer.
        [Fact]
        public void MaskLoadsAndStampsObstacle()
        {
            PF_AStar aStar = LoadAStar();
            var mask = new MapProto.SurfaceMaskData { XLength = 3, ZLength = 1, CenterX = 1, CenterZ = 0 };
            mask.NodeDatas.Add(new MapProto.MaskNodeData { X = 1, Z = 0, BHeightValid = true, BWalkAble = true, Height = 20 });
            mask.NodeDatas.Add(new MapProto.MaskNodeData { X = 2, Z = 0, BHeightValid = true, BWalkAble = false, GridLevel = 2, Height = 30 });
            mask.NodeDatas.Add(new MapProto.MaskNodeData { X = 0, Z = 0, BHeightValid = false });
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "ladder.bytes"), Google.Protobuf.MessageExtensions.ToByteArray(mask));
            ModelAstarHelper.Clear();
            int id = ModelAstarHelper.LoadAndGetId("ladder.bytes");
            Assert.True(id > 0);
            Assert.Equal(id, ModelAstarHelper.LoadAndGetId("ladder.bytes"));
            Assert.Equal(-1, ModelAstarHelper.LoadAndGetId("missing.bytes"));
            PF_AStar.GridReplacer replacer = ModelAstarHelper.AddObstacle(null, id, new Vector3(3, 0, 3), 90, 2);
            Assert.Equal(2, replacer.m_iPriority);
            Assert.Equal(new[] { PF_AStar.Coord2Index(3, 3), PF_AStar.Coord2Index(3, 2) }, new List<int>(replacer.m_kReplacerDatas.Keys).ToArray());
            Assert.Same(replacer, aStar.FindReplacerGrid(3, 2));
            Assert.False(aStar.CheckServerNavigateAccessCurrentPoint(3, 2, 0, true));
            Assert.Equal(300f, replacer.m_kReplacerDatas[PF_AStar.Coord2Index(3, 2)].m_fHeight);
            ModelAstarHelper.RemoveObstacle(replacer);
            Assert.Null(aStar.FindReplacerGrid(3, 2));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        // NAV-6: replacers sharing a cell are merged into one wall mesh: a 10-high quad per outer edge.
        [Fact]
        public void AirWallsMergeSharedReplacers()
        {
            PF_AStar aStar = LoadAStar();
            var walls = new GameObject("walls").AddComponent<SceneAirWallEfffectController>();
            EngineLoop.Run(1);
            var a = aStar.GetUsableGridReplacer();
            a.AddReplacerData(3, 1, false, 0, 0);
            a.AddReplacerData(4, 1, false, 0, 0);
            var b = aStar.GetUsableGridReplacer();
            b.AddReplacerData(4, 1, false, 0, 0);
            b.AddReplacerData(5, 1, false, 0, 0);
            walls.EnableReplacer(a);
            Assert.Equal(new[] { 24 }, WallVertexCounts(walls));
            walls.EnableReplacer(b);
            Assert.Equal(new[] { 32 }, WallVertexCounts(walls));
            Mesh mesh = walls.GetComponentsInChildren<MeshFilter>()[0].sharedMesh;
            Assert.Equal(10f, mesh.vertices[1].y - mesh.vertices[0].y);
            walls.DisableReplacer(b);
            Assert.Equal(new[] { 24 }, WallVertexCounts(walls));
            Assert.True(a.m_bIsReplaced);
            Assert.False(b.m_bIsReplaced);

            // A group enabled in order, the last touching only the one before it, stays whole when
            // a replacer touching only the first joins it: five cells in a row.
            walls.EnableReplacer(b);
            var d = aStar.GetUsableGridReplacer();
            d.AddReplacerData(5, 1, false, 0, 0);
            d.AddReplacerData(6, 1, false, 0, 0);
            walls.EnableReplacer(d);
            Assert.Equal(new[] { 40 }, WallVertexCounts(walls));
            var e = aStar.GetUsableGridReplacer();
            e.AddReplacerData(2, 1, false, 0, 0);
            e.AddReplacerData(3, 1, false, 0, 0);
            walls.EnableReplacer(e);
            Assert.Equal(new[] { 48 }, WallVertexCounts(walls));

            // A link (x) between two groups is dropped: the group of a and b keeps d, which only b
            // touches, though c's group was numbered before b was visited.
            PF_AStar.GridReplacer Replacer(params (int x, int z)[] cells)
            {
                PF_AStar.GridReplacer r = aStar.GetUsableGridReplacer();
                foreach (var (x, z) in cells)
                    r.AddReplacerData(x, z, false, 0, 0);
                walls.EnableReplacer(r);
                return r;
            }
            Replacer((0, 3), (1, 3));
            Replacer((0, 3), (0, 5));
            Replacer((0, 5), (1, 5));
            Replacer((3, 3), (4, 3));
            walls.DisableReplacer(Replacer((1, 3), (3, 3)));
            Assert.Equal(new[] { 24, 48, 48 }, WallVertexCounts(walls).OrderBy(n => n));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }

        static int[] WallVertexCounts(SceneAirWallEfffectController walls)
        {
            var counts = new List<int>();
            foreach (MeshFilter filter in walls.GetComponentsInChildren<MeshFilter>())
                if (filter.gameObject.activeSelf)
                    counts.Add(filter.sharedMesh.vertexCount);
            return counts.ToArray();
        }

        // NAV-7: the performance harness loads the map from its buttons and walks its start toward
        // the target until the wall stops it; the grid harness loads its mask at start.
        [Fact]
        public void PerformanceHarnessLoadsAndWalks()
        {
            PF_AStar aStar = LoadAStar();
            aStar.UninitData();
            var go = new GameObject("harness");
            go.SetActive(false);
            var test = go.AddComponent<BlockNav.NavPerformanceTest>();
            test.TestBtn = new GameObject("t").AddComponent<UnityEngine.UI.Button>();
            test.LoadBtn = new GameObject("l").AddComponent<UnityEngine.UI.Button>();
            test.StartNavBtn = new GameObject("s").AddComponent<UnityEngine.UI.Button>();
            test.StopNavBtn = new GameObject("p").AddComponent<UnityEngine.UI.Button>();
            test.StartTrans = new GameObject("start").transform;
            test.StartTrans.position = new Vector3(5.5f, 1f, 1.5f);
            test.TargetTrans = new GameObject("target").transform;
            test.TargetTrans.position = new Vector3(0.5f, 1f, 1.5f);
            test.PointGo = new GameObject("point");
            test.DynamicMapDataFileName = "town_dynamicmapdata";
            test.isLoadAll = false;
            test.MoveSpeed = 5f;
            go.SetActive(true);
            EngineLoop.Run(1);
            test.LoadBtn.onClick.Invoke();
            Assert.Equal("town_dynamicmapdata.bytes", aStar.MapName);
            test.StartNavBtn.onClick.Invoke();
            EngineLoop.Run(60);
            Assert.Equal(3, (int)test.StartTrans.position.x);
            Assert.Equal(1f, test.StartTrans.position.y, 3);
            test.StopNavBtn.onClick.Invoke();
            Assert.Null(aStar.MapName);

            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "mgd_siege_ladder.bytes"),
                Google.Protobuf.MessageExtensions.ToByteArray(new MapProto.SurfaceMaskData { XLength = 1, ZLength = 1 }));
            ModelAstarHelper.Clear();
            new GameObject("grid").AddComponent<TestModeGridData>();
            EngineLoop.Run(1);
            Assert.True(ModelAstarHelper.ResourceIdMap.ContainsKey("mgd_siege_ladder.bytes"));
            UnityEngine.Object.DestroyImmediate(aStar.gameObject);
        }
    }
}
