using System;
using System.Runtime.CompilerServices;

public class LuaArrAccessAPI
{
    /// <summary>
    /// Lets native code call back into this method under AOT builds.
    /// </summary>
    [XLua.MonoPInvokeCallback(typeof(Obf_T.Obf_SF))]
    public static int SafePinBind(IntPtr L)
    {
        {
            Obf_R.Obf_sf translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
            IntPtr ptr = Obf_T.Obf_TF.Obf_mBC(L, 1);
            LuaArrAccess obj = (LuaArrAccess)translator.Obf_hVA(L, 2);
            if (ptr != IntPtr.Zero && Obf_T.Obf_TF.Obf_GbC(L, 1))
            {
                obj.Obf_mAD(ptr);
            }
        }
        // Returning 0 pushes no results back to Lua. A zero or rejected pointer is skipped
        // silently.
        return 0;
    }
    public static void Register(IntPtr L)
    {
        {
            const string cmd = @"lua_safe_pin_bind";
            Obf_T.Obf_TF.Obf_IBC(L, SafePinBind, 0);
            // A nonzero result aborts registration.
            if (Obf_T.Obf_TF.Obf_sbC(L, cmd) != 0)
                throw new Exception("call xlua_setglobal fail!");
        }
    }
    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public static LuaArrAccess Get()
    {
        {
            return new Obf_n();
        }
    }
}
