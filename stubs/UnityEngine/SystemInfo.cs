// Stand-in for UnityEngine.SystemInfo and Rendering.CopyTextureSupport (the graphics card comes from settings): the stand-in's Graphics.CopyTexture copies between any textures; depth runs the OpenGL way (not reversed).
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Direct3D11 = 2,
        Null = 4,
        OpenGLES3 = 11,
        Metal = 16,
        OpenGLCore = 17,
        Direct3D12 = 18,
        Vulkan = 21
    }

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
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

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
        public static string deviceUniqueIdentifier => Setting("GAME_DEVICE_ID") ?? "n/a";
        public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + " PC";
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static int maxTextureSize => 16384;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorFrequency => 0;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static int systemMemorySize => (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        // Nothing is drawn, so every format the code asks about is taken as usable.
        public static bool IsFormatSupported(Experimental.Rendering.GraphicsFormat format, Experimental.Rendering.FormatUsage usage) => true;

        static string Setting(string name) => System.Environment.GetEnvironmentVariable(name) is string v && v.Length > 0 ? v : null;
    }
}
