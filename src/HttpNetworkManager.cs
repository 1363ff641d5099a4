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

    // Whether requests resolve their host through HTTP DNS, and the senders that do so.
    public bool m_bUseHttpDns;
    public System.Func<string, System.Net.Http.HttpRequestMessage, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage>> m_kGetTask;
    public System.Func<string, System.Net.Http.HttpRequestMessage, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage>> m_kPostTask;

    public void Obf_ccd(bool useHttpDns,
        System.Func<string, System.Net.Http.HttpRequestMessage, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage>> getTask,
        System.Func<string, System.Net.Http.HttpRequestMessage, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage>> postTask)
    {
        m_bUseHttpDns = useHttpDns;
        m_kGetTask = getTask;
        m_kPostTask = postTask;
    }
}
