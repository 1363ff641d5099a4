// Stand-in for UnityEngine.SystemInfo and Rendering.CopyTextureSupport (the graphics card comes from settings): the stand-in's Graphics.CopyTexture copies between any textures; depth runs the OpenGL way (not reversed).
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

        // No graphics card is driven: the card is the one the settings GAME_GPU_NAME, GAME_GPU_VENDOR
        // and GAME_GPU_MEMORY_MB name, else the engine's "Null Device" with no memory.
        public static string graphicsDeviceName => Setting("GAME_GPU_NAME") ?? "Null Device";
        public static string graphicsDeviceVendor => Setting("GAME_GPU_VENDOR") ?? "";
        public static int graphicsMemorySize => int.TryParse(Setting("GAME_GPU_MEMORY_MB"), out int mb) ? mb : 0;
        public static int processorCount => System.Environment.ProcessorCount;
        public static int systemMemorySize => (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        // Nothing is drawn, so every format the code asks about is taken as usable.
        public static bool IsFormatSupported(Experimental.Rendering.GraphicsFormat format, Experimental.Rendering.FormatUsage usage) => true;

        static string Setting(string name) => System.Environment.GetEnvironmentVariable(name) is string v && v.Length > 0 ? v : null;
    }
}
