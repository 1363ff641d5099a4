// Stand-in for the in-house engine's native file stream (HappyEngine.FileStreamNI, and the resource
// manager's FilePtrInfo in HappyEngine.Runtime.NewRuntimeSystem): a
// handle is an IntPtr onto an open read-only file; reads copy into native memory.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace HappyEngine
{
    public static class FileStreamNI
    {
        // IntPtr.Zero when the file cannot be opened.
        public static IntPtr OpenFile(string path, int mode)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return IntPtr.Zero;
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            return GCHandle.ToIntPtr(GCHandle.Alloc(stream));
        }

        static FileStream Stream(IntPtr file) => file == IntPtr.Zero ? null : GCHandle.FromIntPtr(file).Target as FileStream;

        // origin: 0 from the start, 1 from the current place, 2 from the end.
        public static void SeekTo(IntPtr file, long offset, int origin = 0) => Stream(file)?.Seek(offset, (SeekOrigin)origin);

        // The number of bytes read: fewer than size at the end of the file.
        public static unsafe int ReadFile(IntPtr file, IntPtr buffer, int size)
        {
            FileStream stream = Stream(file);
            if (stream == null || buffer == IntPtr.Zero || size <= 0)
                return 0;
            var span = new Span<byte>((void*)buffer, size);
            int total = 0;
            while (total < size)
            {
                int read = stream.Read(span.Slice(total));
                if (read == 0)
                    break;
                total += read;
            }
            return total;
        }

        public static unsafe int ReadFile(IntPtr file, byte[] buffer, int size)
        {
            fixed (byte* ptr = buffer)
                return ReadFile(file, (IntPtr)ptr, Math.Min(size, buffer?.Length ?? 0));
        }

        public static void CloseFile(IntPtr file)
        {
            if (file == IntPtr.Zero)
                return;
            GCHandle handle = GCHandle.FromIntPtr(file);
            (handle.Target as FileStream)?.Dispose();
            handle.Free();
        }
    }

}

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    // An open file of the resource folder: its handle, where its data starts and how long it is.
    public class FilePtrInfo
    {
        public FilePtrInfo(IntPtr filePtr, int startOffset, int fileSize)
        {
            FilePtr = filePtr;
            StartOffset = startOffset;
            FileSize = fileSize;
        }

        public IntPtr FilePtr { get; }
        public int StartOffset { get; }
        public int FileSize { get; }
    }
}
