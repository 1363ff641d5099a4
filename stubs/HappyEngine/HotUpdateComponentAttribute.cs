// Stand-in for the in-house engine's hot-update marker (HotUpdateComponent): read by its code generator, which is not here.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class HotUpdateComponentAttribute : Attribute
{
    // The flag is XLua's GenFlag, which the scripts declare themselves.
    public HotUpdateComponentAttribute(object flag) { }
}
