/*
 * Invokes a method against Lua state L, given the stack top, and returns an int.
 */
using System;

namespace LuaBinding
{
    public delegate int LuaMethodInvoker(IntPtr L, int top);
}
