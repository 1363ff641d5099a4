// Stand-in for the in-house engine's Lua hotfix layer (HappyEngine.LuaHotfix, HappyEngine.Runtime.Lua): no hotfix package arrives here, and one asked for by number is refused by the release policy (signed hotfixes only).
using System;

namespace HappyEngine.LuaHotfix
{
    public static class LuaHotfixManager
    {
        // Raised with a hotfix package's bytes when one arrives.
        public static event Action<byte[]> ApplyHotfix;

        // Where hotfixes would come from; none arrives here, so nothing is fetched.
        public static string ZoneName { get; private set; }
        public static string[] CdnUrls { get; private set; }

        public static void Init(string zoneName, string channelName, bool useHttpDns, string[] cdnUrls, bool enableLocalHotfix)
        {
            ZoneName = zoneName;
            CdnUrls = cdnUrls;
        }
    }
}

namespace HappyEngine.Runtime.Lua
{
    public static class LuaHotFixUtil
    {
        public static void OnReqServerHotFix(int hotfixNumber) => RO3.ClientSecurity.ClientReleasePolicy.RejectUnsignedHotfix();
    }
}
