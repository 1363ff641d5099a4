/*
 * Holds a block-partitioned navigation grid read from a map file, either fully into one unmanaged
 * buffer or streamed block by block around a focus position. ParseFromFilePtr always reads the map
 * head. In full mode it also reads every block and then runs BuildEdgeInfo; in streaming mode it
 * reads only the head. Update runs per frame: it applies queued unloads, requests the 3x3 blocks
 * around FocusPos when the focus enters a new block, and loads the pending blocks with the highest
 * request weight. Queries turn x/z into a block index and inner index through MapHeadInfo, and in
 * streaming mode some load a missing block synchronously. Destroy frees buffers, disposes blocks
 * and, in dynamic mode, resets the shared GridAllocator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

namespace Obf_I
{
    public class DynamicMapData
    {
        /// <summary>
        /// Size of the 3x3 block neighborhood used by the request and neighbor-check loops.
        /// </summary>
        public const int NeighborBlockCount = 9;

        public static readonly int DefaultBlockCapacity = 1000;
        public string SceneName;
        /// <summary>
        /// When true, every block is parsed up front, UpdateLoadRequests does nothing, and queries
        /// return null instead of loading a missing block.
        /// </summary>
        private bool m_bLoadAllBlocks;
        /// <summary>
        /// Full-mode copy of the whole file, allocated with AllocHGlobal and released with
        /// FreeHGlobal in Destroy.
        /// </summary>
        public IntPtr AllDataPtr;
        /// <summary>
        /// Streaming-mode head bytes from MemoryBufferFactory, returned to the factory in Destroy.
        /// </summary>
        public IntPtr MapHeadPtr;
        public int MapHeadLen;

        public BlockNavMapHead MapHeadInfo = new BlockNavMapHead();

        public Dictionary<int, BlockNavCommonMap> MapBlockDict = new Dictionary<int, BlockNavCommonMap>(256);

        /// <summary>
        /// Open file handle. In streaming mode it is dropped after a short read and reopened
        /// through m_kFileRelativePath.
        /// </summary>
        private FilePtrInfo m_kFilePtrInfo;
        public bool EnableDynamicLoad = true;
        public Vector3 FocusPos;
        private string m_kFileRelativePath = "";

        /// <summary>
        /// Cumulative request count per block index, including requests made for blocks that are
        /// already loaded.
        /// </summary>
        private Dictionary<int, int> m_kBlockRequestCountDict = new Dictionary<int, int>();

        /// <summary>
        /// Requested blocks that are not yet loaded, mapped to a weight that rises by one for each
        /// repeated request; Update loads the heaviest first.
        /// </summary>
        private Dictionary<int, int> m_kPendingLoadDict = new Dictionary<int, int>();

        /// <summary>
        /// Maps a grid index to the address of a uint slot that ReleaseGridUse resets.
        /// </summary>
        private Dictionary<uint, long> m_kGridUseDict = new Dictionary<uint, long>(10000);

        /// <summary>
        /// Block indices to unload at the start of the next Update. Duplicates and already-unloaded
        /// indices are harmless because DoUnloadMapBlock ignores missing blocks.
        /// </summary>
        private List<int> m_kPendingUnloadList = new List<int>(30);
        /// <summary>
        /// Focus block from the last request pass, so requests are issued only when the focus
        /// crosses into another block.
        /// </summary>
        private int m_iLastBlockIndex = -1;

        /// <summary>
        /// Copied from DynamicMapConst when the object is constructed, so later changes to the
        /// constant do not reach an existing instance.
        /// </summary>
        public int LoadCountPerFrame = DynamicMapConst.LoadCountPerFrame;

        public int MaxCachedBlockCount = DynamicMapConst.MaxCachedBlockCount;
        private StringBuilder m_kDebugBuilder;

        /// <summary>
        /// Opens the file at offset 0 and passes its full length as the map size.
        /// </summary>
        public static DynamicMapData ParseFromFile(string fileName, bool loadAllBlocks)
        {
            var filePtrInfo = new FilePtrInfo(FileStreamNI.OpenFile(fileName, 0), 0, (int)new System.IO.FileInfo(fileName).Length);
            return ParseFromFilePtr(fileName, filePtrInfo, loadAllBlocks);
        }

        public static unsafe DynamicMapData ParseFromFilePtr(string fileName, FilePtrInfo filePtrInfo, bool loadAllBlocks)
        {
            if (filePtrInfo == null)
            {
                GS_Debug.LogError("ParseFromFilePtr ClientMapData.ParseFrom filePtr is zero! fileName:" + fileName);
                return null;
            }

            DynamicMapData dynamicMapData = null;

            try
            {
                dynamicMapData = new DynamicMapData();
                dynamicMapData.m_bLoadAllBlocks = loadAllBlocks;
                dynamicMapData.m_kFilePtrInfo = filePtrInfo;
                // Full mode reads the whole file into one buffer and deserializes every block from
                // it.
                if (loadAllBlocks)
                {
                    // parse all block
                    var fileSize = filePtrInfo.FileSize;
                    dynamicMapData.AllDataPtr = Marshal.AllocHGlobal(fileSize);
                    if (dynamicMapData.AllDataPtr == IntPtr.Zero)
                    {
                        GS_Debug.LogError("dynamicMapData.AllDataPtr is null! fileName:" + fileName);
                        return null;
                    }

                    // Reads FileSize bytes from the handle's current position into the buffer.
                    FileStreamNI.ReadFile(filePtrInfo.FilePtr, dynamicMapData.AllDataPtr, fileSize);
                    byte* ptr = (byte*)dynamicMapData.AllDataPtr.ToPointer();

                    var currentOffset = 0;
                    // The head comes first in the file; it supplies BlockCount and each block's
                    // DataOffset.
                    dynamicMapData.MapHeadInfo.Serialize(ptr, ref currentOffset, false);
                    var mapHeadInfo = dynamicMapData.MapHeadInfo;

                    var totalReadSizeBytes = 0;

                    // Replaces the default dictionary with one sized to the block count.
                    dynamicMapData.MapBlockDict = new Dictionary<int, BlockNavCommonMap>(mapHeadInfo.BlockCount);
                    for (var i = 0; i < mapHeadInfo.BlockCount; i++)
                    {
                        var blockHeadInfo = dynamicMapData.MapHeadInfo.BlockHeads[i];
                        var mapBlock = new BlockNavCommonMap();
                        mapBlock.BlockHead = blockHeadInfo;
                        // Every block shares the GridAllocator singleton as its index pool.
                        mapBlock.IndexPool = Singleton<GridAllocator>.Instance;

                        var readSizeBytes = 0;
                        // Bytes a block needs: its grid record count times sizeof(BlockNavGridData) plus its
                        // height record count times sizeof(DynamicHeightInfo).
                        var needReadSize = blockHeadInfo.NormalGridCount * sizeof(BlockNavGridData) +
                                           blockHeadInfo.OtherHeightCount * sizeof(DynamicHeightInfo);
                        // totalReadSizeBytes counts only block payloads, not the head. On a
                        // shortfall the method returns the object with the blocks parsed so far
                        // and without running BuildEdgeInfo.
                        if (fileSize - totalReadSizeBytes < needReadSize)
                        {
                            GS_Debug.LogError(
                                string.Format("数据不够读取 i:{0}, totalSize:{1}, totalReadSizeBytes:{2}, fileName:{3}", i,
                                    fileSize, totalReadSizeBytes, fileName));
                            return dynamicMapData;
                        }

                        // Same early return: blocks before i stay loaded and edge info is not
                        // built.
                        if (needReadSize > DynamicMapConst.MaxBlockDataSize)
                        {
                            GS_Debug.LogError(string.Format("mapBlock数据过大 i:{0}, needReadSize:{1}, fileName:{2}", i,
                                needReadSize, fileName));
                            return dynamicMapData;
                        }

                        // Each block is located by its own DataOffset from the file start, not
                        // read sequentially; readSizeBytes reports how many bytes Serialize
                        // consumed.
                        mapBlock.Serialize(ptr + blockHeadInfo.DataOffset, ref readSizeBytes, false);
                        totalReadSizeBytes += readSizeBytes;
                        // The key is the block's position in BlockHeads, the same block index that
                        // GetMapBlockIndex produces.
                        dynamicMapData.MapBlockDict.Add(i, mapBlock);
                    }

                    // Runs after all blocks are in place because it reads neighbor cells across
                    // block borders, and in this mode GetGridMapData never loads a missing block.
                    dynamicMapData.BuildEdgeInfo();
                }
                else
                {
                    // read 4 bytes head len
                    var bufferSize = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.GetBufferSize(4, MemoryTag.MapData);
                    // The first 4 bytes hold the head length as an int32 in machine byte order, as
                    // BitConverter reads it.
                    FileStreamNI.ReadFile(filePtrInfo.FilePtr, bufferSize, 4);
                    var mapHeadLen = BitConverter.ToInt32(bufferSize, 0);
                    SingletonMonoBehaviour<MemoryBufferFactory>.Instance.Recycle(bufferSize, MemoryTag.MapData);

                    // Seeks back to the map start, so the head read below includes the length
                    // field and Serialize can start at offset 0.
                    FileStreamNI.SeekTo(filePtrInfo.FilePtr, filePtrInfo.StartOffset, 0); // reset

                    // read head data
                    dynamicMapData.MapHeadPtr = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(mapHeadLen, MemoryTag.MapData);
                    // The head buffer stays allocated for the object's lifetime and is freed in
                    // Destroy.
                    dynamicMapData.MapHeadLen = mapHeadLen;

                    var readSize = FileStreamNI.ReadFile(filePtrInfo.FilePtr, dynamicMapData.MapHeadPtr, mapHeadLen);
                    // A short head read returns null.
                    if (readSize != mapHeadLen)
                    {
                        GS_Debug.LogError(string.Format("ParseFromFilePtr read error! readSize:{0}, mapHeadLen:{1}",
                            readSize, mapHeadLen));
                        return null;
                    }

                    var ptr = (byte*)dynamicMapData.MapHeadPtr.ToPointer();
                    var currentOffset = 0;
                    dynamicMapData.MapHeadInfo.Serialize(ptr, ref currentOffset, false);
                }
            }
            catch (Exception e)
            {
                GS_Debug.LogError(e);
                // The handle is closed before the exception is rethrown to the caller.
                FileStreamNI.CloseFile(filePtrInfo.FilePtr);

                throw;
            }

            return dynamicMapData;
        }

        /// <summary>
        /// The path is used to reopen and close the handle in streaming mode and by Destroy.
        /// Setting it a second time logs an error but still overwrites it.
        /// </summary>
        public void SetFileRelativePath(string fileRelativePath)
        {
            if (!string.IsNullOrEmpty(m_kFileRelativePath))
                Debug.LogError("之前的FileRelativePath不为空! m_kFileRelativePath:" + m_kFileRelativePath);
            m_kFileRelativePath = fileRelativePath;
        }

        /// <summary>
        /// Opens a handle only when none is held, so repeated loads reuse one handle.
        /// </summary>
        private void AcquireFilePtr()
        {
            if (m_kFilePtrInfo != null)
                return;
            m_kFilePtrInfo = UT_ResourceLoadManager.Instance.OpenFilePtr(m_kFileRelativePath);
        }

        /// <summary>
        /// Closes by relative path and clears the field, so the next AcquireFilePtr opens a fresh
        /// handle.
        /// </summary>
        private void ReleaseFilePtr()
        {
            if (m_kFilePtrInfo == null)
                return;
            UT_ResourceLoadManager.Instance.CloseFile(m_kFileRelativePath);
            m_kFilePtrInfo = null;
        }

        /// <summary>
        /// Order matters: unloads queued on the previous frame run first, then request updates may
        /// queue new unloads for the next frame, then loads run. When EnableDynamicLoad is false,
        /// all three steps are skipped, including queued unloads.
        /// </summary>
        public void Update()
        {
            if (!EnableDynamicLoad) return;

            foreach (var blockIndex in m_kPendingUnloadList) DoUnloadMapBlock(blockIndex);
            m_kPendingUnloadList.Clear();

            UpdateLoadRequests();

            // Each pass rescans the pending queue. A successful DoLoadMapBlock removes its entry,
            // so with LoadCountPerFrame 1 exactly one block loads per frame.
            for (var i = 0; i < LoadCountPerFrame; i++)
            {
                if (m_kPendingLoadDict.Count == 0)
                    break;

                var maxWeight = int.MinValue;
                var maxWeightBlockIndex = -1;

                foreach (var kv in m_kPendingLoadDict)
                {
                    var blockIndex = kv.Key;
                    var weight = kv.Value;
                    // A strict comparison keeps the first-enumerated block among equal weights.
                    // Weights are at least 1, so a non-empty queue always yields a block.
                    if (weight > maxWeight)
                    {
                        maxWeightBlockIndex = blockIndex;
                        maxWeight = weight;
                    }
                }

                // A block that fails to load leaves the queue, so it does not starve the others;
                // a later request for it tries again.
                if (maxWeightBlockIndex != -1 && DoLoadMapBlock(maxWeightBlockIndex) == null)
                    m_kPendingLoadDict.Remove(maxWeightBlockIndex);
            }
        }

        /// <summary>
        /// y is fixed at 0. UpdateLoadRequests treats (0, 0) as "no focus set".
        /// </summary>
        public void SetFocusPos(float x, float z)
        {
            FocusPos = new Vector3(x, 0, z);
        }

        /// <summary>
        /// Truncates toward zero, so each grid cell spans one world unit and -0.5 maps to cell 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public int ToGridIndex(float value)
        {
            return (int)value;
        }

        /// <summary>
        /// Example with BlockSize 64 and BlockCountX 4: focus (130.7, 70.2) gives cell (130, 70),
        /// block 6, column 2, row 1. Returns false when that column or row falls outside the block
        /// grid.
        /// </summary>
        public bool TryGetFocusBlock(out int blockIndex, out int colIndex, out int rowIndex)
        {
            var xIndex = ToGridIndex(FocusPos.x);
            var zIndex = ToGridIndex(FocusPos.z);

            int innerGridIndex;
            GetMapBlockIndex(xIndex, zIndex, out blockIndex, out innerGridIndex);
            GetBlockColRow(blockIndex, out colIndex, out rowIndex);

            if (IsBlockOutOfRange(colIndex, rowIndex)) return false;

            return true;
        }

        /// <summary>
        /// True only when every on-map block of the focus block's 3x3 neighborhood is in
        /// MapBlockDict. Off-map neighbors are skipped, and an out-of-range focus gives false.
        /// </summary>
        public bool IsNeighborBlocksLoaded()
        {
            int blockIndex, colIndex, rowIndex;
            if (!TryGetFocusBlock(out blockIndex, out colIndex, out rowIndex)) return false;

            for (var i = -1; i <= 1; i++)
            for (var j = -1; j <= 1; j++)
            {
                var col = colIndex + i;
                var row = rowIndex + j;

                if (IsBlockOutOfRange(col, row)) continue;
                var key = GetBlockIndex(col, row);

                if (!MapBlockDict.ContainsKey(key)) return false;
            }

            return true;
        }

        /// <summary>
        /// The focus block is requested twice, once directly and once when i and j are both 0, so
        /// its pending weight rises by 2 and it loads ahead of its neighbors.
        /// </summary>
        private void UpdateLoadRequests()
        {
            if (m_bLoadAllBlocks) return;
            // (0, 0) is the value Destroy resets FocusPos to, so no requests are made until a real
            // focus is set.
            if (FocusPos.x == 0f && FocusPos.z == 0f) return;

            int blockIndex, colIndex, rowIndex;

            if (!TryGetFocusBlock(out blockIndex, out colIndex, out rowIndex)) return;
            // Standing inside the same block issues no new requests.
            if (blockIndex == m_iLastBlockIndex) return;

            m_iLastBlockIndex = blockIndex;

            RequestLoadMapBlock(blockIndex);

            for (var i = -1; i <= 1; i++)
            for (var j = -1; j <= 1; j++)
            {
                var col = colIndex + i;
                var row = rowIndex + j;

                if (IsBlockOutOfRange(col, row)) continue;

                var key = GetBlockIndex(col, row);

                RequestLoadMapBlock(key);
            }

            // Once the cache reaches MaxCachedBlockCount, every loaded block outside the 3x3
            // neighborhood is queued for unload, not just the excess. UnloadMapBlock only queues,
            // so iterating MapBlockDict here stays valid.
            if (MapBlockDict.Count >= MaxCachedBlockCount)
            {
                foreach (var keyValuePair in MapBlockDict)
                {
                    var loadedBlockIndex = keyValuePair.Key;
                    int loadedCol, loadedRow;
                    GetBlockColRow(loadedBlockIndex, out loadedCol, out loadedRow);

                    var diffCol = Math.Abs(loadedCol - colIndex);
                    var diffRow = Math.Abs(loadedRow - rowIndex);

                    if (diffCol <= 1 && diffRow <= 1) continue;
                    UnloadMapBlock(loadedBlockIndex);
                }
            }
        }

        /// <summary>
        /// Returns the key with the largest value, keeping the first one on ties, or -1 for an
        /// empty dictionary.
        /// </summary>
        int GetMaxValueKey(Dictionary<int, int> dataDict)
        {
            var key = -1;

            var maxValue = int.MinValue;
            foreach (var kv in dataDict)
            {
                if (kv.Value <= maxValue) continue;
                key = kv.Key;
                maxValue = kv.Value;
            }

            return key;
        }

        /// <summary>
        /// Lists the blocks touched by a move between adjacent blocks: from and to, plus both
        /// corner blocks on a diagonal move. Example with BlockCountX 4, from (col 1, row 1) to (2,
        /// 2): 5, 10, 9, 6. A move within one block adds the same index twice. GetBlockCoord throws
        /// when a coordinate is at or beyond Width or Height.
        /// </summary>
        public bool CalcNextLoadMapBlocks(int fromX, int fromZ, int toX, int toZ, List<int> resultList)
        {
            if (resultList == null)
            {
                GS_Debug.LogError(string.Format("CalcNextLoadMapBlocks resultList is null! params:{0}, {1}, {2}, {3}",
                    fromX, fromZ, toX, toZ));
                return false;
            }

            resultList.Clear();

            int fromCol, fromRow;
            GetBlockCoord(fromX, fromZ, out fromCol, out fromRow);
            int toCol, toRow;
            GetBlockCoord(toX, toZ, out toCol, out toRow);
            var fromBlockIndex = GetBlockIndex(fromCol, fromRow);
            var toBlockIndex = GetBlockIndex(toCol, toRow);
            var diffX = toCol - fromCol;
            var diffZ = toRow - fromRow;
            if (Math.Abs(diffX) > 1 || Mathf.Abs(diffZ) > 1)
            {
                GS_Debug.LogError(string.Format("CalcNextLoadMapBlocks diff > 1 Error! diffX:{0}, diffZ:{1}, " +
                                                "params:{2}, {3}, {4}, {5}", diffX, diffZ, fromX, fromZ, toX, toZ));
                return false;
            }

            resultList.Add(fromBlockIndex);
            resultList.Add(toBlockIndex);

            if (diffX == 0 || diffZ == 0)
                return true;

            var cornerBlockIndex1 = GetBlockIndex(fromCol, toRow);
            var cornerBlockIndex2 = GetBlockIndex(toCol, fromRow);
            resultList.Add(cornerBlockIndex1);
            resultList.Add(cornerBlockIndex2);

            return true;
        }

        private void AddRequestCount(int blockIndex, int count = 1)
        {
            if (m_kBlockRequestCountDict.ContainsKey(blockIndex))
            {
                m_kBlockRequestCountDict[blockIndex] += count;
                return;
            }

            m_kBlockRequestCountDict.Add(blockIndex, count);
        }

        /// <summary>
        /// Valid indices are 0 to BlockHeads.Count - 1.
        /// </summary>
        private bool IsInvalidBlockIndex(int blockIndex)
        {
            return blockIndex < 0 || !(blockIndex < MapHeadInfo.BlockHeads.Count);
        }

        /// <summary>
        /// Every call is counted. Blocks already loaded never enter the pending queue, and each
        /// repeated request for a pending block raises its weight by 1. The index is not validated
        /// here; an invalid one fails in DoLoadMapBlock and Update drops it.
        /// </summary>
        public void RequestLoadMapBlock(int blockIndex)
        {
            AddRequestCount(blockIndex);

            if (MapBlockDict.ContainsKey(blockIndex))
                return;

            if (m_kPendingLoadDict.ContainsKey(blockIndex))
                m_kPendingLoadDict[blockIndex]++;
            else
                m_kPendingLoadDict.Add(blockIndex, 1);
        }

        /// <summary>
        /// Loads synchronously on the caller's thread, bypassing the per-frame limit.
        /// </summary>
        public BlockNavCommonMap LoadMapBlock(int blockIndex)
        {
            return DoLoadMapBlock(blockIndex);
        }

        /// <summary>
        /// Reads the block's GetDataSize bytes from StartOffset + DataOffset into a temporary
        /// factory buffer, deserializes them into a pooled BlockNavCommonMap, and frees the buffer
        /// right after Serialize. An already loaded block is returned as is.
        /// </summary>
        private unsafe BlockNavCommonMap DoLoadMapBlock(int blockIndex)
        {
            if (MapBlockDict.ContainsKey(blockIndex)) return GetMapBlock(blockIndex);

            BlockHeadInfo blockHeadInfo;
            if (!TryGetBlockHeadInfo(blockIndex, out blockHeadInfo))
            {
                GS_Debug.LogError(string.Format("headInfo is null! blockIndex:{0}", blockIndex));
                return null;
            }

            var blockSize = blockHeadInfo.GetDataSize();

            var blockPtr = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(blockSize, MemoryTag.MapData);

            if (blockPtr == IntPtr.Zero)
            {
                GS_Debug.LogError(string.Format("DoLoadMapBlock blockPtr is null! blockIndex:{0}, blockSize:{1}", blockIndex, blockSize));
                return null;
            }

            // A handle dropped by an earlier short read is opened again by the relative path.
            if (!m_bLoadAllBlocks) AcquireFilePtr();

            // DataOffset is relative to the map's start, so StartOffset is added to get the
            // position in the file.
            FileStreamNI.SeekTo(m_kFilePtrInfo.FilePtr, m_kFilePtrInfo.StartOffset + blockHeadInfo.DataOffset, 0);

            var readSize = FileStreamNI.ReadFile(m_kFilePtrInfo.FilePtr, blockPtr, blockSize);

            if (readSize != blockSize)
            {
                GS_Debug.LogError(string.Format("DoLoadMapBlock read Error! readSize:{0}, blockSize:{1}", readSize, blockSize));
                // A short read drops the file handle in streaming mode; the next load opens it
                // again.
                if (!m_bLoadAllBlocks) ReleaseFilePtr();
                return null;
            }

            var ptr = (byte*)blockPtr.ToPointer();
            // The pooled object goes back to HObjectPool in DoUnloadMapBlock.
            var mapBlock = HObjectPool<BlockNavCommonMap>.Pop();

            var currentOffset = 0;

            mapBlock.BlockHead = blockHeadInfo;
            mapBlock.Serialize(ptr, ref currentOffset, false);
            SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(blockPtr);

            mapBlock.IndexPool = Singleton<GridAllocator>.Instance;
            MapBlockDict.Add(blockIndex, mapBlock);

            // Clears the pending entry so Update does not pick it again; this also covers blocks
            // loaded on demand by queries.
            if (m_kPendingLoadDict.ContainsKey(blockIndex)) m_kPendingLoadDict.Remove(blockIndex);

            return mapBlock;
        }

        /// <summary>
        /// Missing indices are ignored. The block is pushed back to the pool here, while Destroy
        /// calls Dispose instead.
        /// </summary>
        private void DoUnloadMapBlock(int blockIndex)
        {
            BlockNavCommonMap mapBlock;
            if (!MapBlockDict.TryGetValue(blockIndex, out mapBlock))
                return;
            MapBlockDict.Remove(blockIndex);
            HObjectPool<BlockNavCommonMap>.Push(mapBlock);
        }

        /// <summary>
        /// Only queues the unloads; the blocks stay in MapBlockDict until the next Update runs with
        /// EnableDynamicLoad on.
        /// </summary>
        public void UnloadAllMapBlocks()
        {
            foreach (var keyValuePair in MapBlockDict)
            {
                var key = keyValuePair.Key;
                UnloadMapBlock(key);
            }
        }

        /// <summary>
        /// Deferred so that callers iterating MapBlockDict, such as UpdateLoadRequests and
        /// UnloadAllMapBlocks, do not modify it during enumeration.
        /// </summary>
        public void UnloadMapBlock(int blockIndex)
        {
            m_kPendingUnloadList.Add(blockIndex);
        }

        /// <summary>
        /// Each failure logs, sets the output to default and returns false.
        /// </summary>
        private bool TryGetBlockHeadInfo(int blockIndex, out BlockHeadInfo blockHeadInfo)
        {
            if (MapHeadInfo == null)
            {
                GS_Debug.LogError("MapHeadInfo is null");
                blockHeadInfo = default;
                return false;
            }

            if (MapHeadInfo.BlockHeads == null)
            {
                GS_Debug.LogError("MapHeadInfo.BlockHeadInfoList is null");
                blockHeadInfo = default;
                return false;
            }

            if (blockIndex < 0 || blockIndex >= MapHeadInfo.BlockHeads.Count)
            {
                GS_Debug.LogError(string.Format("Invalid index:{0}, maxCount:{1}", blockIndex, MapHeadInfo.BlockHeads.Count));
                blockHeadInfo = default;
                return false;
            }

            blockHeadInfo = MapHeadInfo.BlockHeads[blockIndex];
            return true;
        }

        public void Destroy()
        {
            // Resetting the focus to (0, 0) puts UpdateLoadRequests back into its idle state.
            if (EnableDynamicLoad)
                FocusPos = Vector3.zero;

            if (AllDataPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(AllDataPtr);
                AllDataPtr = IntPtr.Zero;
            }

            foreach (var keyValuePair in MapBlockDict) keyValuePair.Value.Dispose();
            MapBlockDict.Clear();

            // Closes by relative path in both modes, then drops the handle reference.
            UT_ResourceLoadManager.Instance.CloseFile(m_kFileRelativePath);
            m_kFilePtrInfo = null;

            if (MapHeadPtr != IntPtr.Zero)
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(MapHeadPtr);
            MapHeadPtr = IntPtr.Zero;

            // The allocator singleton is shared by all blocks, so it is reset only for dynamically
            // loaded maps.
            if (EnableDynamicLoad)
                Singleton<GridAllocator>.Instance.Reset();
        }

        public bool IsMapBlockLoaded(int blockIndex)
        {
            return MapBlockDict.ContainsKey(blockIndex);
        }

        /// <summary>
        /// A miss logs an error with the scene name and returns null; use IsMapBlockLoaded for
        /// silent checks.
        /// </summary>
        public BlockNavCommonMap GetMapBlock(int blockIndex)
        {
            BlockNavCommonMap mapBlock;
            if (!MapBlockDict.TryGetValue(blockIndex, out mapBlock))
            {
                GS_Debug.LogError(string.Format("mapBlock is null! blockIndex:{0}, sceneName:{1}", blockIndex, SceneName));
                return null;
            }

            return mapBlock;
        }

        /// <summary>
        /// Negative coordinates are rejected while zero is accepted. The base height layer maps to
        /// the block's normal grid slot; any other layer is looked up by x, z and layer. A block
        /// that is not loaded gives null and no load is attempted.
        /// </summary>
        private unsafe uint* GetGridDataPtr(int x, int z, int layer)
        {
            if (x < 0 || z < 0)
            {
                GS_Debug.LogError(string.Format("x and z must > 0! x:{0}, z:{1}, sceneName:{2}", x, z, SceneName));
                return null;
            }

            GetMapBlockIndex(x, z, out var mapBlockIndex, out var innerGridIndex);
            var mapBlock = GetMapBlock(mapBlockIndex);
            if (mapBlock == null)
                return null;
            uint* result;
            if (layer == MapHeadInfo.BaseHeight)
                result = mapBlock.GetNormalGridIndexPtr(innerGridIndex);
            else
                result = mapBlock.FindOtherHeightGridIndexPtr(x, z, layer);
            return result;
        }

        /// <summary>
        /// Each entry stores the address of a uint slot. Release writes InvalidAllocIndex (0)
        /// through it and drops the entry. A zero address returns early and leaves the entry in
        /// place, and an unknown index only logs.
        /// </summary>
        public unsafe void ReleaseGridUse(uint gridIndex)
        {
            long address;
            if (m_kGridUseDict.TryGetValue(gridIndex, out address))
            {
                var ptr = (uint*)address;
                if ((void*)ptr == (void*)0)
                    return;
                *ptr = DynamicMapConst.InvalidAllocIndex;
                m_kGridUseDict.Remove(gridIndex);
                return;
            }

            Debug.LogError(string.Format("m_kGridUseDict 无法找到 gridIndex:{0}", gridIndex));
        }

        /// <summary>
        /// Blocks are square BlockSize cells and numbered row-major. Example with BlockSize 64 and
        /// BlockCountX 4: (130, 70) gives block 2 + 1 * 4 = 6 and inner index 2 + 6 * 64 = 386.
        /// </summary>
        public void GetMapBlockIndex(
            int _xIndex, int _zIndex, out int _mapBlockIndex, out int _innerGridIndex)
        {
            int blockSizeX = MapHeadInfo.BlockSize;
            _mapBlockIndex = _xIndex / blockSizeX + _zIndex / blockSizeX * MapHeadInfo.BlockCountX;
            _innerGridIndex = _xIndex % blockSizeX + _zIndex % blockSizeX * blockSizeX;
        }

        /// <summary>
        /// Throws when x or z is at or beyond the map size; otherwise it always returns true.
        /// Negative coordinates are not checked.
        /// </summary>
        public bool GetBlockCoord(
            int x, int z, out int colIndex, out int rowIndex)
        {
            colIndex = 0;
            rowIndex = 0;
            if (x >= MapHeadInfo.Width || z >= MapHeadInfo.Height)
                throw new Exception(string.Format("x or z is too big! x:{0}, z:{1}, width:{2}, height:{3}", x, z,
                    MapHeadInfo.Width, MapHeadInfo.Height));
            var gridNumPerRow = MapHeadInfo.BlockSize;
            colIndex = x / gridNumPerRow;
            rowIndex = z / gridNumPerRow;
            return true;
        }

        /// <summary>
        /// Inverse of GetBlockIndex: with BlockCountX 4, block 6 gives column 2, row 1.
        /// </summary>
        public void GetBlockColRow(
            int blockIndex, out int colIndex, out int rowIndex)
        {
            colIndex = blockIndex % MapHeadInfo.BlockCountX;
            rowIndex = blockIndex / MapHeadInfo.BlockCountX;
        }

        public int GetBlockIndex(
            int colIndex, int rowIndex)
        {
            return colIndex + rowIndex * MapHeadInfo.BlockCountX;
        }

        public bool IsBlockOutOfRange(int colIndex, int rowIndex)
        {
            if (colIndex < 0 || colIndex >= MapHeadInfo.BlockCountX) return true;
            if (rowIndex < 0 || rowIndex >= MapHeadInfo.BlockCountZ) return true;
            return false;
        }

        /// <summary>
        /// In streaming mode a missing block is loaded synchronously; in full mode a missing block
        /// gives null.
        /// </summary>
        public unsafe BlockNavGridData* GetGridMapData(int x, int z)
        {
            int mapBlockIndex, innerGridIndex;
            GetMapBlockIndex(x, z, out mapBlockIndex, out innerGridIndex);
            BlockNavCommonMap mapBlock;
            if (!MapBlockDict.TryGetValue(mapBlockIndex, out mapBlock))
            {
                if (m_bLoadAllBlocks)
                    return null;
                mapBlock = LoadMapBlock(mapBlockIndex);
                if (mapBlock == null)
                    return null;
            }

            return mapBlock.GetNormalGridData(innerGridIndex);
        }

        /// <summary>
        /// Compares only the block indices; the inner indices are ignored.
        /// </summary>
        public bool IsInSameBlock(int x1, int z1, int x2, int z2)
        {
            int blockIndex1, innerGridIndex1;
            GetMapBlockIndex(x1, z1, out blockIndex1, out innerGridIndex1);

            int blockIndex2, innerGridIndex2;
            GetMapBlockIndex(x2, z2, out blockIndex2, out innerGridIndex2);

            return blockIndex1 == blockIndex2;
        }

        /// <summary>
        /// Uses Chebyshev distance on block coordinates, so diagonal neighbors and the block itself
        /// count as neighbors.
        /// </summary>
        public bool IsNeighborBlock(int blockIndex1, int blockIndex2)
        {
            int col1, row1;
            GetBlockColRow(blockIndex1, out col1, out row1);

            int col2, row2;
            GetBlockColRow(blockIndex2, out col2, out row2);

            var diffCol = Math.Abs(col1 - col2);
            var diffRow = Math.Abs(row1 - row2);

            return diffCol <= 1 && diffRow <= 1;
        }

        /// <summary>
        /// Inclusive per-axis cell distance: with range 2, cells (0, 0) and (2, 2) are nearby,
        /// while (0, 0) and (3, 0) are not.
        /// </summary>
        public bool IsNearby(int x1, int z1, int x2, int z2, int range = 2)
        {
            var diffX = Math.Abs(x1 - x2);
            var diffZ = Math.Abs(z1 - z2);
            return diffX <= range && diffZ <= range;
        }

        /// <summary>
        /// Finds the block the same way GetGridMapData does, then searches that block's extra
        /// height records for x, z and height.
        /// </summary>
        public unsafe DynamicHeightInfo* GetDynamicHeightInfo(int x, int z, int height)
        {
            int mapBlockIndex, innerGridIndex;
            GetMapBlockIndex(x, z, out mapBlockIndex, out innerGridIndex);
            BlockNavCommonMap mapBlock;
            if (!MapBlockDict.TryGetValue(mapBlockIndex, out mapBlock))
            {
                if (m_bLoadAllBlocks)
                    return null;
                mapBlock = LoadMapBlock(mapBlockIndex);
                if (mapBlock == null)
                    return null;
            }

            return mapBlock.FindOtherHeightData(x, z, height, false);
        }

        /// <summary>
        /// Does not load missing blocks; GetMapBlock logs and the method returns false. When the
        /// cell has a single height or its base MeshY equals refHeight, it returns palette 0 and
        /// the base MeshY. Otherwise the block picks the nearest height.
        /// </summary>
        public unsafe bool TryGetHeight(int x, int z, short refHeight, out ushort paletteIndex, out short height)
        {
            paletteIndex = 0; //paletteIndex
            height = 0; //height
            int mapBlockIndex, innerGridIndex;
            GetMapBlockIndex(x, z, out mapBlockIndex, out innerGridIndex);
            var mapBlock = GetMapBlock(mapBlockIndex);
            if (mapBlock == null)
                return false;

            var ptr = mapBlock.GetNormalGridData(innerGridIndex);
            if ((void*)ptr == null)
                return false;

            if ((*ptr).HeightCount == 1 || (*ptr).MeshY == refHeight)
            {
                paletteIndex = 0; //paletteIndex
                height = (*ptr).MeshY; //height
                return true;
            }

            return mapBlock.TryGetNearestGrid(x, z, refHeight, out paletteIndex, out height);
        }

        /// <summary>
        /// Visits interior cells only, so the outer ring of the map keeps its corner type. A
        /// walkable cell gets type 0 when all four neighbors are walkable. Exactly two blocked
        /// neighbors forming an L give up+left 1, up+right 2, down+right 3 and down+left 4. Any
        /// other blocked pattern, including one, three, four or two opposite neighbors, gives 5.
        /// </summary>
        public unsafe void BuildEdgeInfo()
        {
            var len = MapHeadInfo.Height;
            var width = MapHeadInfo.Width;
            for (var i = 1; i < width - 1; i++)
            {
                for (var j = 1; j < len - 1; j++)
                {
                    var info = GetGridMapData(i, j);

                    // 不是边缘点
                    if (!(*info).Walkable) continue;

                    // A neighbor in a block that is not loaded gives null, and the cell is skipped
                    // with its corner type unchanged. "Up" is z + 1.
                    var up = GetGridMapData(i, j + 1);
                    if ((void*)up == null) continue;

                    var left = GetGridMapData(i - 1, j);
                    if ((void*)left == null) continue;

                    var right = GetGridMapData(i + 1, j);
                    if ((void*)right == null) continue;

                    var down = GetGridMapData(i, j - 1);
                    if ((void*)down == null)
                        continue;

                    var outsideCount = 0;

                    if (!(*up).Walkable)
                        outsideCount++;
                    if (!(*left).Walkable)
                        outsideCount++;
                    if (!(*right).Walkable)
                        outsideCount++;
                    if (!(*down).Walkable)
                        outsideCount++;

                    if (outsideCount == 0)
                    {
                        (*info).SetCornerType(0);
                    }
                    else
                    {
                        var result = false;

                        // With up blocked, only left or right can complete an L; a blocked up and
                        // down pair reaches neither branch and falls through to type 5.
                        if (outsideCount == 2)
                        {
                            if (!(*up).Walkable)
                            {
                                if (!(*left).Walkable)
                                {
                                    (*info).SetCornerType(1);
                                    result = true;
                                }
                                else if (!(*right).Walkable)
                                {
                                    (*info).SetCornerType(2);
                                    result = true;
                                }
                            }
                            else if (!(*down).Walkable)
                            {
                                if (!(*left).Walkable)
                                {
                                    (*info).SetCornerType(4);
                                    result = true;
                                }
                                else if (!(*right).Walkable)
                                {
                                    (*info).SetCornerType(3);
                                    result = true;
                                }
                            }
                        }

                        // Covers every blocked pattern that did not match an L corner.
                        if (!result && outsideCount > 0) (*info).SetCornerType(5);
                    }
                }
            }
        }

        public string GetDebugInfo()
        {
            return "";
        }
    }
}
