using System;
using System.Collections.Generic;
using System.IO;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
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
        static byte[] MapFile(int width, int height, int blockSize, Func<int, int, bool> walkable, int badBlock = -1)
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

        static bool Inner(int x, int z) => x >= 1 && z >= 1;

        // NAV-1: the whole file parsed at once; cells, other heights and edge corners.
        [Fact]
        public unsafe void MapFileParsesCellsHeightsAndCorners()
        {
            string path = Path.Combine(Root, "map.bytes");
            byte[] bytes = MapFile(6, 6, 2, Inner);
            File.WriteAllBytes(path, bytes);
            var info = new FilePtrInfo(FileStreamNI.OpenFile(path, 0), 0, bytes.Length);
            DynamicMapData map = DynamicMapData.ParseFromFilePtr(path, info, true);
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
            FileStreamNI.CloseFile(info.FilePtr);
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
    }
}
