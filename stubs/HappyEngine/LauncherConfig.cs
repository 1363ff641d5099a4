// Stand-in for the in-house launcher's configuration (HappyEngine.Runtime.NewRuntimeSystem): this
// program is built without a build configuration, so every key reads as its default until the game
// sets it (UpdateBuildConfig).
using System;
using System.Collections.Generic;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public static class LauncherConfig
    {
        static readonly Dictionary<string, string> s_Set = new Dictionary<string, string>();

        // Whether the launcher skips checking for updates before the local resources start.
        public static bool SkipUpdate { get; set; }

        public static T GetBuildConfig<T>(string key, T defaultValue)
            => s_Set.TryGetValue(key, out string value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;

        public static void UpdateBuildConfig(string key, string value) => s_Set[key] = value;

        // The zone (channel) the build serves: none.
        public static string ZoneName => string.Empty;
        public static string ChannelName => string.Empty;
        public static bool UseHttpDns => false;
        public static bool EnableLocalLuaHotfix => false;

        // HttpDNS settings of the build: none, so no region key and every option off.
        public static string HttpDnsRegionKey => string.Empty;
        public static bool HttpDnsEnableCacheIp => false;
        public static bool HttpDnsEnableExpiredIp => false;
        public static bool HttpDnsPreResolve => false;

        // The source branch and CI job the build came from: none.
        public static string P4Branch => string.Empty;
        public static string CiUrl => string.Empty;
    }
}
