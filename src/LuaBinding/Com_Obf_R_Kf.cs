/*
 * Returns a yes-or-no test on stack slot idx of Lua state L.
 */
using System;

namespace LuaBinding
{
    public delegate bool LuaTypeChecker(IntPtr L, int idx);
}
