// Stand-in for the LA library's device and SDK helpers under their obfuscated names (namespace Obf_LA): no SDK or device service is here, so each answers "not available".
using System;

namespace Obf_LA
{
    // HttpDNS environment handed to the SDK as JSON.
    public static class Obf_nK
    {
        public static string Obf_cub;
    }

    public static class Obf_oK
    {
        public static bool Obf_lsd() => false;
    }

    // Free disk space as the SDK reports it: -1, not available.
    public static class Obf_Rl
    {
        public static long Obf_Yud() => -1;
    }

    // Route tracing: none runs, so no result comes back.
    public static class Obf_FK
    {
        public static void Obf_mRd(string host, Action<string> onResult) { }
    }

    // The GPM application key: none is set.
    public static class Obf_ql
    {
        public static string Obf_gTd() => string.Empty;
    }

    public static class Obf_ym
    {
        public static readonly string Obf_uaB = string.Empty;
    }

    // The common report fields.
    public class Obf_eM
    {
        public class Env
        {
            public string package_game_region;
            public string game_version;
            public string game_version_name;
        }

        public Env env = new Env();

        public static Obf_eM Obf_fXd() => new Obf_eM();
    }
}
