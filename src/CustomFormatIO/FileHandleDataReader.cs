/*
 * Reads raw bytes, single bytes and 32-bit integers at absolute offsets from a native file handle
 * by seeking and then reading through FileStreamNI. ReadBytes writes straight into the caller's
 * buffer. ReadByte and ReadInt stage each value in a short-lived block from MemoryBufferFactory
 * and free that block on every path. No position is kept between calls, so each read places the
 * handle itself.
 */
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.CustomFormat.Runtime;
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace CustomFormatIO
{
    public class FileHandleDataReader : IDataFileAsyncImpl, IDisposable
    {
        public void ReadBytes(nint fileHandlePtr, int offset, nint bufferPtr, int length)
        {
            // Returns nothing, so a short read here shows only as the warning that ReadToBuffer
            // logs.
            ReadToBuffer(fileHandlePtr, bufferPtr, offset, length);
        }
        public byte ReadByte(nint fileHandlePtr, int offset)
        {
            int length = 1;
            nint buffer = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(length, MemoryTag.Unknown);
            try
            {
                // In ReadByte and ReadInt a short read throws, and the finally block still frees
                // the staging block.
                if (ReadToBuffer(fileHandlePtr, buffer, offset, length) != length)
                    throw new System.IO.IOException($"Incomplete file read at offset {offset}");
                return Marshal.ReadByte(buffer);
            }
            finally
            {
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(buffer, length);
            }
        }
        public int ReadInt(nint fileHandlePtr, int offset)
        {
            int length = 4;
            nint buffer = SingletonMonoBehaviour<MemoryBufferFactory>.Instance.AllocateBlock(length, MemoryTag.Unknown);
            try
            {
                if (ReadToBuffer(fileHandlePtr, buffer, offset, length) != length)
                    throw new System.IO.IOException($"Incomplete file read at offset {offset}");
                // Marshal.ReadInt32 reads the four bytes in the platform's native byte order.
                return Marshal.ReadInt32(buffer);
            }
            finally
            {
                SingletonMonoBehaviour<MemoryBufferFactory>.Instance.FreeBlock(buffer, length);
            }
        }
        public void Dispose()
        {
        }
        
        private int ReadToBuffer(nint fileHandlePtr, nint bufferPtr, int offset, int length)
        {
            // Seeking first means no read depends on where an earlier read left the shared handle.
            FileStreamNI.SeekTo(fileHandlePtr, offset);
            int readBytes = FileStreamNI.ReadFile(fileHandlePtr, bufferPtr, length);
            
            if (readBytes != length)
            {
                Debug.LogWarning($"读取文件数据不完整: 期望 {length} 字节，实际读取 {readBytes} 字节");
            }
            return readBytes;
        }
    }
}
