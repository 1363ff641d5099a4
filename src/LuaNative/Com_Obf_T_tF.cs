/*
 * Cdecl delegate that native code calls with state L, a function index and the stack top.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using XLua;

namespace LuaNative
{
   [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
   public delegate int LuaDispatchFunction(IntPtr L, int funcidx, int top);
}
