using System;

/// <summary>
/// A Lua table's array part read and written in place, so C# and Lua share the same numbers without
/// a call per value. Lua hands the table over through lua_safe_pin_bind; its address is the
/// table's, and the values sit in its array part as Lua 5.4 values (LuaTValue: value, then a type
/// byte). Indices are Lua's, from 1. The table must keep its array part (no growing) while bound.
/// </summary>
public class NW_ArrayMemoryShareAccess
{
    // Lua 5.4's Table: the array size at byte 12, its "not the real size" flag in byte 10, the
    // array pointer at byte 16; number value types: integer 3, float 19.
    private const int TableFlagsOffset = 10;
    private const int TableSizeOffset = 12;
    private const int TableArrayOffset = 16;
    private const byte RealSizeFlag = 1 << 7;
    private const int TypeInteger = 3;
    private const int TypeFloat = 3 | (1 << 4);

    private IntPtr m_table = IntPtr.Zero;

    public void Obf_mAD(IntPtr table)
    {
        m_table = table;
    }

    /// <summary>
    /// The number of slots in the bound table's array part; 0 while nothing is bound.
    /// </summary>
    public unsafe int Obf_NAD()
    {
        if (m_table == IntPtr.Zero)
            return 0;
        byte* t = (byte*)m_table;
        uint size = *(uint*)(t + TableSizeOffset);
        if ((t[TableFlagsOffset] & RealSizeFlag) == 0 || (size & (size - 1)) == 0)
            return (int)size;
        uint real = 1;
        while (real < size)
            real <<= 1;
        return (int)real;
    }

    private unsafe LuaTValue* Slot(int index)
    {
        if (m_table == IntPtr.Zero)
            throw new LuaArrIndexError(LuaArrIndexError.GetErrorMessage(true, 0, (uint)index));
        int capacity = Obf_NAD();
        LuaArrIndexError.CheckIndex(index >= 1 && index <= capacity, capacity, (uint)index);
        LuaTValue* array = *(LuaTValue**)((byte*)m_table + TableArrayOffset);
        return array + (index - 1);
    }

    public unsafe int Obf_oAD(int index)
    {
        LuaTValue* v = Slot(index);
        int type = (byte)v->TypeTag;
        return type == TypeInteger ? (int)v->Integer : type == TypeFloat ? (int)v->Number : 0;
    }

    public unsafe void Obf_OAD(int index, int value)
    {
        LuaTValue* v = Slot(index);
        v->Integer = value;
        v->TypeTag = TypeInteger;
    }

    public unsafe double Obf_pAD(int index)
    {
        LuaTValue* v = Slot(index);
        int type = (byte)v->TypeTag;
        return type == TypeFloat ? v->Number : type == TypeInteger ? v->Integer : 0;
    }

    public unsafe void Obf_PAD(int index, double value)
    {
        LuaTValue* v = Slot(index);
        v->Number = value;
        v->TypeTag = TypeFloat;
    }
}
