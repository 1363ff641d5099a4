/*
 * Static Lua-exported helpers that forward battery, charging and permission queries and the
 * settings screen to MetaSDKUtil, and read the network delay and frame rate from their managers.
 */
using HappyEngine.Base;
using Script.CSharp.SDK;
using System;
using UnityEngine;

[LuaWhiteListAttribute]
public class LC_OnHookHelper
{
    [LuaExportWhiteList()]
    public static bool IsBatteryInfoAvailable()
    {
        return MetaSDKUtil.IsBatteryInfoAvailable();
    }

    [LuaExportWhiteList()]
    public static float GetBatteryLevel()
    {
        return MetaSDKUtil.GetBatteryLevel();
    }

    [LuaExportWhiteList()]
    public static bool IsCharging()
    {
        return MetaSDKUtil.IsCharging();
    }

    [LuaExportWhiteList()]
    public static void RequestPermission(Action<bool> a)
    {
        // A null callback returns without asking for permission, so no request is ever made
        // without a listener to receive its result.
        if (a == null)
        {
            return;
        }
        MetaSDKUtil.RequestPermission((bool b) =>
        {
            a?.Invoke(b);
        });
    }

    [LuaExportWhiteList()]
    public static void OpenSettings()
    {
        MetaSDKUtil.OpenSettings();
    }

    [LuaExportWhiteList()]
    public static bool HasPermission()
    {
        return MetaSDKUtil.HasPermission();
    }

    [LuaExportWhiteList()]
    public static float GetNetworkDelay()
    {
        return SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.GetNetworkDelay();
    }

    [LuaExportWhiteList()]
    public static int GetFPS()
    {
        return Singleton<HLQS.QS_ProfilerRecord>.Instance.FPS();
    }
}
