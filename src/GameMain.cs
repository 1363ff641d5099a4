/*
 * Persistent root behaviour that reads Inspector flags and the current asset-loading setting in
 * Awake, sets global engine state, and hands module setup to m_ModuleManager. It then asks the
 * manager for the Update, LateUpdate and FixedUpdate delegates and invokes them each frame. Start
 * initialises the SDK and the manager and registers a one-time GameStart listener that hides the
 * splash screen. RequestRestart only records a restart; the restart runs at the top of the next
 * Update, which skips the regular update delegate that frame. Pause, focus and quit events go to
 * delegates from the module manager, and low-memory events go to a global Lua function.
 */
using UnityEngine;
using XLua;
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using System.Diagnostics;
using System.Reflection.Emit;

public class GameMain : MonoBehaviour
{
    [Tooltip("启用Lua table readOnly")]
    public bool m_bUseLuaTableReadOnly = true;
    [Tooltip("Debug模式")]
    public bool m_bDebugModel = false;
    [Tooltip("开启日志")]
    public bool m_bEnableLog = false;
    [Tooltip("开启KCP连接")]
    public bool m_bEnableKCP = false;
    [Tooltip("开启服务器消息冗余设置")]
    public bool m_bEnableRedundancyMode;
    [Tooltip("自动保存Log文件")]
    public bool m_bSaveLog = false;
    [Tooltip("测试场景")]
    public bool m_bTestScence = false;
    [Tooltip("资源架子啊记录")]
    public bool m_bRecordAssetLoad = false;
    [Tooltip("GM开关")]
    public bool m_bGameManager = true;
    [Tooltip("应用统一空间库RoSceneSpace")]
    public bool m_bUseRoSpace = false;
    [Tooltip("资源加载配置")]
    public AssetLoadingSetting m_AssetSetting;
    [Tooltip("资源日志开关")]
    public bool m_bLogResEnable = true;
    [Tooltip("流式日志开关")]
    public bool m_bEnableStreamLog = true;
    public HappyEngine.WorldStream.WorldStreamTool.LogLevel StreamLogLevel = HappyEngine.WorldStream.WorldStreamTool.LogLevel.Error;
    [Tooltip("DOTS开关")]
    public bool m_bEnableDOTS = false;
    [SerializeField]
    GameObject SplashScreen = null;
    [SerializeField]
    GameObject TestObject = null;

    /// <summary>
    /// Cached Lua global OnApplicationLowMemory. OnLowMemory looks it up on first use, once a Lua
    /// environment exists.
    /// </summary>
    protected Action m_handleApplicationLowMemory = null;

    /// <summary>
    /// Set in Awake, so Instance is null for callers that run before the first Awake. A later
    /// GameMain that awakes overwrites it.
    /// </summary>
    static GameMain instance;

    private Obf_Zb m_ModuleManager = new Obf_Zb();

    /// <summary>
    /// Frame delegates obtained from the module manager in Awake. Update calls its delegate
    /// directly, so Awake must have set it; LateUpdate and FixedUpdate accept null.
    /// </summary>
    private Action m_UpdateAction;

    private Action m_LateUpdateAction;

    private Action m_FixedUpdateAction;

    private Action m_ReservedAction;

    /// <summary>
    /// Handle returned when Start registers the GameStart listener. OnGameStart passes it by ref to
    /// UnregisterEvent, which removes the listener after its first run.
    /// </summary>
    private IEventHandler m_GameStartHandler;

    public static GameMain Instance
    {
        get
        {
            return instance;
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void PreAwake()
    {
    }


    void Awake()
    {
        // Keeps this object across scene loads.
        DontDestroyOnLoad(gameObject);
        instance = this;

        Application.runInBackground = true;
        Application.lowMemory += OnLowMemory;
        
        // The current setting's UseLocalCode and UseResources flags reach AppConst before any
        // module setup below.
        AssetLoadingSetting.AssetSettingItem item = m_AssetSetting.GetCurrentSetting();
        HappyEngine.AppConst.Init(item.UseLocalCode, item.UseResources);
        HappyEngine.AppConst.LogResEnable = m_bLogResEnable;


        // Overrides the Inspector value, so logs are saved whatever the serialized flag says.
        this.m_bSaveLog = true;

        // KCP use comes from LA_Utils, not from the Inspector flag.
        this.m_bEnableKCP = LA_Utils.UseKcp;

        // Flags are pushed to the module manager before the frame delegates are requested from it.
        this.m_ModuleManager.ModuleInitSettings(this.m_bDebugModel, this.m_bEnableLog, this.m_bSaveLog, this.m_bEnableKCP, this.m_bEnableRedundancyMode);
        
        this.m_UpdateAction = this.m_ModuleManager.ModuleUpdateSetting();

        this.m_LateUpdateAction = this.m_ModuleManager.ModuleLateUpdateSetting();
        
        this.m_FixedUpdateAction = this.m_ModuleManager.ModuleFixedUpdateSetting();

        // DOTS enablement comes from LA_Utils here; m_bEnableDOTS is left as serialized until
        // SetDOTSEnable is called.
        DOTSPathResolver.EnableDOTS = LA_Utils.EnableDots;

        // Runs in Awake so the event type mapping is in place before Start registers the GameStart
        // listener.
        RegisterEventTypes();

		HappyEngine.WorldStream.WorldStreamTool.StreamingLog.IsEnableLog = this.m_bEnableStreamLog;
		HappyEngine.WorldStream.WorldStreamTool.StreamingLog.MinLogLevel = this.StreamLogLevel;
	}

    void Start()
    {
        this.m_ModuleManager.InitSDK(gameObject);
        this.m_GameStartHandler = GlobalEventManager.RegisterEvent((int)GlobalEventType.GameStart, this.OnGameStart, false);
        this.m_ModuleManager.InitManager(this.m_bRecordAssetLoad, this.m_bTestScence, this.m_bGameManager);
    }

    void Update()
    {
        // A pending restart takes over this frame. The flag is cleared first so the restart runs
        // once, and the regular update delegate is skipped.
        if (m_bRestartPending == true)
        {
            m_bRestartPending = false;
            this.m_ModuleManager.RestartGame(this.m_bRestartOption);
            return;
        }
        this.m_UpdateAction();
    }

    void LateUpdate()
    {
        this.m_LateUpdateAction?.Invoke();
    }

    void FixedUpdate()
    {
        this.m_FixedUpdateAction?.Invoke();
    }

    void RegisterEventTypes()
    {
        GlobalEventManager.Init(8);
        // Pairs each GlobalEventType id with the argument class used for that event.
        GlobalEventManager.SetTypeMapping(new Dictionary<int, Type>
        {
            { (int)GlobalEventType.ReLogin, typeof(ReLoginEventArg) },
            { (int)GlobalEventType.ReturnMain, typeof(ReturnMainEventArg) },
            { (int)GlobalEventType.ChgSelGame, typeof(ChgSelGameEventArg) },
            { (int)GlobalEventType.GameStart, typeof(Obf_PA) },
            { (int)GlobalEventType.GoLaunch, typeof(Obf_QA) },
            { (int)GlobalEventType.ReturnMMO, typeof(Obf_qA) },
        });
    }

    public void OnGameStart(GlobalEventArgBase args)
    {
        // When the serialized reference is empty, the splash is looked up under
        // NodeRoot/UINode/SplashScreen. If neither exists, nothing is hidden.
        if (this.SplashScreen == null)
        {
            Transform tmpSplash = gameObject.transform.Find("NodeRoot/UINode/SplashScreen");
            if (tmpSplash != null)
            {
                this.SplashScreen = tmpSplash.gameObject;
            }
        }
        if (this.SplashScreen != null)
        {
            this.SplashScreen.SetActive(false);
        }
        if (this.m_GameStartHandler != null)
        {
            GlobalEventManager.UnregisterEvent((int)GlobalEventType.GameStart, ref this.m_GameStartHandler);
        }
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    public List<int> GetPairIdList()
    {
        return null;
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are removed unless UNITY_DEBUG is
    /// defined.
    /// </summary>
    [Conditional("UNITY_DEBUG")]
    void ShowDebugInfo()
    {
    }

    void OnApplicationPause(bool bPause)
    {
        // The module manager supplies the pause delegate, and it is skipped when null. The focus
        // and quit handlers below follow the same pattern.
        if (m_ModuleManager.ApplicationPause() != null)
        {
            m_ModuleManager.ApplicationPause().Invoke(bPause);
        }
    }

    void OnApplicationFocus(bool bFocus)
    {
        if(  m_ModuleManager.ApplicationFocus() != null)
        {
             m_ModuleManager.ApplicationFocus().Invoke(bFocus);
        }
    }

    private void OnApplicationQuit()
    {
        if(m_ModuleManager.Obf_Iu() != null)
        {
            m_ModuleManager.Obf_Iu().Invoke();
        }
    }
    void OnLowMemory()
    {
        // If Lua has no environment yet, the event is dropped and the lookup is retried on the
        // next low-memory event. A missing Lua function leaves the field null, so the lookup
        // repeats each time.
        if (m_handleApplicationLowMemory == null)
        {
            LuaEnv _luaEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            if (_luaEnv == null)
            {
                return;
            }
            m_handleApplicationLowMemory = _luaEnv.Global.Get<Action>("OnApplicationLowMemory");
        }
        if(m_handleApplicationLowMemory != null)
        {
            m_handleApplicationLowMemory();
        }
    }
    void OnDestroy()
    {
        // Removes the subscription added in Awake.
        Application.lowMemory -= OnLowMemory;

        // Profiling singletons are cleared before the module manager is uninitialised.
        Singleton<ResourceProfile>.Instance.Clear();
        Singleton<HLQS.QS_ProfilerRecord>.Instance.Clear();

        this.m_ModuleManager.UnInit();
    }
    private bool m_bRestartPending = false;
    private bool m_bRestartOption = false;

    /// <summary>
    /// Defers the restart to the next Update instead of restarting inside the caller. If several
    /// requests arrive before that frame, the last option wins.
    /// </summary>
    public void RequestRestart(bool option = false)
    {
        this.m_bRestartPending = true;
        this.m_bRestartOption = option;
    }
    /// <summary>
    /// Updates the Inspector flag and DOTSPathResolver together.
    /// </summary>
    public void SetDOTSEnable(bool enable)
    {
        this.m_bEnableDOTS = enable;
        DOTSPathResolver.EnableDOTS = enable;
    }
    public void SetStreamLogEnable(bool enable)
    {
        this.m_bEnableStreamLog = enable;
		HappyEngine.WorldStream.WorldStreamTool.StreamingLog.IsEnableLog = enable;
    }
    public void SetStreamLogLevel(int level)
    {
        // Clamps to the range from Debug to Error before casting, so an out-of-range integer lands
        // on the nearest end. For example, a value above Error's becomes Error.
        int maxLevel = (int)HappyEngine.WorldStream.WorldStreamTool.LogLevel.Error;
        int minLevel = (int)HappyEngine.WorldStream.WorldStreamTool.LogLevel.Debug;
        level = UnityEngine.Mathf.Clamp(level, minLevel, maxLevel);
        HappyEngine.WorldStream.WorldStreamTool.LogLevel logLevel = (HappyEngine.WorldStream.WorldStreamTool.LogLevel)level;
		StreamLogLevel = logLevel;
		HappyEngine.WorldStream.WorldStreamTool.StreamingLog.MinLogLevel = logLevel;
    }

    public GameObject GetTestObject()
    {
        return this.TestObject;
    }
}
