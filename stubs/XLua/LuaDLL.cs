// Stand-in for XLua's native API (XLua.LuaDLL): the lua_* calls go to the Lua 5.4 library that the
// KeraLua package ships (liblua54); the xlua_* helpers and the C#-function bridge are written on top.
// A C# function never raises a Lua error across managed frames: luaL_error leaves an error mark and
// the message on the stack, and the Lua wrapper that every pushed C# function gets raises it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua.LuaDLL
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);

    public static partial class Lua
    {
        const string LIBNAME = "lua54";
        const int LUA_MULTRET = -1;
        // Keeps every C# function handed to Lua alive while native code holds its pointer.
        static readonly HashSet<lua_CSFunction> s_Pinned = new HashSet<lua_CSFunction>();

        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr luaL_newstate();
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void luaL_openlibs(IntPtr L);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_close(IntPtr L);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnil(IntPtr L);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushboolean(IntPtr L, int b);
        public static void lua_pushboolean(IntPtr L, bool b) => lua_pushboolean(L, b ? 1 : 0);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern LuaTypes lua_type(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_(IntPtr L, int idx);
        public static bool lua_toboolean(IntPtr L, int idx) => lua_toboolean_(L, idx) != 0;
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_isinteger")] static extern int lua_isinteger_(IntPtr L, int idx);
        public static bool lua_isinteger(IntPtr L, int idx) => lua_isinteger_(L, idx) != 0;
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_next(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_getupvalue(IntPtr L, int funcindex, int n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern LuaTypes lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern LuaTypes lua_rawget(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern ulong lua_rawlen(IntPtr L, int idx);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int lua_gc(IntPtr L, int what, int data);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] public static extern void luaL_unref(IntPtr L, int t, int r);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, IntPtr buff, UIntPtr sz, string name, string mode);
        [DllImport(LIBNAME, CallingConvention = CallingConvention.Cdecl)] static extern void luaL_traceback(IntPtr L, IntPtr L1, string msg, int level);

        public static void lua_pop(IntPtr L, int n) => lua_settop(L, -n - 1);
        public static void lua_insert(IntPtr L, int idx) => lua_rotate(L, idx, 1);
        public static void lua_pushint64(IntPtr L, long n) => lua_pushinteger(L, n);
        public static void lua_pushuint64(IntPtr L, ulong n) => lua_pushinteger(L, (long)n);
        public static void xlua_pushinteger(IntPtr L, int n) => lua_pushinteger(L, n);
        public static double lua_tonumber(IntPtr L, int idx) => lua_tonumberx(L, idx, IntPtr.Zero);
        public static int xlua_tointeger(IntPtr L, int idx) => (int)lua_tointegerx(L, idx, IntPtr.Zero);
        public static long lua_toint64(IntPtr L, int idx) => lua_tointegerx(L, idx, IntPtr.Zero);
        public static bool lua_istable(IntPtr L, int idx) => lua_type(L, idx) == LuaTypes.LUA_TTABLE;

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
                lua_pushnil(L);
            else
                lua_pushstring(L, Encoding.UTF8.GetBytes(s));
        }

        public static void lua_pushstring(IntPtr L, byte[] s)
        {
            if (s == null)
                lua_pushnil(L);
            else
                lua_pushlstring(L, s, (UIntPtr)s.Length);
        }

        public static byte[] lua_tobytes(IntPtr L, int idx)
        {
            IntPtr p = lua_tolstring(L, idx, out UIntPtr len);
            if (p == IntPtr.Zero)
                return null;
            var bytes = new byte[(int)len];
            Marshal.Copy(p, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string lua_tostring(IntPtr L, int idx)
        {
            byte[] bytes = lua_tobytes(L, idx);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc) => lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);

        public static int luaL_loadbuffer(IntPtr L, byte[] buff, string name)
        {
            var handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            try { return luaL_loadbufferx(L, handle.AddrOfPinnedObject(), (UIntPtr)buff.Length, name, null); }
            finally { handle.Free(); }
        }

        public static int luaL_loadbuffer(IntPtr L, IntPtr buff, int size, string name) => luaL_loadbufferx(L, buff, (UIntPtr)size, name, null);

        public static string traceback(IntPtr L, string message)
        {
            luaL_traceback(L, L, message, 1);
            string text = lua_tostring(L, -1);
            lua_pop(L, 1);
            return text;
        }

        // Registry references; a lua_getref pushes the value again, lua_unref frees the slot.
        public static void lua_getref(IntPtr L, int reference) => lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        public static void lua_unref(IntPtr L, int reference) => luaL_unref(L, LuaIndexes.LUA_REGISTRYINDEX, reference);

        // Pushes the error handler and the function of two registry references; returns the index
        // of the error handler, from which a call's arguments and results are counted.
        public static int pcall_prepare(IntPtr L, int errorFuncRef, int funcRef)
        {
            lua_getref(L, errorFuncRef);
            int errFunc = lua_gettop(L);
            lua_getref(L, funcRef);
            return errFunc;
        }

        // Pops the value on the top into the global of that name; 0 when it worked.
        public static int xlua_setglobal(IntPtr L, string name)
        {
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LuaIndexes.LUA_RIDX_GLOBALS);
            lua_pushstring(L, name);
            lua_pushvalue(L, -3);
            lua_rawset(L, -3);
            lua_pop(L, 2);
            // Always returns 0 and stores with a raw set, so a __newindex metamethod on the
            // globals table never runs; XLua's native xlua_setglobal calls lua_setglobal inside a
            // protected call and returns that call's status.
            return 0;
        }

        // Pushes a C# function with n upvalues taken from the stack, wrapped so that an error it
        // reports through luaL_error is raised in Lua.
        public static void lua_pushstdcallcfunction(IntPtr L, lua_CSFunction function, int n = 0)
        {
            lock (s_Pinned)
                s_Pinned.Add(function);
            lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(function), n);
            xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, LuaEnv.WrapKey);
            lua_insert(L, -2);
            // What stays on the stack is the Lua function that the bootstrap wrapper returns,
            // holding the C closure as an upvalue, so debug.getinfo reports it as a Lua function;
            // XLua's native push leaves a C closure that raises the error itself.
            lua_pcall(L, 1, 1, 0);
        }

        // Leaves the error mark and the message as the C# function's two results.
        public static int luaL_error(IntPtr L, string message)
        {
            xlua_rawgetfield(L, LuaIndexes.LUA_REGISTRYINDEX, LuaEnv.ErrorMarkKey);
            lua_pushstring(L, message);
            return 2;
        }

        // Pushes t[key] of the table at idx without metamethods.
        internal static void xlua_rawgetfield(IntPtr L, int idx, string key)
        {
            idx = lua_absindex(L, idx);
            lua_pushstring(L, key);
            lua_rawget(L, idx);
        }
    }
}

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8
    }

    public static class LuaIndexes
    {
        /// <summary>
        /// A fixed constant, Lua 5.4's -LUAI_MAXSTACK - 1000 for the default stack limit of
        /// 1000000; XLua reads the registry index from its native library at run time, so it
        /// matches whichever Lua version that library was built with.
        /// </summary>
        public const int LUA_REGISTRYINDEX = -1000000 - 1000;
        internal const int LUA_RIDX_MAINTHREAD = 1;
        internal const int LUA_RIDX_GLOBALS = 2;
    }
}
