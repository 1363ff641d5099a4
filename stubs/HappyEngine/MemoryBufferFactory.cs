// Stand-in for the in-house engine's native memory blocks (HappyEngine.Base.MemoryBufferFactory): a block is native memory from the process heap, tagged by its use.
using System;
using System.Runtime.InteropServices;

namespace HappyEngine.Base
{
    public enum MemoryTag
    {
        Unknown,
        Common,
        MapData
    }

    public class MemoryBufferFactory : SingletonMonoBehaviour<MemoryBufferFactory>
    {
        public IntPtr AllocateBlock(int size, MemoryTag tag) => Marshal.AllocHGlobal(Math.Max(1, size));

        public void FreeBlock(IntPtr block, int size = 0)
        {
            if (block != IntPtr.Zero)
                Marshal.FreeHGlobal(block);
        }
    }
}
