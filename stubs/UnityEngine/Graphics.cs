// Stand-in for UnityEngine.Graphics and GL: texture copies move pixels; a blit through a material runs no shader, so it draws nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        // No card is driven, so the lowest tier is active.
        public static Rendering.GraphicsTier activeTier => Rendering.GraphicsTier.Tier1;

        public static void CopyTexture(Texture src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight,
                                       Texture dst, int dstElement, int dstMip, int dstX, int dstY)
        {
            if (srcX < 0 || srcY < 0 || srcX + srcWidth > src.width || srcY + srcHeight > src.height
                || dstX < 0 || dstY < 0 || dstX + srcWidth > dst.width || dstY + srcHeight > dst.height)
                throw new System.ArgumentException("Graphics.CopyTexture called with region not fitting in source or destination element");
            dst.Write(dstX, dstY, srcWidth, srcHeight, src.Read(srcX, srcY, srcWidth, srcHeight));
        }

        // Copies source onto the whole of dest, scaled (nearest texel).
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = source.pixels[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class GL
    {
        // The stand-in renders with OpenGL's conventions, which need no adjustment.
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) => proj;

        // Fills the active render texture with the colour (no depth is kept).
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            RenderTexture rt = RenderTexture.active;
            if (clearColor && rt != null && rt.pixels != null)
                System.Array.Fill(rt.pixels, backgroundColor);
        }
    }
}
