/*
 * Generation flag, either No or the obsolete GCOptimize value 1.
 */
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1,
    }
}
