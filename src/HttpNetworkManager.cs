using System;
using HappyEngine.Base;

/// <summary>
/// Requests to the game's HTTP services.
/// </summary>
public class HttpNetworkManager : SingletonMonoBehaviour<HttpNetworkManager>
{
    public enum RequestType { }

    /// <summary>
    /// Signs in with a web token. No login service answers in this build, so the sign-in is refused:
    /// the callback gets (false, null, 0) and the player stays logged out.
    /// </summary>
    public void RequestTokenLogin(string token, string refreshToken, Action<bool, string, long> callback)
    {
        callback?.Invoke(false, null, 0);
    }
}
