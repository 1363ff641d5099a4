/*
 * Wraps one int in a sequential layout with Pack = 1, giving a 4-byte struct with no padding.
 */
using System.Runtime.InteropServices;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PackedInt
    {
        public int Value;
    }
} // namespace NativeInterop
