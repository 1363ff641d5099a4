/*
 * Owns the single xLua environment and is the entry point through which C# runs Lua code, calls
 * Lua functions and reads Lua globals. Init builds the environment, registers
 * LA_LuaLoader.LoadLuaView as the module loader and adds the pb, rapidjson and cmsgpack builtins.
 * UnInit tears these down, and Init can run again afterwards because it only checks m_luaEnv.
 * Several entry points check the environment first and return null or default on failure, then
 * delegate to LuaExtension. Lua-side frame callbacks are reached through the LA_XLuaUpdate
 * returned by GetXLuaUpdate.
 */
using System;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using RO3.ClientSecurity;
using XLua;
using Obf_T;
using UnityEngine;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public partial class LA_LuaManager : SingletonMonoBehaviour<LA_LuaManager>
{
    protected XLua.LuaEnv m_luaEnv;
    protected Obf_YB m_luaBehaviour;
    protected LA_XLuaUpdate m_xluaUpdate;
    private TransformNoGcLuaFunctions m_luaExtension;
    private bool m_inited;
    private byte[] m_hotfixBytes;

    /// <summary>
    /// Filled by TakeSnapshot and read by GetSnapshotString; the length is an IntPtr because
    /// TakeSnapshot hands it out that way.
    /// </summary>
    private IntPtr m_snapshotPtr = IntPtr.Zero;
    private IntPtr m_snapshotLength = IntPtr.Zero;

    public void Init(bool useNativeEnv = true, XLua.ObjectTranslator loader = null)
    {
        // Returns at once when an environment exists, so repeated calls keep the first one and
        // ignore their new arguments.
        if (m_luaEnv != null)
            return;
        if (m_luaBehaviour == null)
        {
            m_luaBehaviour = new Obf_YB();
        }

        m_luaBehaviour.Obf_OZ(1f, false);
        m_luaEnv = new XLua.LuaEnv(useNativeEnv, loader);
        m_inited = true;

        if (m_luaExtension == null)
        {
            m_luaExtension = new TransformNoGcLuaFunctions(m_luaEnv.L);
        }

        // Added inside Init, so a require issued from Lua is resolved through LoadLuaView.
        m_luaEnv.AddLoader(LA_LuaLoader.LoadLuaView);
        m_luaEnv.AddBuildin("pb", XLua.LuaDLL.Lua.luaopen_pb);
        m_luaEnv.AddBuildin("rapidjson", XLua.LuaDLL.Lua.luaopen_rapidjson);
        m_luaEnv.AddBuildin("cmsgpack", XLua.LuaDLL.Lua.luaopen_cmsgpack);
        LuaArrAccessAPI.Register(m_luaEnv.L);
    }

    public LA_XLuaUpdate GetXLuaUpdate()
    {
        // Without an environment this returns whatever instance exists, possibly null, and binds
        // nothing.
        if (null == m_luaEnv)
            return m_xluaUpdate;
        if (m_xluaUpdate == null)
            m_xluaUpdate = new LA_XLuaUpdate();

        // Rebinds the Lua globals on every call, so calling again after Lua defines Update or the
        // other callbacks picks them up.
        m_xluaUpdate.Init(m_luaEnv);
        return m_xluaUpdate;
    }

    public XLua.LuaEnv GetLuaEnv()
    {
        return m_luaEnv;
    }

    public void FullGc()
    {
        if (m_luaEnv == null)
            return;
        m_luaEnv.FullGc();
    }

    public object[] DoFileFromAsset(string assetName, string moduleName, XLua.LuaTable env = null)
    {
        UnmanagedDataView v = NewResourceManager.Instance.LoadDataViewFromFile(assetName);
        string chunkName = moduleName;
        // The view stays loaded while DoString reads it and is released only afterwards;
        // moduleName becomes the chunk name that appears in Lua error messages.
        object[] ret = m_luaEnv.DoString(v.pointer, v.length, chunkName, env);

        NewResourceManager.Instance.ReleaseUnmanagedView(ref v);
        return ret;
    }

    public object[] DoString(string script)
    {
        return LuaExtension.DoString(m_luaEnv, script, "chunk", null);
    }

    private bool CheckLuaEnv(string step)
    {
        // Both the flag and the reference are checked, so after UnInit, which leaves m_inited true
        // but clears m_luaEnv, the guard still fails and logs the step label.
        if (!m_inited || null == m_luaEnv)
        {
            GS_Debug.LogError($"{step}: LuaEnv not inited or null");
            return false;
        }

        return true;
    }

    /// <summary>
    /// lua调用方法
    /// </summary>
    public object[] DoLuaFunc(string tableName, string funcName, bool bIsGlobal = true,
        bool isLogError = true, params object[] args)
    {
        if (!CheckLuaEnv("DoLuaFunc " + tableName + " " + funcName))
            return null;
        return LuaExtension.SafeDoString(m_luaEnv, tableName, funcName, bIsGlobal, isLogError, args);
    }

    public object[] DoGlobalLuaFunc(string funcName, params object[] args)
    {
        if (!CheckLuaEnv("DoLuaFunc " + funcName))
            return null;
        return LuaExtension.SafeCall(m_luaEnv, funcName, args);
    }

    public object[] DoRequire(string file)
    {
        if (!CheckLuaEnv("DoRequire " + file))
            return null;

        return LuaExtension.RequireScriptInLua(m_luaEnv, file);
    }

    public XLua.LuaTable CreateArrayTable(params object[] args)
    {
        XLua.LuaTable table = m_luaEnv.NewTable();
        for (var i = 0; i < args.Length; i++)
        {
            // Lua arrays start at 1, so args (a, b) become t[1] = a and t[2] = b.
            table.Set<int, object>(i + 1, args[i]);
        }

        return table;
    }

    /// <summary>
    /// 获取一组参数
    /// </summary>
    public XLua.LuaTable CreateMapTable(params object[] args)
    {
        XLua.LuaTable table = m_luaEnv.NewTable();
        // Arguments are read as key, value pairs; with three arguments only the first pair is set,
        // because at i = 2 the test 2 + 1 < 3 fails.
        for (var i = 0; i + 1 < args.Length; i = i + 2)
        {
            table.Set<string, object>(args[i] as string, args[i + 1]);
        }

        return table;
    }


    public T GetGlobalPath<T>(string path)
    {
        if (!CheckLuaEnv("GetGlobalPath " + path))
            return default(T);
        return LuaExtension.SafeGet<T>(m_luaEnv, path);
    }

    /// <summary>
    /// 调用lua方法
    /// </summary>
    /// <param name="indexed">lua方法所在表名（对带.符号形式的路径无效，例如路径为A.B.C这种只会获取A,B,C是无效的key）</param>
    /// <param name="luaFuncName">lua方法名</param>
    /// <param name="args">参数</param>
    public object[] CallLuaFunction(XLua.LuaTable indexed, string luaFuncName, params object[] args)
    {
        // Only the environment reference is checked here, not m_inited; a null table or an empty
        // name returns null without logging.
        if (m_luaEnv == null)
        {
            GS_Debug.LogError("LuaEnv is null");
            return null;
        }

        if (indexed == null || string.IsNullOrEmpty(luaFuncName))
            return null;
        var luaFunc = indexed.Get<XLua.LuaFunction>(luaFuncName);
        if (luaFunc == null)
        {
            GS_Debug.LogError("Can not found lua function:" + luaFuncName);
            return null;
        }

        return luaFunc.Call(args);
    }

    public void LoadHotfix(byte[] data)
    {
        ClientReleasePolicy.RejectUnsignedHotfix();
    }

    public string GetEnvInfo()
    {
        if (null == m_luaEnv)
            return "";
        return m_luaEnv.Traceback();
    }

    public string GetGlobalString(string exp)
    {
        return m_luaEnv.Global.Get<string>(exp);
    }

    public void UnInit(bool bDispose = false)
    {
        // Dependents are cleared before the environment is optionally disposed.
        if (null != m_luaBehaviour)
            m_luaBehaviour.Obf_pZ();

        if (null != m_xluaUpdate)
            m_xluaUpdate.Clear();

        if (null != m_luaExtension)
            m_luaExtension.Release();

        if (null != m_luaEnv)
        {
            try
            {
               // Without bDispose the environment is only dropped, not disposed; the finally block
               // clears the helpers either way.
               if (bDispose)
                    m_luaEnv?.Dispose();
            }
            catch (Exception e)
            {
                GS_Debug.LogError("[LA_LuaManager:UnInit] Exception:" + e.ToString());
            }
            finally
            {
                m_xluaUpdate = null;
                m_luaBehaviour = null;
                m_luaExtension = null;
            }
        }

        m_luaEnv = null;
    }

    public void Update()
    {
        if (null == m_luaEnv)
            return;
        m_luaEnv.Tick();
    }

    public void ApplyHotfix()
    {
        // Returns early when no hotfix bytes are held.
        if (null == m_hotfixBytes)
            return;
        m_luaEnv.DoString(m_hotfixBytes, "chunk");
        Debug.Log("Hotfix loaded");
    }

    public void TakeSnapshot()
    {
        if (null != m_luaEnv)
            m_luaEnv.TakeSnapshot(m_luaEnv.L, out m_snapshotPtr, out m_snapshotLength);
    }

    public string GetSnapshotString()
    {
        // Returns null until TakeSnapshot has produced a pointer; ToInt32 throws OverflowException
        // if a 64-bit length exceeds the int range.
        if (m_snapshotPtr != IntPtr.Zero)
        {
            return PtrToString(m_snapshotPtr, m_snapshotLength.ToInt32());
        }

        return null;
    }

    public static string PtrToString(IntPtr ptr, int length)
    {
        unsafe
        {
            // Decodes exactly length bytes as UTF-8, so length must not exceed the memory behind
            // ptr.
            return System.Text.Encoding.UTF8.GetString((byte*)ptr, length);
        }
    }
}
