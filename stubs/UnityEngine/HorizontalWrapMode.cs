// Stand-in for UnityEngine.HorizontalWrapMode: whether text wraps at the rectangle's width or runs on.
namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}
