// Stand-in for the in-house engine's custom asset format layer (HappyEngine.CustomAssetFormat): a
// mapped asset's pointers, views filled from an open file, and the reader of custom data in use.
using System;
using System.Runtime.InteropServices;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

namespace HappyEngine.CustomAssetFormat
{
    // A mapped asset: its mapped memory, or (when it is not mapped) its open file; size in bytes.
    public struct MMapPtr
    {
        public IntPtr mmapPtr;
        public IntPtr fileHandlePtr;
        public int size;

        public bool IsInvalid => mmapPtr == IntPtr.Zero && fileHandlePtr == IntPtr.Zero;
    }

    public static class FileHandleBufferUtils
    {
        // The first size bytes of the open file in a new native block (the view's owner frees it);
        // the null view when there is no file or nothing to read.
        public static UnmanagedDataView CreateUnmanagedDataView(IntPtr fileHandlePtr, int size)
        {
            if (fileHandlePtr == IntPtr.Zero || size <= 0)
                return UnmanagedDataView.NullValue;
            var view = new UnmanagedDataView();
            view.SetPointer(Marshal.AllocHGlobal(size), size);
            FileStreamNI.SeekTo(fileHandlePtr, 0);
            if (FileStreamNI.ReadFile(fileHandlePtr, view.pointer, size) != size)
            {
                Debug.LogError($"FileHandleBufferUtils: could not read {size} bytes");
                Marshal.FreeHGlobal(view.pointer);
                return UnmanagedDataView.NullValue;
            }
            return view;
        }

        public static void CreateUnmanagedDataViewSync(IntPtr fileHandlePtr, int size, Action<UnmanagedDataView> callback)
            => callback?.Invoke(CreateUnmanagedDataView(fileHandlePtr, size));
    }

    // A reader of custom-format data; it frees the data it owns when it is replaced.
    public interface ICustomFormatReader : IDisposable
    {
    }

    public class CustomFormatReaderManager : Singleton<CustomFormatReaderManager>
    {
        public ICustomFormatReader Reader { get; private set; }

        public void Init(ICustomFormatReader reader)
        {
            if (Reader != reader)
                Reader?.Dispose();
            Reader = reader;
        }
    }
}

namespace HappyEngine.CustomFormat.Runtime
{
    // Reads of a custom-format file through its open handle, at an offset from its start.
    public interface IDataFileAsyncImpl
    {
        void ReadBytes(IntPtr fileHandlePtr, int offset, IntPtr bufferPtr, int length);
        byte ReadByte(IntPtr fileHandlePtr, int offset);
        int ReadInt(IntPtr fileHandlePtr, int offset);
    }
}

namespace HappyEngine.CustomTMP.Runtime
{
    // The resource names of the custom TextMesh Pro data and of its patch.
    public static class CustomTMPConst
    {
        public const string DataShortName = "customtmpdata.bytes";
        public const string DataPatchShortName = "customtmpdata_patch.bytes";
    }
}
