namespace GameClient {
    public class ClientApiConfig {
        public static string GetPlatformName() {
            string platform="pc";
            // Flag02 is checked before Flag03, so if both are true the result is "android"; if
            // neither is, "pc" is returned.
            if(LA_Utils.Flag02) {
                platform="android";
            }else if(LA_Utils.Flag03) {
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
