/*
 * Registers a Lua global, lua_safe_pin_bind, that hands a Lua table's pointer to a LuaArrAccess
 * object, and creates new LuaArrAccess instances. Register must run on a Lua state before scripts
 * can call that global.
 */
using System;
using System.Runtime.CompilerServices;

public class LuaArrAccessAPI
{
    [XLua.MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
    public static int SafePinBind(IntPtr L)
    {
        {
            XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            IntPtr ptr = XLua.LuaDLL.Lua.lua_topointer(L, 1);
            LuaArrAccess obj = (LuaArrAccess)translator.GetObject(L, 2);
            // The pointer is passed on only when argument 1 is a table with a non-null pointer;
            // otherwise the call does nothing.
            if (ptr != IntPtr.Zero && XLua.LuaDLL.Lua.lua_istable(L, 1))
            {
                obj.Obf_mAD(ptr);
            }
        }
        // Returning 0 gives Lua no results.
        return 0;
    }
    public static void Register(IntPtr L)
    {
        {
            const string cmd = @"lua_safe_pin_bind";
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, SafePinBind, 0);
            // A nonzero result means the global was not set, and this is raised as an exception.
            if (XLua.LuaDLL.Lua.xlua_setglobal(L, cmd) != 0)
                throw new Exception("call xlua_setglobal fail!");
        }
    }
    public static LuaArrAccess Get()
    {
        {
            // Each call returns a new, separate instance.
            return new LuaArrAccess();
        }
    }
}
