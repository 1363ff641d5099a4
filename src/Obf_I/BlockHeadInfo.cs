using System.Runtime.InteropServices;

namespace Obf_I
{
    /// <summary>
    /// One block's head in the map header: where the block starts in the file, how many cells it
    /// holds and how many other-height entries follow them. Three ints, 12 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BlockHeadInfo
    {
        public int DataOffset;
        public int NormalGridCount;

        /// <summary>
        /// Where the block's other-height entries start in the file: right after its cells.
        /// </summary>
        public unsafe int OtherHeightDataOffset => DataOffset + NormalGridCount * sizeof(BlockNavGridData);

        public int OtherHeightCount;

        /// <summary>
        /// Saves or loads the three ints at intPtr; outOffsetIndex gets the bytes used.
        /// </summary>
        public unsafe void Serialize(byte* intPtr, ref int outOffsetIndex, bool isSave)
        {
            int* data = (int*)intPtr;
            if (isSave)
            {
                data[0] = DataOffset;
                data[1] = NormalGridCount;
                data[2] = OtherHeightCount;
            }
            else
            {
                DataOffset = data[0];
                NormalGridCount = data[1];
                OtherHeightCount = data[2];
            }
            outOffsetIndex = sizeof(BlockHeadInfo);
        }

        /// <summary>
        /// Bytes of the block's data: its cells then its other-height entries.
        /// </summary>
        public unsafe int GetDataSize()
        {
            return NormalGridCount * sizeof(BlockNavGridData) + OtherHeightCount * sizeof(DynamicHeightInfo);
        }
    }

    /// <summary>
    /// One slot of a block's index arrays: a GridAllocator index, 0 when unused.
    /// </summary>
    public struct GridIndexSlot
    {
        public uint Index;
    }
}
