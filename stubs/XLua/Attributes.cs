// Stand-in for XLua's configuration attributes: markers read by XLua's code generator, which this
// stand-in does not have (every public member is reachable by reflection).
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.All)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute() { }
        // The flag is XLua's GenFlag, which the scripts declare themselves.
        public LuaCallCSharpAttribute(object flag) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CSharpCallLuaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class BlackListAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class DoNotGenAttribute : Attribute { }

    public enum HotfixFlag
    {
        Stateless = 0
    }

    // The in-house XLua's per-method switch, written as [Hotfix(Flag = HotfixFlagInValue.No)].
    public enum HotfixFlagInValue
    {
        No = 0
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HotfixAttribute : Attribute
    {
        public HotfixFlagInValue Flag { get; set; }
        public HotfixAttribute() { }
        public HotfixAttribute(HotfixFlag flag) { }
        // LC_WorldManager passes XLua's GenFlag, which the scripts declare themselves.
        public HotfixAttribute(object flag) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
