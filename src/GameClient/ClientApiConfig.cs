namespace GameClient {
    public class ClientApiConfig {
        public static string GetPlatformName() {
            string platform="pc";
            // Obf_A is checked before Obf_b, so if both are true the result is "android"; if
            // neither is, "pc" is returned.
            if(LA_Utils.Obf_A) {
                platform="android";
            }else if(LA_Utils.Obf_b) {
                platform="ios";
            }else {
                platform="pc";
            }
            return platform;
        }

        public static readonly string ApiHost = "https://client-api.example";
        public static readonly string ConfigPath="/client/config";
    }
}
