/*
 * Shared tuning values and sentinels for the block navigation map, plus static helpers for grid
 * counts and data sizes, height conversion and comparison, composite keys and index arithmetic.
 * DynamicMapData and GridAllocator read DynamicMapConst values. Several of those values are
 * mutable statics, so a change reaches every later reader. DynamicMapUtil keeps one StringBuilder
 * for byte logging and a dictionary of debug objects that ClearDebugObjects destroys only while
 * debug drawing is on.
 */
using System.Text;
using HappyEngine;
using UnityEngine;
using SceneEditor.Data;

namespace Obf_I {
    public class DynamicMapConst
    {
        public const int MaxPendingUnloadCount = 30;
        public static readonly byte MaxPaletteCount = 64;
        /// <summary>
        /// Sentinel for "no index": GridAllocator.Alloc returns it when it cannot grow, Free
        /// rejects it, and ReleaseGridUse writes it into released slots. Fresh indices start at 1,
        /// so 0 never collides with a real allocation.
        /// </summary>
        public static readonly uint InvalidAllocIndex = 0;
        public static readonly ushort MaxColorCount = 256;
        /// <summary>
        /// IsHeightNear treats two heights as near when they differ by at most this value,
        /// inclusive.
        /// </summary>
        public static ushort HeightTolerance = 200;
        public static int InvalidIndex = -1;
        public static int DefaultDistance = 300;
        public static int MaxCachedBlockCount = 20;
        public static int LoadCountPerFrame = 1;
        public static float GridSideLength = 100f;
        /// <summary>
        /// ParseFromFilePtr stops parsing blocks once a single block needs more bytes than this.
        /// </summary>
        public static int MaxBlockDataSize = 1000000;
        public static bool EnableDebugLog;

        public static bool EnableDebugDraw;

        public static int InvalidHeight = -1000;

        /// <summary>
        /// ResRootPath and ResCachePath resolve to the same folder under the persistent data path.
        /// </summary>
        public static readonly string ResRootPath =
            Application.persistentDataPath + "/Res/";

        public static readonly string ResCachePath =
            Application.persistentDataPath + "/Res/";
    }

    public static class DynamicMapUtil
    {
        /// <summary>
        /// One builder is shared by every LogBytes call and cleared at the start of each call.
        /// </summary>
        private static StringBuilder s_kLogBuilder = new StringBuilder();
        /// <summary>
        /// ClearDebugObjects does its work only while this flag is true.
        /// </summary>
        private static bool s_bDebugDraw = false;

        private static System.Collections.Generic.Dictionary<long, GameObject> s_kDebugObjectDict =
            new System.Collections.Generic.Dictionary<long, GameObject>();

        /// <summary>
        /// Appends at most min(length, data.Length) bytes as decimal numbers separated by ", ".
        /// With length 10 and a 4-byte array, it prints four numbers, so an oversized length is
        /// safe.
        /// </summary>
        public static void LogBytes(string preFix, byte[] data, int length)
        {
            s_kLogBuilder.Clear();
            s_kLogBuilder.Append(preFix);
            var count = Mathf.Min(length, data.Length);
            for (var i = 0; i < count; i++)
            {
                s_kLogBuilder.Append(data[i]);
                if (i < count - 1) s_kLogBuilder.Append(", ");
            }

            Debug.Log(s_kLogBuilder);
        }

        /// <summary>
        /// Counts whole or partial grids on each axis and multiplies them. Example: 250 by 100 with
        /// side 100 gives 3 * 1 = 3 grids.
        /// </summary>
        public static int CalcGridCount(int width, int height, int gridSideLen = 100)
        {
            var countX = CeilDiv(width, gridSideLen);
            var countZ = CeilDiv(height, gridSideLen);
            return countX * countZ;
        }

        /// <summary>
        /// Ceiling division for positive values. Zero gives 0, and any value below divNum,
        /// negatives included, gives 1. Example: 250 by 100 becomes (250 + 99) / 100 = 3.
        /// </summary>
        public static int CeilDiv(int value, int divNum)
        {
            if (value == 0)
                return 0;
            if (value < divNum)
                return 1;
            return (value + divNum - 1) / divNum;
        }

        /// <summary>
        /// Adds the head size for the grid count, one BlockNavGridData for every cell of the area
        /// padded up to whole grids, and _HackRetValue DynamicHeightInfo records. Example: 250 by
        /// 100 with side 100 pads to 300 * 100 = 30000 grid records.
        /// </summary>
        public static unsafe int CalcTotalDataSize(int width, int height, int gridSideLen, int _HackRetValue)
        {
            var gridCount = CalcGridCount(width, height, gridSideLen);
            var countX = CeilDiv(width, gridSideLen);
            var countZ = CeilDiv(height, gridSideLen);
            return 0 + BlockNavMapHead.GetHeadSize(gridCount) + countX * gridSideLen * (countZ * gridSideLen) * sizeof(BlockNavGridData) +
                   _HackRetValue * sizeof(DynamicHeightInfo);
        }

        /// <summary>
        /// Values whose quotient by 10 exceeds short.MaxValue are rejected with -1; others are scaled
        /// down by 10.
        /// </summary>
        public static short ConvertOriginalMeshY(int originalMeshY)
        {
            // Integer division truncates toward zero, so 15 becomes 1 and -15 becomes -1.
            if (originalMeshY / 10 > short.MaxValue)
            {
                Debug.LogError(string.Format("MeshY is too big! originalMeshY:{0}", originalMeshY));
                return -1;
            }

            return (short)(originalMeshY / 10);
        }

        /// <summary>
        /// The accepted range is the short range divided by 100, so the result fits a short after
        /// scaling. Out-of-range input returns -32768 (short.MinValue). The cast truncates, so
        /// 1.239 becomes 123.
        /// </summary>
        public static short ConvertMeshY(float posY)
        {
            if (posY > 327.67f || posY < -327.68f)
            {
                GS_Debug.LogError(string.Format("ConvertMeshY Invalid posY ! posY:{0}", posY));
                return -32768;
            }

            return (short)(posY * 100);
        }

        /// <summary>
        /// Puts biomeType in the upper 32 bits, colorIndex from bit 16 and height added as a signed
        /// value. A negative height borrows from the color bits: (1, 2, -1) gives 0x10001FFFF.
        /// </summary>
        public static long MakeGridKey(int biomeType, int colorIndex, short height)
        {
            return ((long)biomeType << 32) + ((long)colorIndex << 16) + height;
        }

        public static GridLayerData GetGridLayerData(WayPointMap wayPointMap, int _mapBlockIndex, int _innerGridIndex)
        {
            // Flattens the block index and the inner grid index with MIHeight as the per-block
            // stride.
            var index = _mapBlockIndex * (int)wayPointMap.MIHeight + _innerGridIndex;
            return wayPointMap.MKMapGridRefs[index];
        }

        /// <summary>
        /// Splits x into a block column and row by mapSize, and splits z into an inner column and
        /// row by blockSize. Example: x 5, z 7, mapSize 4, blockSize 3 gives block (1, 1), base (3,
        /// 3) and inner (1, 2), so the result is (4, 5).
        /// </summary>
        public static void CalcGridIndex(
            int x, int z, int mapSize, int blockSize, out int gridIndexX, out int gridIndexZ)
        {
            var blockX = x % mapSize;
            var blockZ = x / mapSize;
            var baseX = blockX * blockSize;
            var baseZ = blockZ * blockSize;
            var innerX = z % blockSize;
            var innerZ = z / blockSize;
            gridIndexX = baseX + innerX;
            gridIndexZ = baseZ + innerZ;
        }

        public static bool IsHeightNear(int a, int b)
        {
            return System.Math.Abs(a - b) <= DynamicMapConst.HeightTolerance;
        }

        /// <summary>
        /// Float overload with the same inclusive tolerance; 1.5 and 201.5 count as near.
        /// </summary>
        public static bool IsHeightNear(float a, float b)
        {
            return System.Math.Abs(a - b) <= DynamicMapConst.HeightTolerance;
        }

        public static void ClearDebugObjects()
        {
            if (!s_bDebugDraw)
                return;
            // Objects are destroyed immediately rather than at the end of the frame, then the
            // dictionary is emptied so no destroyed reference stays behind.
            foreach (var keyValuePair in s_kDebugObjectDict)
                Object.DestroyImmediate(keyValuePair.Value);
            s_kDebugObjectDict.Clear();
        }
    }
}
