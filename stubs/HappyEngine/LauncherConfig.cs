// Stand-in for the in-house launcher's configuration (HappyEngine.Runtime.NewRuntimeSystem): this
// program is built without a build configuration, so every key reads as its default.
namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public static class LauncherConfig
    {
        public static T GetBuildConfig<T>(string key, T defaultValue) => defaultValue;

        // The zone (channel) the build serves: none.
        public static string ZoneName => string.Empty;

        // HttpDNS settings of the build: none, so no region key and every option off.
        public static string HttpDnsRegionKey => string.Empty;
        public static bool HttpDnsEnableCacheIp => false;
        public static bool HttpDnsEnableExpiredIp => false;
        public static bool HttpDnsPreResolve => false;
    }
}
