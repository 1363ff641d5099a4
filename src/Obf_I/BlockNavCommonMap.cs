/*
 * Holds one block of a navigation map in unmanaged memory. The data is a flat array of normal grid
 * cells, a sorted array of extra-height entries, and two parallel arrays of pool indices, one per
 * cell or entry. Serialize either writes the two data arrays into a caller's buffer or, on load,
 * copies them into blocks from MemoryBufferFactory and creates index arrays filled with
 * InvalidAllocIndex. The lookups turn a cell offset or an (x, z, heightLayer) key into pointers
 * into these arrays, and FindOtherHeightData's binary search underlies the keyed ones. Dispose
 * returns every used index to IndexPool and frees all four blocks.
 */
using System;
using System.Runtime.CompilerServices;
using Obf_j;
using HappyEngine.Base;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

namespace Obf_I
{
    public class BlockNavCommonMap : IPool, IDisposable
    {
        /// <summary>
        /// Receives every non-invalid index back in Dispose, so it must be set before Dispose
        /// whenever any index slot has been filled.
        /// </summary>
        public GridAllocator IndexPool;
        /// <summary>
        /// Supplies NormalGridCount and OtherHeightCount, which size every array and bound every
        /// offset check here; it must be set before Serialize.
        /// </summary>
        public BlockHeadInfo BlockHead;

        public unsafe BlockNavGridData* NormalGridDataPtr;
        /// <summary>
        /// Must be sorted by X, then Z, then height layer for the binary search in
        /// FindOtherHeightData to find entries.
        /// </summary>
        public unsafe DynamicHeightInfo* OtherHeightDataPtr;

        /// <summary>
        /// One uint per normal cell at the same offset as its data; InvalidAllocIndex means no pool
        /// index is held.
        /// </summary>
        public unsafe uint* NormalGridIndexArrPtr;
        /// <summary>
        /// Parallel to OtherHeightDataPtr: the pool index for entry i sits at position i.
        /// </summary>
        public unsafe uint* OtherHeightGridIndexArrPtr;
        
        /// <summary>
        /// The raw layout is NormalGridCount cells followed by OtherHeightCount DynamicHeightInfo entries. On save the caller's
        /// buffer must hold both. On load both are copied into new blocks. For example, 900 cells
        /// take 3600 bytes before the other-height entries begin.
        /// </summary>
        public unsafe void Serialize(byte* intPtr, ref int outOffsetIndex, bool isSave)
        {
            // The destination views come from the BlockHead counts, so on save BlockHead must
            // already describe the data being written.
            BlockNavGridData* normalGridDataPtr = (BlockNavGridData*)intPtr;
            DynamicHeightInfo* otherHeightDataPtr = (DynamicHeightInfo*)(intPtr + (sizeof(BlockNavGridData) * BlockHead.NormalGridCount));
            
            int normalGridDataSize = sizeof(BlockNavGridData) * BlockHead.NormalGridCount;
            int otherHeightDataSize = sizeof(DynamicHeightInfo) * BlockHead.OtherHeightCount;

            if (isSave)
            {
                // Save copies only the two data arrays; the index arrays are runtime state and are
                // never written.
                Buffer.MemoryCopy(NormalGridDataPtr, normalGridDataPtr, normalGridDataSize, normalGridDataSize);
                Buffer.MemoryCopy(OtherHeightDataPtr, otherHeightDataPtr, otherHeightDataSize, otherHeightDataSize);
            }
            else
            {
                //内存的拷贝从这边进行
                NormalGridDataPtr = (BlockNavGridData*)SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(normalGridDataSize, MemoryTag.Common).ToPointer();
                // On a failed allocation the method returns at once, so later pointers stay unset
                // and outOffsetIndex keeps the caller's value.
                if (NormalGridDataPtr == null)
                {
                    Debug.LogError($"AllocateBlock NormalGridDataPtr Error! size:{normalGridDataSize}");
                    return;
                }
                Buffer.MemoryCopy(intPtr, NormalGridDataPtr, normalGridDataSize, normalGridDataSize);

                OtherHeightDataPtr = (DynamicHeightInfo*)SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(otherHeightDataSize, MemoryTag.Common).ToPointer();
                if (OtherHeightDataPtr == null)
                {
                    Debug.LogError($"AllocateBlock OtherHeightDataPtr Error! size:{otherHeightDataSize}");
                    return;
                }
                Buffer.MemoryCopy(intPtr + normalGridDataSize, OtherHeightDataPtr, otherHeightDataSize, otherHeightDataSize);
                
                //初始化 NormalGridIndexArrPtr、OtherHeightGridIndexArrPtr
                int normalGridIndexArrSize = BlockHead.NormalGridCount * sizeof(GridIndexSlot);
                NormalGridIndexArrPtr = (uint*)SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(normalGridIndexArrSize, MemoryTag.Common).ToPointer();
                if (NormalGridIndexArrPtr == null)
                {
                    Debug.LogError($"AllocateBlock NormalGridIndexArrPtr Error! size:{normalGridIndexArrSize}");
                    return;
                }
                // Marks every slot empty, so Dispose and callers can tell held indices from unused
                // ones.
                for (var i = 0; i < BlockHead.NormalGridCount; i++)
                    NormalGridIndexArrPtr[i] = DynamicMapConst.InvalidAllocIndex;
                
                int otherHeightGridIndexArrSize = BlockHead.OtherHeightCount * sizeof(GridIndexSlot);
                OtherHeightGridIndexArrPtr = (uint*)SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(otherHeightGridIndexArrSize, MemoryTag.Common).ToPointer();
                if (OtherHeightGridIndexArrPtr == null)
                {
                    Debug.LogError($"AllocateBlock OtherHeightGridIndexArrPtr Error! size:{otherHeightGridIndexArrSize}");
                    return;
                }
                for (var i = 0; i < BlockHead.OtherHeightCount; i++)
                    OtherHeightGridIndexArrPtr[i] = DynamicMapConst.InvalidAllocIndex;
            }
            // Reports only the bytes read from or written to the buffer, so a caller can step past
            // this block by that amount.
            outOffsetIndex = normalGridDataSize + otherHeightDataSize;
        }

        public unsafe void Dispose()
        {
            if (NormalGridDataPtr != null)
            {
                var ptr = new IntPtr(NormalGridDataPtr);
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(ptr);
                NormalGridDataPtr = null;
            }

            if (OtherHeightDataPtr != null)
            {
                var ptr = new IntPtr(OtherHeightDataPtr);
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(ptr);
                OtherHeightDataPtr = null;
            }

            // Indices are handed back to IndexPool before the array that holds them is freed;
            // freeing first would lose them.
            if (NormalGridIndexArrPtr != null)
            {
                // Reads the count from BlockHead, which is why BlockHead is cleared only at the
                // very end.
                int length = this.BlockHead.NormalGridCount;
                for (var index = 0; index < length; index++)
                {
                    var offset = NormalGridIndexArrPtr[index];
                    if(offset == DynamicMapConst.InvalidAllocIndex)
                        continue;

                    IndexPool.Free(offset);
                    NormalGridIndexArrPtr[index] = DynamicMapConst.InvalidAllocIndex;
                }
                
                var ptr = new IntPtr(NormalGridIndexArrPtr);
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(ptr);
                NormalGridIndexArrPtr = null;
            }

            if (OtherHeightGridIndexArrPtr != null)
            {
                int length = this.BlockHead.OtherHeightCount;
                for (var index = 0; index < length; index++)
                {
                    var offset = OtherHeightGridIndexArrPtr[index];
                    if(offset == DynamicMapConst.InvalidAllocIndex)
                        continue;
                    
                    IndexPool.Free(offset);
                    OtherHeightGridIndexArrPtr[index] = DynamicMapConst.InvalidAllocIndex;
                }
                
                var ptr = new IntPtr(OtherHeightGridIndexArrPtr);
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(ptr);
                OtherHeightGridIndexArrPtr = null;
            }

            NormalGridDataPtr = null;
            OtherHeightDataPtr = null;
            NormalGridIndexArrPtr = null;
            OtherHeightGridIndexArrPtr = null;
            // Zeroing BlockHead sets both counts to 0, so after Dispose every offset lookup fails
            // its bounds check and FindOtherHeightData returns null.
            this.BlockHead = default;
        }

        public void Revive()
        {
        }
        
        #region 数据查询部分
        
        /// <summary>
        /// Orders by X, then Z, then height layer, and is negative when the stored entry sorts
        /// before the key. Callers narrow x and z to ushort first, so 65537 compares as 1.
        /// </summary>
        private int CompareGrid(ref DynamicHeightInfo firstSourceValue, ushort x, ushort z, byte heightLayer)
        {
            // 先比较第一个字段 x
            int xCompare = firstSourceValue.X.CompareTo(x);
            if (xCompare != 0)
                return xCompare;

            // 再比较第二个字段 z
            int zCompare = firstSourceValue.Z.CompareTo(z);
            if (zCompare != 0)
                return zCompare;

            // 最后比较第三个字段 heightLayer
            return firstSourceValue.GridData.HeightLayer.CompareTo(heightLayer);
        }
        
        /// <summary>
        /// Offsets outside 0 to NormalGridCount - 1 are logged and give null; otherwise the pointer
        /// is into the live array, so writes through it change the block.
        /// </summary>
        public unsafe BlockNavGridData* GetNormalGridData(int offsetIndex)
        {
            if (offsetIndex < 0 || offsetIndex >= BlockHead.NormalGridCount)
            {
                Debug.LogError($"Invalid offsetIndex Error! offsetIndex:{offsetIndex}");
                return null;
            }
            
            return NormalGridDataPtr + offsetIndex;
        }
        
        /// <summary>
        /// Finds the layer-0 entry for (x, z), then scans the entries after it with the same (x, z)
        /// for the MeshY closest to meshY. For example, meshY 10 against 4, 13 and 20 gives
        /// distances 6, 3 and 10, so 13 wins. On a tie the earlier entry is kept, and outGridType
        /// receives the winner's height layer.
        /// </summary>
        public unsafe bool TryGetNearestGrid(int x, int z, short meshY, out ushort outGridType, out short outMeshY)
        {
            outGridType = 0;
            outMeshY = 0;
            DynamicHeightInfo* firstData = FindOtherHeightData(x, z, 0);
            
            // Without a layer-0 entry there is no match at all, even if other layers exist for
            // this cell.
            if (firstData == null)
                return false;

            // The scan is capped both by the entries left after the match and by DynamicMapConst.MaxColorCount.
            int availableCount = Math.Min(BlockHead.OtherHeightCount - (int)(firstData - OtherHeightDataPtr), (int)DynamicMapConst.MaxColorCount);
            int nearestDataIndex = -1;
            int nearestDistanceMeshY = Int16.MaxValue;
            for (int i = 0; i < availableCount; i++)
            {
                DynamicHeightInfo stackData = firstData[i];
                // Stops at the first entry of another cell, relying on the sort to keep one cell's
                // layers together.
                if (stackData.X != x || stackData.Z != z)
                    break;

                int distanceMeshY = Math.Abs(stackData.GridData.MeshY - meshY);
                if (distanceMeshY < nearestDistanceMeshY)
                {
                    nearestDistanceMeshY = distanceMeshY;
                    nearestDataIndex = i;
                }
            }

            if (nearestDataIndex == -1)
                return false;
            DynamicHeightInfo returnData = firstData[nearestDataIndex];
            outGridType = (ushort)returnData.GridData.HeightLayer;
            outMeshY = returnData.GridData.MeshY;
            
            return true;
        }
        
        /// <summary>
        /// Binary search over the sorted entries, returning a pointer into the live array or null.
        /// With isIgnoreHeight each probe uses its own layer as the key, so only x and z decide,
        /// and any layer of that cell may be returned, not necessarily the lowest.
        /// </summary>
        public unsafe DynamicHeightInfo* FindOtherHeightData(int x, int z, int heightLayer, bool isIgnoreHeight = false)
        {
            // An empty array gives null before OtherHeightDataPtr is read.
            if (BlockHead.OtherHeightCount <= 0)
                return null;

            bool isFind = false;

            int left = 0;
            int right = BlockHead.OtherHeightCount - 1;
            int mid = -1; // 初始化 mid 变量

            while (left <= right)
            {
                mid = (left + right) / 2; // 在 while 循环内部计算
                DynamicHeightInfo firstSourceValue = OtherHeightDataPtr[mid];
                
                if (isIgnoreHeight)
                {
                    heightLayer = firstSourceValue.GridData.HeightLayer;
                }

                int tempResult = CompareGrid(ref firstSourceValue, (ushort) x, (ushort) z, (byte) heightLayer);
                if (tempResult == 0)
                {
                    isFind = true;
                    break;
                }

                // A stored entry that sorts below the key means the key lies to the right.
                if (tempResult < 0)
                {
                    left = mid + 1;
                }
                else
                {
                    right = mid - 1;
                }
            }

            if (!isFind)
            {
                return null;
            }

            return OtherHeightDataPtr + mid;
        }

        /// <summary>
        /// Same bounds rule as GetNormalGridData, returning a writable pointer to the slot holding
        /// that cell's pool index.
        /// </summary>
        public unsafe uint* GetNormalGridIndexPtr(int offsetIndex)
        {
            if (offsetIndex < 0 || offsetIndex >= BlockHead.NormalGridCount)
            {
                Debug.LogError($"Invalid offsetIndex! offsetIndex:{offsetIndex}, normalDataCount:{BlockHead.NormalGridCount}");
                return null;
            }
            
            return NormalGridIndexArrPtr + offsetIndex;
        }

        /// <summary>
        /// Bounds are checked against OtherHeightCount, and the pointer returned addresses entry
        /// offset's pool index slot.
        /// </summary>
        public unsafe uint* GetOtherHeightGridIndexPtr(int offset)
        {
            if (offset < 0 || offset >= BlockHead.OtherHeightCount)
            {
                Debug.LogError($"Invalid offset! offset:{offset}, maxCount:{this.BlockHead.OtherHeightCount}");
                return null;
            }
            
            return OtherHeightGridIndexArrPtr + offset;
        }
        
        /// <summary>
        /// Maps an exact (x, z, heightLayer) key to that entry's slot in the parallel index array,
        /// using the entry's distance from the array start.
        /// </summary>
        public unsafe uint* FindOtherHeightGridIndexPtr(int x, int z, int heightLayer)
        {
            DynamicHeightInfo* findPtr = FindOtherHeightData(x, z, heightLayer);
            if (findPtr == null)
                return null;

            var findOffset = (int)(findPtr - OtherHeightDataPtr);
            if (findOffset < 0 || findOffset >= BlockHead.OtherHeightCount)
            {
                Debug.LogError($"Invalid offset! offset:{findOffset}, x:{x}, z:{z}," +
                               $" height:{heightLayer}, findData:{*findPtr}");
                return null;
            }
            return GetOtherHeightGridIndexPtr(findOffset);
        }
        
        #endregion
        
        #region 数据编辑部分

        public void EditData()
        {
        }
        #endregion
    }
}
