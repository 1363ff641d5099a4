// Stand-in for the in-house engine's Lua export markers: a class marked LuaWhiteList, and members
// marked LuaExportWhiteList, are the ones Lua may call. Scripts name LuaWhiteList both without a
// namespace and as HappyEngine.LuaWhiteList: the global one is the engine's under its short name.
using System;

namespace HappyEngine
{
    [AttributeUsage(AttributeTargets.All)]
    public class LuaWhiteListAttribute : Attribute
    {
    }
}

[AttributeUsage(AttributeTargets.All)]
public sealed class LuaWhiteListAttribute : HappyEngine.LuaWhiteListAttribute
{
}

[AttributeUsage(AttributeTargets.All)]
public sealed class LuaExportWhiteListAttribute : Attribute
{
}
