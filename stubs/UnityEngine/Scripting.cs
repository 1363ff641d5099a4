// Stand-in for UnityEngine.Scripting: the marker that keeps code from being stripped (nothing is stripped here).
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PreserveAttribute : Attribute { }
}
