// Stand-in for UnityEngine.TextureWrapMode (kept on the texture; nothing samples it).
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }
}
