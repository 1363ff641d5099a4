// Stand-in for UnityEngine.KeyCode: the keys src names, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Minus = 45,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Equals = 61,
        J = 106,
        K = 107,
        N = 110,
        Home = 278,
        End = 279,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308
    }
}
