// Stand-in for UnityEngine.SystemInfo and Rendering.CopyTextureSupport: the stand-in's Graphics.CopyTexture copies between any textures; depth runs the OpenGL way (not reversed).
namespace UnityEngine.Rendering
{
    [System.Flags]
    public enum CopyTextureSupport
    {
        None = 0,
        Basic = 1,
        DifferentTypes = 4,
        TextureToRT = 8,
        RTToTexture = 16,
    }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName => System.Environment.MachineName;
        public static Rendering.CopyTextureSupport copyTextureSupport =>
            Rendering.CopyTextureSupport.Basic | Rendering.CopyTextureSupport.DifferentTypes
            | Rendering.CopyTextureSupport.TextureToRT | Rendering.CopyTextureSupport.RTToTexture;

        public static bool usesReversedZBuffer => false;
    }
}
