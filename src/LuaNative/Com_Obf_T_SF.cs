/*
 * Cdecl delegate matching a Lua C function, which takes state L and returns an int.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using XLua;

namespace LuaNative
{
   [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
   public delegate int LuaCSFunction(IntPtr L);
}
