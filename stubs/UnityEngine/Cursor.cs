// Stand-in for UnityEngine.Cursor: the pointer's visibility and lock state are kept (nothing is shown).
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
