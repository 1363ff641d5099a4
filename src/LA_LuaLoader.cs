/*
 * Resolves Lua module names to script data, either as byte arrays kept in a static cache or as
 * unmanaged views borrowed from NewResourceManager. ReadLuaBytes normalises the name first and
 * uses that result as the cache key, so RemoveCache normalises the same way to find an entry.
 * LoadLuaView and ReleaseLuaView convert between the resource manager's view struct and xLua's,
 * and ReleaseLuaView hands a view back to the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XLua;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LA_LuaLoader
{
    protected static string s_luaRootPath = "Assets/Dependency/XLua/Resources";
    /// <summary>
    /// Keyed by normalised name; a value may be null, since a failed load is stored too and stays
    /// until RemoveCache or ClearCache.
    /// </summary>
    protected static Dictionary<string, byte[]> s_luaBytesCache = new Dictionary<string, byte[]>();

    public static void ClearCache()
    {
        s_luaBytesCache.Clear();
    }

    public static void RemoveCache(string fileName)
    {
        // Cache keys are normalised names, so the name is normalised the same way first.
        NormalizeLuaName(ref fileName);
        if (!s_luaBytesCache.ContainsKey(fileName))
            return;
        s_luaBytesCache.Remove(fileName);
    }

    public static byte[] LoadLuaBytes(ref string fileName)
    {
        return ReadLuaBytes(ref fileName);
    }

    public static unsafe XLua.LuaDataView LoadLuaView(ref string fileName)
    {
        var v = NewResourceManager.Instance.LoadLuaFromFile(fileName);
        if (v.IsNull())
        {
            Debug.LogError("Can't Load Lua File: " + fileName);
            return XLua.LuaDataView.Empty;
        }

        // Reinterprets the resource manager's view as a LuaDataView, which relies on both structs
        // having the same memory layout.
        return *(XLua.LuaDataView*)&v;
    }

    public static unsafe void ReleaseLuaView(ref XLua.LuaDataView v)
    {
        UnmanagedDataView view;
        fixed (XLua.LuaDataView* p = &v)
        {
            view = *(UnmanagedDataView*)p;
        }

        NewResourceManager.Instance.ReleaseUnmanagedView(ref view);
    }

    public static byte[] LoadNothing(ref string fileName)
    {
        return null;
    }

    /// <summary>
    /// Example: "Game.UI.Main.lua" loses ".lua", becomes "Game/UI/Main", then keeps only "Main", so
    /// modules that share a last segment share one cache key.
    /// </summary>
    private static void NormalizeLuaName(ref string fileName)
    {
        if (fileName.EndsWith(".lua"))
            fileName = fileName.Replace(".lua", "");
        if (fileName.EndsWith(".lua"))
            fileName = fileName.Replace(".lua", "");
        if (fileName.Contains("."))
            fileName = fileName.Replace(".", "/");
        if (fileName.StartsWith("/"))
            fileName = "Lua" + fileName; //AA资源名中lua目录名和XLuaLua目录一致都为首字母大写

        if (fileName.Contains("/"))
        {
            var arr = fileName.Split('/');
            fileName = arr[arr.Length - 1];
        }

    }

    public static byte[] ReadLuaBytes(ref string fileName)
    {
        NormalizeLuaName(ref fileName);
        // Names containing emmy_core return null without reading or filling the cache.
        if (fileName.Contains("emmy_core"))
            return null;

        if (s_luaBytesCache.TryGetValue(fileName, out var bytes))
            return bytes;

        var lB = NewResourceManager.Instance.LoadLuaBytesFromFile(fileName);
        s_luaBytesCache.Add(fileName, lB);
        return lB;
    }
}
