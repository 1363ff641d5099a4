/*
 * Static helpers exposed to Lua: fixed build switches, two switches read from the launcher build
 * config, the verified protocol text, tick conversion, Lua path formatting and scene-object
 * lookup. The scene helpers share one static root-object list that each call clears and refills,
 * so its contents are meaningful only within a single call.
 */
using System;
using System.Collections.Generic;
using RO3.ClientSecurity;
using HappyEngine;
using XLua;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public partial class LA_Utils
{
    // SDK类型
    public static bool Flag01 => false;

    public static bool Flag02 => false;
    public static bool Flag03 => false;
    public static bool Flag04 => false;
    public static bool Flag05 => false;
    public static bool Flag06 => false;
    public static bool Flag07 => false;

    /// <summary>
    /// Read from the build config on every access, defaulting to false; EnableDots works the same
    /// way.
    /// </summary>
    public static bool UseKcp
    {
        get { return LauncherConfig.GetBuildConfig<bool>("use_kcp", false); }
    }

    public static bool Flag09 => false;
    public static bool Flag10 => false;
    public static bool Flag11 => true;
    public static bool Flag12 => false;
    public static bool Flag13 => true;

    public static bool EnableDots
    {
        get { return LauncherConfig.GetBuildConfig<bool>("enable_dots", false); }
    }

    public static bool Flag15 => true;

    /// <summary>
    /// Read and verified again on every access, from the streaming assets folder.
    /// </summary>
    public static string ProtocolBase64
    {
        get { return ClientContentTrust.ReadVerifiedProtocolBase64(Application.streamingAssetsPath); }
    }

    public static bool Flag17 => true;
    public static bool Flag18 => false;
    public static bool Flag19 => false;
    public static bool Flag20 => false;

    public static bool Flag21 => false;

    /// <summary>
    /// Ticks are 100-nanosecond units: 25,000,000 ticks give 2.5 seconds, and the int cast
    /// truncates that to 2.
    /// </summary>
    public static int TicksToSeconds(long clientTick)
    {
        var ts = new TimeSpan(clientTick);
        return (int) ts.TotalSeconds;
    }

    /// <summary>
    /// BlackList keeps these members out of xLua's generated bindings.
    /// </summary>
    [XLua.BlackList] public static string LuaExtension = ".lua";

    [XLua.BlackList]
    public static string ToLuaFilePath(string file)
    {
        // Example: "ui.main.lua" becomes "ui.main", then "ui/main", then "ui/main.lua"; Replace
        // removes every ".lua", not only the suffix.
        if (file.EndsWith(LuaExtension))
            file = file.Replace(LuaExtension, "");

        file = file.Replace(".", "/");
        file = file + LuaExtension;
        return file;
    }

    protected static List<GameObject> s_rootObjects = new List<GameObject>();

    public static LA_LuaComponent FindSceneLuaComponent(UnityEngine.SceneManagement.Scene scene)
    {
        s_rootObjects.Clear();
        scene.GetRootGameObjects(s_rootObjects);
        LA_LuaComponent comp = null;
        for (int i = 0; i < s_rootObjects.Count; i++)
        {
            // The first root object that carries an LA_LuaComponent wins; the result is null when
            // none does.
            comp = s_rootObjects[i].GetComponent<LA_LuaComponent>();
            if (null != comp)
                break;
        }

        return comp;
    }

    public static LA_LuaComponent AttachToSceneRoot(UnityEngine.SceneManagement.Scene scene, GameObject target)
    {
        s_rootObjects.Clear();
        scene.GetRootGameObjects(s_rootObjects);
        for (int i = 0; i < s_rootObjects.Count; i++)
        {
            // The root whose name matches the scene name, ignoring case, becomes the parent; the
            // returned component may be null, and when no root matches, target is left unchanged
            // and null is returned.
            if (s_rootObjects[i].name.Equals(scene.name, StringComparison.OrdinalIgnoreCase))
            {
                target.transform.SetParent(s_rootObjects[i].transform);
                return target.GetComponent<LA_LuaComponent>();
            }
        }

        return null;
    }

    [XLua.BlackList]
    public static XLua.LuaTable GetFirstTable(object[] args)
    {
        if (null == args)
            return null;
        // Expects a non-empty array whose first element is a LuaTable; only a null array is
        // handled here.
        return (XLua.LuaTable) args[0];
    }

    /// <summary>
    /// 根据 名字 查找到 GameObject  (只能用来做工具。因为新版本限制了这个查找只能在FindSceneObjectsOfType的范围内查找，才那个范围内，没有fildbyname的文档说明）
    /// </summary>
    public static GameObject FindGameObjectByName(string findNameStr)
    {
        Debug.LogWarning("注意这个函数很耗，只能用来做工具");
        // Searches all transforms, inactive ones included, in unsorted order, so when several
        // share a name, which one is returned is not fixed.
        foreach (var transform in GameObject.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            if (transform.name == findNameStr)
                return transform.gameObject;
        }

        return null;
    }
}
