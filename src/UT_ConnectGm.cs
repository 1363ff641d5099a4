/*
 * Connects the device to a GM server over TCP, announces itself as a Device, then loops reading
 * framed messages and dispatching them to hot-fix, profiling and scene-query handlers that reply
 * on the same stream. Each frame is a 4-byte big-endian length, a 4-byte big-endian message type,
 * then an ASCII payload. Outgoing frames are built in the shared sendBuffer: write4Bytes fills
 * intBuffer, then Write4Bytes appends it, so those calls must alternate in that order. Connecting
 * starts only from Initialize. Scene-recording time lives in static fields set by StartRecordScene
 * and StopRecordScene.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.Lua;
using HLQS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = UnityEngine.SceneManagement.Scene;

public class UT_ConnectGm : SingletonMonoBehaviour<UT_ConnectGm>
{
    TcpClient tcpClient;
    NetworkStream stream;
    // The GM server's address is a setting: GAME_SERVER_HOST, 127.0.0.1 when unset.
    static string ServerIp => Environment.GetEnvironmentVariable("GAME_SERVER_HOST") is string host && host.Length > 0 ? host : "127.0.0.1";
    const int ServerPort = 8848;
    bool isConnected = false;
    private enum ClientType
    {
        Device,
        Tester,
        CodeSender
    }
    /// <summary>
    /// The numeric values go on the wire. The explicit 5 leaves 4 unused and fixes every later
    /// value (Close 6, hotfix 7 … CheckResult 13), so reordering members changes the protocol.
    /// </summary>
    enum MessageType
    {
        CallBack,
        StartTest,
        StopTest,
        RequestStart,
        ClientType = 5,
        Close,
        hotfix,
        StartPerformance,
        StopPerformance,
        PerformanceInfo,
        GetSceneType,
        SceneType,
        CheckResult
    }
    /// <summary>
    /// Frames are bounded by these 256-byte buffers. A received length over 256 makes ReadAsync
    /// throw, which ends the receive loop through its catch.
    /// </summary>
    private byte[] receiveBuffer = new byte[256];
    private byte[] sendBuffer = new byte[256];
    /// <summary>
    /// Scratch space that write4Bytes fills by default, holding one header field at a time.
    /// </summary>
    private byte[] intBuffer = new byte[4];
    /// <summary>
    /// Count of bytes staged in sendBuffer for the frame being built.
    /// </summary>
    int sendLength;
    public void Initialize()
    {
        Connect();
    }
    public void Start()
    {
    }

    /// <summary>
    /// Runs fire-and-forget. It announces the client type only after a successful connect, then
    /// stays in ReceiveFunc until the connection drops.
    /// </summary>
    async void Connect()
    {
        Debug.Log("Start connectgm"+SystemInfo.deviceName);
        await StartConnect();
        if (isConnected)
        {
            // The payload is ClientType.Device (0) as four bytes, so the frame is 12 bytes: length
            // 4, type 5, then 00 00 00 00.
            SendTinyMessage(MessageType.ClientType, (int)ClientType.Device);
            await ReceiveFunc();
        }
    }

    async Task StartConnect()
    {
        try
        {
            tcpClient = new TcpClient();
            // Only SocketException and PlatformNotSupportedException are caught. On those,
            // isConnected stays false and Connect skips the receive loop.
            await tcpClient.ConnectAsync(ServerIp, ServerPort);
            stream = tcpClient.GetStream();
            isConnected = tcpClient.Connected;
            Debug.Log("Connected to server "+isConnected);
            if(isConnected)
            {
                // The arguments are 15000 ms before the first probe and 5000 ms between probes.
                SetSocketKeepAliveValues(tcpClient.Client,true,15000, 5000);
            }
        }
        catch (Exception e) when (e is SocketException || e is PlatformNotSupportedException)
        {
            Debug.LogError("GM connection failed: " + e.Message);
        }
    }
    private void SetSocketKeepAliveValues(Socket instance, bool KeepAliveEnable, int KeepAliveTime, int KeepAliveInterval)
  {
      // The same keep-alive through the portable socket options (IOControlCode.KeepAliveValues is
      // Windows only); these take whole seconds where the arguments are in ms.
      instance.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, KeepAliveEnable);
      // Integer division truncates, so 15000 becomes 15 s, but 1500 would become 1.
      instance.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, KeepAliveTime / 1000);
      instance.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, KeepAliveInterval / 1000);
  }
    int ConvertBytesToInt(byte[] bytes, int offset = 0)
    {
        // Reads big-endian: bytes 00 00 01 02 give 258.
        return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
    }
    void write4Bytes(int value, byte[] outputBytes = null)
    {
        if (outputBytes == null)
        {
            outputBytes = intBuffer;
        }
        // Writes the most significant byte first, the inverse of ConvertBytesToInt.
        outputBytes[0] = (byte)(value >> 24);
        outputBytes[1] = (byte)(value >> 16);
        outputBytes[2] = (byte)(value >> 8);
        outputBytes[3] = (byte)(value);
    }

    /// <summary>
    /// Message types without a case, such as StartTest or Close, are ignored. Each handled request
    /// except hotfix sends its reply through Write.
    /// </summary>
    void OnReceiveData(MessageType msgType,string data)
    {
        switch (msgType)
        {
            case MessageType.hotfix:
                Debug.Log("Received data: " + data);
                // The hotfix payload is an ASCII number parsed with ToInt.
                LuaHotFixUtil.OnReqServerHotFix(data.ToInt());
                break;
            case MessageType.StartPerformance:
                PerformanceStart();
                break;
            case MessageType.StopPerformance:
                CallBackPerformanceInfo();
                break;
            case MessageType.GetSceneType:
                GetSceneType();
                break;
            case MessageType.CheckResult:
                CheckSceneStatus();
                break;
        }
    }
    async Task ReceiveFunc()
    {
        Byte[] data;
        while (isConnected)
        {
            try{
                int numOfBytesRead = 0;
                // The header (length, then type) can arrive split across reads, so it is read until
                // all 8 bytes are in.
                while (numOfBytesRead < 8)
                {
                    int read = await stream.ReadAsync(receiveBuffer, numOfBytesRead, 8 - numOfBytesRead);
                    if (read <= 0)
                    {
                        Debug.LogError("Connection lost");
                        isConnected = false;
                        return;
                    }
                    numOfBytesRead += read;
                }
                Debug.Log("receiving"+numOfBytesRead);
                // The first int is the payload length and the second is the message type.
                var MSGLeigh = ConvertBytesToInt(receiveBuffer);
                var MSGFlag = (MessageType)ConvertBytesToInt(receiveBuffer, 4);
                int totalBytesRead = 0;
                while (totalBytesRead < MSGLeigh)
                {
                    // The payload is read into the start of receiveBuffer, overwriting the header
                    // that was already decoded.
                    numOfBytesRead = await stream.ReadAsync(receiveBuffer, totalBytesRead, MSGLeigh - totalBytesRead);
                    if (numOfBytesRead <= 0)
                    {
                        Debug.LogError("Connection lost");
                        isConnected = false;
                        return;
                    }
                    totalBytesRead +=numOfBytesRead;
                    Debug.Log(totalBytesRead + " " + MSGLeigh);
                }
                data = receiveBuffer;
                var receivedData = Encoding.ASCII.GetString(data, 0, MSGLeigh);
                OnReceiveData(MSGFlag, receivedData);
                // Waits 100 ms after each message before reading the next header.
                await Task.Delay(100);
            }
            catch (Exception e)
            {
                Debug.Log("receive error"+e.Message);
                isConnected = false;
                break;
            }
        }
    }

    /// <summary>
    /// Frame assembly, e.g. payload "close": len 5 is written with Clear=true to restart at offset
    /// 0, then type 6, then the 5 bytes, so sendLength is 13. A payload over 248 bytes overflows
    /// sendBuffer, and the exception is caught below.
    /// </summary>
    void Write(MessageType type, byte[] data)
    {
        if (stream != null)
        {
            try
            {
                int len= data.Length;
                write4Bytes(len);
                Write4Bytes(intBuffer,4,true);
                write4Bytes((int)type);
                Write4Bytes(intBuffer,4,false);
                Write4Bytes(data,data.Length);
                // Sends only the first sendLength bytes, i.e. the frame just built, not the whole
                // buffer.
                stream.WriteAsync(sendBuffer, 0, sendLength);
                Debug.Log("send success");
            }
            catch (Exception e)
            {
                isConnected = false;
                Debug.Log("Error sending data: " + e.Message);
            }
        }
    }

    void Write(MessageType type, string data)
    {
        byte[] fileDataBytes = Encoding.ASCII.GetBytes(data);
        Write(type, fileDataBytes);
    }

    /// <summary>
    /// Uses its own array rather than intBuffer, because Write reuses intBuffer for the header and
    /// would overwrite the payload.
    /// </summary>
    void SendTinyMessage(MessageType msgType,int data)
    {
        byte[] typeBytes =new byte[4];
        write4Bytes(data, typeBytes);
        Write(msgType, typeBytes);
    }
    /// <summary>
    /// Clearing isConnected first stops ReceiveFunc from starting another read. The Close frame is
    /// queued before the stream and client are closed.
    /// </summary>
    void OnApplicationQuit()
    {
        isConnected = false;
        Write(MessageType.Close, "close");
        if (stream != null)
        {
            stream.Close();
        }
        if (tcpClient != null)
        {
            tcpClient.Close();
        }
    }
    /// <summary>
    /// Clear starts a new frame. Without it, bytes append after those already staged.
    /// </summary>
    private void Write4Bytes(byte[] Bytes,int Number,bool Clear = false)
    {
        if (Clear)
        {
            sendLength = 0;
        }
        Array.Copy(Bytes, 0, sendBuffer, sendLength, Number);
        sendLength += Number;
    }
    /// <summary>
    /// Public string fields, so JsonUtility serializes both, e.g. {"avgFps":"…","robotNumber":"…"}.
    /// </summary>
    class RecordingInfo
    {
        public string avgFps;
        public string robotNumber;

        public RecordingInfo(string avgFps, string robotNumber)
        {
            this.avgFps = avgFps;
            this.robotNumber = robotNumber;
        }
    }

    static float startSceneTime = -1;
    static bool mRecordScene = false;
    /// <summary>
    /// Starts the "UWA" recording with one FPS recorder under id 0. CallBackPerformanceInfo must
    /// later stop it with the same name and id.
    /// </summary>
    private static void PerformanceStart()
    {
        QS_ProfilerRecord.RecorderGroup recorderGroup = new QS_ProfilerRecord.RecorderGroup();
        recorderGroup.AddRecorder(0, ProfilerRecordType.FPS, ProfilerIntervalUnit.Count, 30);
        Singleton<QS_ProfilerRecord>.Instance.StartRecord("UWA", recorderGroup);
    }

    private static string PerformanceStop()
    {
        int unitTag = 3;
        // The unit count for tag 3 is read before StopRecord, as it stands during the recording.
        int robotNumber = Singleton<QS_ProfilerRecord>.Instance.GetUnitNowUseCount(unitTag);
        Singleton<QS_ProfilerRecord>.Instance.StopRecord("UWA");
        double avgFps;
        // On failure, only an error is logged, and avgFps still goes into the JSON.
        if (!Singleton<QS_ProfilerRecord>.Instance.TryGetRecorderAvg("UWA", 0, out avgFps))
        {
            GS_Debug.LogError("UWA get fps failed");
        }
        
        string info = JsonUtility.ToJson(new RecordingInfo(avgFps.ToString(), robotNumber.ToString()));
        Debug.Log(info);
        return info;
    }
    void CallBackPerformanceInfo()
    {       
        string info = PerformanceStop();
        Write(MessageType.PerformanceInfo, info);
    }

    private class SceneInfo
    {
        public string RoNumber;
        public string SceneTyp;
        public string RecordTim;
        public string SceneNam;
    }

    /// <summary>
    /// Scans scenes in index order and returns the first loaded one not named "GameMain". It
    /// returns "" when there is none.
    /// </summary>
    private static string GetSceneName()
    {
        int count = SceneManager.sceneCount;
        var sceneName = "";
        for (int i = 0; i < count; i++)
        {
            Scene scene = SceneManager.GetSceneAt(i);
            if (scene.isLoaded && scene.name != "GameMain")
            {
                sceneName = scene.name;
                break;
            }
        }
        return sceneName;
    }

    /// <summary>
    /// An empty argument means "look up the current scene". "sc_denglu_001" maps to Login, no scene
    /// maps to None, and any other name maps to Normal.
    /// </summary>
    private static string GetSceneType(string SceneName = "")
    {
        if (SceneName == "")
        {
            SceneName = GetSceneName();
        }

        var SceneType = "";
        if (SceneName == "sc_denglu_001")
        {
            SceneType = "Login";
        }
        else if (SceneName == "")
        {
            SceneType = "None";
        }
        else
        {
            SceneType = "Normal";
        }

        return SceneType;
    }

    private void GetSceneType()
    {
        // Passing "" makes the static overload resolve the scene name itself.
        var SceneType = GetSceneType("");
        Debug.Log("SceneType:"+SceneType);
        Write(MessageType.SceneType, SceneType);
    }
    
    private static string CheckSceneInfo()
    {
        var SceneName = GetSceneName();
        var SceneType = GetSceneType(SceneName);
        
        int unitTag = 3;
        int robotNumber = Singleton<QS_ProfilerRecord>.Instance.GetUnitNowUseCount(unitTag);
        
        // Stays -1 when no recording is active. A recording started at Time.time 10.0 and checked
        // at 25.5 reports "15.5".
        float SceneRecordTime = -1;
        if (mRecordScene)
        {
            SceneRecordTime = Time.time - startSceneTime;
        }
        
        // JsonUtility serializes the SceneInfo public fields under their names as written, which
        // the receiver must match.
        string info = JsonUtility.ToJson(new SceneInfo()
        {
            RoNumber = robotNumber.ToString(),
            SceneTyp = SceneType,
            RecordTim = SceneRecordTime.ToString(),
            SceneNam = SceneName,
        });
        return info;
    }
    
    private void CheckSceneStatus()
    {
        string info = CheckSceneInfo();
        Write(MessageType.CheckResult, info);
    }

    public void StartRecordScene()
    {
        // Uses Time.time, so the elapsed value reported later is in game seconds since startup.
        startSceneTime = Time.time;
        Debug.Log($"StartRecordScene{startSceneTime}");
        mRecordScene = true;
    }

    public void StopRecordScene()
    {
        // Restores the -1 sentinel and stops CheckSceneInfo from reporting elapsed time.
        startSceneTime = -1;
        mRecordScene = false;
    }
}
