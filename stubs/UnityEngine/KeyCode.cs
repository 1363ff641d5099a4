// Stand-in for UnityEngine.KeyCode: the legacy input manager's keys that the code names, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308
    }
}
