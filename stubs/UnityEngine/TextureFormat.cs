// Stand-in for UnityEngine's texture enums (TextureFormat, FilterMode, TextureWrapMode) and Experimental.Rendering.GraphicsFormat.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT5 = 12,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
        None = 0,
        R8G8B8_SRGB = 29,
        R8G8B8A8_SRGB = 8,
        B8G8R8A8_SRGB = 88,
        RGBA_DXT5_SRGB = 100,
    }
}
