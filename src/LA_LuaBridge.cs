/*
 * A single shared instance holds delegate fields that the Lua side fills in, letting C# call Lua
 * for config rows, singleton methods, locator getters and module event notifications. Each static
 * helper forwards its arguments through the matching delegate on Instance and returns the Lua
 * results as an object array. A helper returns null while Lua has not yet assigned its delegate.
 */
using XLua;

#region Global

[LuaWhiteList]
[LuaCallCSharp]
public class LA_LuaBridge
{
    [LuaExportWhiteList]
    public static LA_LuaBridge Instance { get; private set; } = new LA_LuaBridge();

    /// <summary>
    /// GetConfigEntry has no static wrapper; callers invoke this field directly, and it stays null
    /// until Lua assigns it.
    /// </summary>
    [LuaExportWhiteList]
    public GetConfigEntryDelegate GetConfigEntry;
    [CSharpCallLua]
    public delegate LuaTable GetConfigEntryDelegate(string kTableName, int iIndex);

    [LuaExportWhiteList]
    public DoLuaSingletonFuncDelegate DoLuaSingletonFunc;
    [CSharpCallLua]
    public delegate object[] DoLuaSingletonFuncDelegate(string kSingletonTable, string kMethod, params object[] args);
    /// <summary>
    /// DynamicInvoke gets args as one element, which fills the delegate's params array; the "as"
    /// cast yields null when no delegate is set or the result is not an object array.
    /// </summary>
    public static object[] DoLuaSingleton(string kSingletonTable, string kMethod, params object[] args)
    {
        return Instance.DoLuaSingletonFunc?.DynamicInvoke(kSingletonTable, kMethod, args) as object[];
    }

    [LuaExportWhiteList]
    public DoLuaLocatorFuncDelegate DoLuaLocatorFunc;
    [CSharpCallLua]
    public delegate object[] DoLuaLocatorFuncDelegate(string kLocatorTable, string kGetterMethod, object kKey, params object[] args);
    public static object[] DoLuaLocator(string kLocatorTable, string kGetterMethod, object kKey, params object[] args)
    {
        return Instance.DoLuaLocatorFunc?.DynamicInvoke(kLocatorTable, kGetterMethod, kKey, args) as object[];
    }

    [LuaExportWhiteList]
    public DoLuaLCEventDelegate DoLuaLCEventFunc;
    [CSharpCallLua]
    public delegate object[] DoLuaLCEventDelegate(string kModuleId, string kNotifyIdPath, params object[] args);
    public static object[] DoLuaLCEvent(string kModuleId, string kNotifyIdPath, params object[] args)
    {
        return Instance.DoLuaLCEventFunc?.DynamicInvoke(kModuleId, kNotifyIdPath, args) as object[];
    }
}

#endregion
