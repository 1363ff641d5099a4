// Stand-in for UnityEngine's texture enums (TextureFormat, FilterMode) and Experimental.Rendering.GraphicsFormat, FormatUsage, GraphicsFormatUtility.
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
        R8G8B8A8_UNorm = 4,
        R5G6B5_UNormPack16 = 75,
    }

    public enum FormatUsage
    {
        Sample = 0,
        Linear = 1,
        Render = 3,
        Blend = 4,
    }

    public static class GraphicsFormatUtility
    {
        /// <summary>
        /// Formats other than ARGB32 and RGB565 give None here, where Unity maps each
        /// render-texture format.
        /// </summary>
        public static GraphicsFormat GetGraphicsFormat(RenderTextureFormat format, bool isSRGB) => format switch
        {
            RenderTextureFormat.ARGB32 => isSRGB ? GraphicsFormat.R8G8B8A8_SRGB : GraphicsFormat.R8G8B8A8_UNorm,
            RenderTextureFormat.RGB565 => GraphicsFormat.R5G6B5_UNormPack16,
            _ => GraphicsFormat.None,
        };
    }
}

