// Stand-in for the login/SDK layer (Dependency.SDK): no SDK is signed in here, so every call answers "not logged in" or "not available".
using System;

namespace Dependency.SDK
{
    public interface ISDKInterface
    {
        public delegate void BatteryStateCallback(float level, bool charging);
        public delegate void GetBindChannelCallback(MetaAccountBindChannels channels);

        public class LoginCallbackInfo
        {
            public bool Success;
            public string OpenId;
            public string Token;
            public int LoginType;
            public string AccessToken;
            public long ErrorCode;
            public long ExpiresIn;

            public static LoginCallbackInfo CreateError() => new LoginCallbackInfo { Success = false, ErrorCode = -1 };
        }

        public class BindCallbackInfo
        {
            public bool Success;
            public string OpenId;
            public string Token;
            public long ErrorCode;
        }

        public class ActiveCodeCallbackInfo
        {
            public bool Success;
        }

        public class MetaAccount
        {
        }

        // The channels an account is bound to; handed to GetBindChannelCallback.
        public class MetaAccountBindChannels
        {
        }

        void Login(int loginType, bool forceChangeRole, Action<LoginCallbackInfo> callback);
        void SDKLogin(string openId, Action<LoginCallbackInfo> callback);
        void Bind(int loginType, Action<BindCallbackInfo> callback);
        void Logout(Action<bool> callback);
        void Logout(string openId);
        void ExitToLoginView();
        void CheckActiveCode(string code, string channelId, Action<ActiveCodeCallbackInfo> callback);
        bool IsLoginType(int type);
        bool IsAdult();
        bool HasChannelAccount();
        string GetCurrentUserID();
        string GetCurrentChannel();
        string GetCurrentPlatformToken();
        string GetRefreshToken();
        string GetAuthCode();
        string GetAgeLevelIcon();
        string GetSDKVersion();
        string GetDeviceId();
        MetaAccount[] GetCacheAccountInfos(int type);
        void SetLanguage(string language);
        bool HasPermission(string permission);
        void RequestPermission(string permission, Action<bool> callback);
        void OpenSettings();
        bool IsBatteryInfoAvailable();
        float GetBatteryLevel();
        bool IsCharging();
    }

    // The SDK heartbeat (online time reports); none runs here.
    public interface IHeartbeatManager
    {
        void StopHeartbeat();
    }

    public static class SDKProvider
    {
        public static ISDKInterface Current { get; } = new NoSDK();

        // Nobody is signed in: logins and binds fail, readings are empty or "not available".
        sealed class NoSDK : ISDKInterface
        {
            public void Login(int loginType, bool forceChangeRole, Action<ISDKInterface.LoginCallbackInfo> callback) => callback?.Invoke(ISDKInterface.LoginCallbackInfo.CreateError());
            public void SDKLogin(string openId, Action<ISDKInterface.LoginCallbackInfo> callback) => callback?.Invoke(ISDKInterface.LoginCallbackInfo.CreateError());
            public void Bind(int loginType, Action<ISDKInterface.BindCallbackInfo> callback) => callback?.Invoke(new ISDKInterface.BindCallbackInfo { Success = false, ErrorCode = -1 });
            public void Logout(Action<bool> callback) => callback?.Invoke(false);
            public void Logout(string openId) { }
            public void ExitToLoginView() { }
            public void CheckActiveCode(string code, string channelId, Action<ISDKInterface.ActiveCodeCallbackInfo> callback) => callback?.Invoke(new ISDKInterface.ActiveCodeCallbackInfo { Success = false });
            public bool IsLoginType(int type) => false;
            public bool IsAdult() => false;
            public bool HasChannelAccount() => false;
            public string GetCurrentUserID() => string.Empty;
            public string GetCurrentChannel() => string.Empty;
            public string GetCurrentPlatformToken() => string.Empty;
            public string GetRefreshToken() => string.Empty;
            public string GetAuthCode() => string.Empty;
            public string GetAgeLevelIcon() => string.Empty;
            public string GetSDKVersion() => string.Empty;
            public string GetDeviceId() => string.Empty;
            public ISDKInterface.MetaAccount[] GetCacheAccountInfos(int type) => new ISDKInterface.MetaAccount[0];
            public void SetLanguage(string language) { }
            public bool HasPermission(string permission) => false;
            public void RequestPermission(string permission, Action<bool> callback) => callback?.Invoke(false);
            public void OpenSettings() { }
            public bool IsBatteryInfoAvailable() => false;
            public float GetBatteryLevel() => -1f;
            public bool IsCharging() => false;
        }
    }
}
