// Stand-in for UnityEngine.RenderTexture: a render target that keeps its size and pixels (nothing is rendered).
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4 }

    public class RenderTexture : Texture
    {
        // The texture set as the render target; nothing draws into it.
        public static RenderTexture active { get; set; }

        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp) => Destroy(temp);
    }
}
