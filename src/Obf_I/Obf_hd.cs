using System.Runtime.InteropServices;

namespace Obf_I
{
    /// <summary>
    /// One block's head in the map header: where the block starts in the file, how many cells it
    /// holds and how many other-height entries follow them. Three ints, 12 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Obf_hd
    {
        public int Obf_RdA;
        public int Obf_sdA;

        /// <summary>
        /// Where the block's other-height entries start in the file: right after its cells.
        /// </summary>
        public unsafe int Obf_SdA => Obf_RdA + Obf_sdA * sizeof(BlockNavGridData);

        public int Obf_tdA;

        /// <summary>
        /// Saves or loads the three ints at intPtr; outOffsetIndex gets the bytes used.
        /// </summary>
        public unsafe void Obf_KIA(byte* intPtr, ref int outOffsetIndex, bool isSave)
        {
            int* data = (int*)intPtr;
            if (isSave)
            {
                data[0] = Obf_RdA;
                data[1] = Obf_sdA;
                data[2] = Obf_tdA;
            }
            else
            {
                Obf_RdA = data[0];
                Obf_sdA = data[1];
                Obf_tdA = data[2];
            }
            outOffsetIndex = sizeof(Obf_hd);
        }

        /// <summary>
        /// Bytes of the block's data: its cells then its other-height entries.
        /// </summary>
        public unsafe int Obf_lIA()
        {
            return Obf_sdA * sizeof(BlockNavGridData) + Obf_tdA * sizeof(DynamicHeightInfo);
        }
    }

    /// <summary>
    /// One slot of a block's index arrays: a GridAllocator index, 0 when unused.
    /// </summary>
    public struct Obf_Gd
    {
        public uint Index;
    }
}
