// Stand-in for the in-house engine's view of native memory (HappyEngine.Base.UnmanagedDataView): a pointer and a length in bytes.
using System;
using System.Runtime.InteropServices;

namespace HappyEngine.Base
{
    [StructLayout(LayoutKind.Sequential)]
    public struct UnmanagedDataView
    {
        public IntPtr pointer;
        public int length;

        public static readonly UnmanagedDataView NullValue = default;

        public bool IsNull() => pointer == IntPtr.Zero;

        public void SetPointer(IntPtr ptr, int size)
        {
            pointer = ptr;
            length = size;
        }
    }
}
