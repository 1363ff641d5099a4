// Stand-in for UnityEngine.VerticalWrapMode: whether text past the rectangle's height is cut off or kept.
namespace UnityEngine
{
    public enum VerticalWrapMode { Truncate, Overflow }
}
