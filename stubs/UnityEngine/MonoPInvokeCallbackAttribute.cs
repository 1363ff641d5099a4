// Stand-in for AOT.MonoPInvokeCallbackAttribute (Unity): marks a static method that native code calls back; the JIT needs no mark.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
