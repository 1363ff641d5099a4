/*
 * Converts the Lua value at idx in state L to an object, given a target object.
 */
using System;

namespace LuaBinding
{
    public delegate object LuaObjectCaster(IntPtr L, int idx, object target);
}
