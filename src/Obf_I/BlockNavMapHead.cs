/*
 * Reads and writes the map header as twelve 32-bit ints (48 bytes), followed directly by one
 * BlockHeadInfo record per block. On load it also derives BlockCountX and BlockCountZ from Width,
 * Height and BlockSize, which are not stored, and rebuilds BlockHeads from the records. Serialize
 * reports the header size through GetHeadSize, so the caller can find where block data starts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using HappyEngine.Base;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

namespace Obf_I
{
    public class BlockNavMapHead
    {
        public int MapHeadSize;
        public int Version;
        public float OriginX;
        public float OriginZ;
        public int BaseHeight;
        public int Width;
        public int Height;
        /// <summary>
        /// This default stays in use until a load overwrites it with the stored value.
        /// </summary>
        public int BlockSize = 30;
        public int MaxOtherHeightCount;
        public int BlockMaxSize;
        public int Reserved;
        public int BlockCount;
        /// <summary>
        /// On save it must hold at least BlockCount entries. On load it is replaced only when
        /// BlockCount is positive; otherwise the previous list stays.
        /// </summary>
        public List<BlockHeadInfo> BlockHeads;
        public int BlockCountX;
        public int BlockCountZ;
        
        /// <summary>
        /// The argument is the block count. For example, 4 blocks take 48 + 4 * sizeof(BlockHeadInfo)
        /// bytes.
        /// </summary>
        public static unsafe int GetHeadSize(int otherHeightEntryCount)
        {
            return 48 + (sizeof(BlockHeadInfo) * otherHeightEntryCount);
        }
    
        public unsafe void Serialize(byte* intPtr, ref int outOffsetIndex, bool isSave)
        {
            int* intGridHeadData = (int*) intPtr;
            // Only a null pointer is caught; the buffer length is not checked.
            if (intGridHeadData == null)
            {
                Debug.LogError("intPtr is null!");
                return;
            }
            int intIndex = 0;
            
            if (isSave)
            {
                intGridHeadData[intIndex++] = this.MapHeadSize;
                intGridHeadData[intIndex++] = this.Version;
                // Origin is stored as an int, so the cast truncates toward zero: 12.7 is written
                // as 12 and loads back as 12.0.
                intGridHeadData[intIndex++] = (int) this.OriginX;
                intGridHeadData[intIndex++] = (int) this.OriginZ;
                intGridHeadData[intIndex++] = this.BaseHeight;
                intGridHeadData[intIndex++] = this.Width;
                intGridHeadData[intIndex++] = this.Height;
                intGridHeadData[intIndex++] = this.BlockSize;
                intGridHeadData[intIndex++] = this.MaxOtherHeightCount;
                intGridHeadData[intIndex++] = this.BlockMaxSize;
                intGridHeadData[intIndex++] = this.Reserved;
                intGridHeadData[intIndex++] = this.BlockCount;
                
                // Block heads start right after the twelfth int, at byte 48.
                byte* blockHeadDataPtr = (byte*) (intGridHeadData + intIndex);
                int blockHeadOffset = 0;
                for (int i = 0; i < this.BlockCount; i++)
                {
                    int tempCheckPoint = 0;
                    var blockHeadData = this.BlockHeads[i];
                    // Each record moves the write position on by the size it reports.
                    blockHeadData.Serialize(blockHeadDataPtr + blockHeadOffset, ref tempCheckPoint, isSave);
                    blockHeadOffset += tempCheckPoint;
                }
            }
            else
            {
                this.MapHeadSize = intGridHeadData[intIndex++];
                this.Version = intGridHeadData[intIndex++];
                this.OriginX = intGridHeadData[intIndex++];
                this.OriginZ = intGridHeadData[intIndex++];
                this.BaseHeight = intGridHeadData[intIndex++];
                this.Width = intGridHeadData[intIndex++];
                this.Height = intGridHeadData[intIndex++];
                this.BlockSize = intGridHeadData[intIndex++];
                this.MaxOtherHeightCount = intGridHeadData[intIndex++];
                this.BlockMaxSize = intGridHeadData[intIndex++];
                this.Reserved = intGridHeadData[intIndex++];
                this.BlockCount = intGridHeadData[intIndex++];

                // These counts depend on Width, Height and BlockSize, so those must be read first.
                this.BlockCountX = DynamicMapUtil.CeilDiv(this.Width, this.BlockSize);
                this.BlockCountZ = DynamicMapUtil.CeilDiv(this.Height, this.BlockSize);
                
                if (this.BlockCount > 0)
                {
                    this.BlockHeads = new List<BlockHeadInfo>(this.BlockCount);
                    byte* blockHeadDataPtr = (byte*) (intGridHeadData + intIndex);
                    int blockHeadOffset = 0;
                    for (int i = 0; i < this.BlockCount; i++)
                    {
                        int tempCheckPoint = 0;
                        // BlockHeadInfo is used with sizeof, so it is a value type. It is filled
                        // first and added afterwards, because Add stores a copy.
                        BlockHeadInfo blockHeadData = new BlockHeadInfo();
                        blockHeadData.Serialize(blockHeadDataPtr + blockHeadOffset, ref tempCheckPoint, isSave);
                        blockHeadOffset += tempCheckPoint;
            
                        this.BlockHeads.Add(blockHeadData);
                    }
                }
            }
            
            // The reported size comes from GetHeadSize, not blockHeadOffset. The two agree only if
            // each block head uses exactly sizeof(BlockHeadInfo) bytes.
            outOffsetIndex = GetHeadSize(this.BlockCount);
        }


        public override string ToString()
        {
            return $"MapHeadSize:{MapHeadSize}, width:{this.Width}, height:{this.Height}, BaseHeight:{this.BaseHeight}, BlockCount:{this.BlockCount}," +
                   $" maxOtherHeightCount:{this.MaxOtherHeightCount}, blockMaxSize:{this.BlockMaxSize}";
        }
    }
}
