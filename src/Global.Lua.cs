/*
 * Interop types for Lua. A buffer descriptor holds sizes and pointers. A 16-byte value overlays an
 * integer, a pointer and a double at offset 0 and keeps a type tag at offset 8. Fixed config
 * constants sit alongside them.
 */
using System;
using System.Runtime.InteropServices;


public struct LuaBufferDesc
{
    public IntPtr State;
    public uint Size;
    public uint Capacity;
    public IntPtr Data;
    public IntPtr Reader;
    public IntPtr Writer;
    public IntPtr UserData;
    public IntPtr Extra;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct LuaTValue
{
    /// <summary>
    /// Integer, Pointer and Number share the same first 8 bytes, so writing any one of them
    /// overwrites the others.
    /// </summary>
    [FieldOffset(0)]
    public System.Int64 Integer;
    [FieldOffset(0)]
    public IntPtr Pointer;
    [FieldOffset(0)]
    public double Number;
    /// <summary>
    /// TypeTag takes bytes 8 to 11 after the shared 8 bytes, and Size = 16 leaves bytes 12 to 15 as
    /// padding.
    /// </summary>
    [FieldOffset(8)]
    public int TypeTag;
}

public static class LuaEnvConfig
{
    public const bool UseNativeLua = true;
    public const int ApiVersion = 2;
    public const int DefaultInitMode = 3;
    public const int MsgDispatchedPriority = 5;
    public const int LoadMapDataPriority = 19;
    public const int LuaMachinePriority = 3;
}
