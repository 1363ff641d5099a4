// Stand-in for the in-house engine's native memory allocator (HappyEngine.Base.MemoryBufferFactory):
// blocks are real zero-filled native memory, small byte buffers are plain arrays.
using System;
using System.Runtime.InteropServices;

namespace HappyEngine.Base
{
    // What a block of memory is used for.
    public enum MemoryTag
    {
        Unknown,
        Common,
        MapData,
        WayPoint,
    }

    public class MemoryBufferFactory : SingletonMonoBehaviour<MemoryBufferFactory>
    {
        // A byte buffer of at least size bytes.
        public byte[] GetBufferSize(int size, MemoryTag tag) => new byte[size];

        public void Recycle(byte[] buffer, MemoryTag tag) { }

        // Zero-filled native memory of size bytes; IntPtr.Zero for a negative size.
        public unsafe IntPtr AllocateBlock(int size, MemoryTag tag)
        {
            if (size < 0)
                return IntPtr.Zero;
            m_UsedBytes += size;
            m_AllocBytes += size;
            return (IntPtr)NativeMemory.AllocZeroed((nuint)Math.Max(size, 1));
        }

        public unsafe void FreeBlock(IntPtr block, int size = 0)
        {
            if (block == IntPtr.Zero)
                return;
            m_UsedBytes -= size;
            NativeMemory.Free((void*)block);
        }

        long m_UsedBytes, m_AllocBytes;

        // KB of blocks in use (less those freed with their size) and KB of all blocks ever allocated.
        public void UserMemoryProfiler(out float usedKB, out float allocKB)
        {
            usedKB = m_UsedBytes / 1024f;
            allocKB = m_AllocBytes / 1024f;
        }
    }
}
