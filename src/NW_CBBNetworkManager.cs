using HappyEngine.Base;

/// <summary>
/// The game server connection (CBB: UDP/KCP). Its readings come from a live connection; with none
/// open, nothing is measured: ping, round trip and delay read 0 and there are no endpoints.
/// </summary>
public class NW_CBBNetworkManager : SingletonMonoBehaviour<NW_CBBNetworkManager>
{
    private float m_fServerRtt;
    private int m_iPendingMsgCount;
    private float m_fServerPing;
    private string[] m_kUdpIpPort = new string[0];

    /// <summary>
    /// Round trip time in ms of the last message answered; 0 when none was measured.
    /// </summary>
    public float GetServerRttValue()
    {
        return m_fServerRtt;
    }

    /// <summary>
    /// Messages sent and not answered yet.
    /// </summary>
    public int GetPendingMsgCount()
    {
        return m_iPendingMsgCount;
    }

    /// <summary>
    /// Ping in ms to the server; 0 when none was measured.
    /// </summary>
    public float GetServerPingValue()
    {
        return m_fServerPing;
    }

    /// <summary>
    /// The network delay in ms as the idle play shows it: the server ping.
    /// </summary>
    public float GetNetworkDelay()
    {
        return m_fServerPing;
    }

    /// <summary>
    /// The UDP endpoints of the connection, each "host:port".
    /// </summary>
    public string[] GetUdpIpPort()
    {
        return m_kUdpIpPort;
    }

    // The connection's settings, given at start: logging, KCP, redundant sends and whether the
    // device has a network.
    public bool m_bShowLog;
    public bool m_bUseKcp;
    public bool m_bRedundancy;
    public bool m_bNetReachable;

    public void Obf_Qbd(bool showLog, bool useKcp, bool redundancy, bool netReachable)
    {
        m_bShowLog = showLog;
        m_bUseKcp = useKcp;
        m_bRedundancy = redundancy;
        m_bNetReachable = netReachable;
    }

    // Per frame: hands received messages on; with no connection open there are none.
    public void Obf_Xbd()
    {
        m_iPendingMsgCount = 0;
    }
}
