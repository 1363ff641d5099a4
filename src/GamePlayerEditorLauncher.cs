/*
 * Editor-side launcher for a player test session. Awake keeps the object alive and, in resources
 * mode, wires the audio camera and the job error logger. Start configures GS_Debug and runs
 * InitGame, which initialises the world, pool, graphics, HTTP and Lua managers in order, requires
 * the launcher Lua module and starts the Lua update. Only after that can EnterGame reach the Lua
 * GameMain.Init, and with m_bAutoPlayEditor it does so at once with the Inspector values. Update
 * and LateUpdate drive manager singletons, with some work done only on even frames.
 */
using UnityEngine;
using XLua;
using System;
using HappyEngine.Runtime.NewRuntimeSystem;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using HappyEngine;
using HappyEngine.MuliThreadJobWork;
using HLQS;

public class GamePlayerEditorLauncher : MonoBehaviour
{
    /// <summary>
    /// Filled lazily from the scene by Instance, not in Awake.
    /// </summary>
    private static GamePlayerEditorLauncher instance;

    public bool m_bEnableLog = false;

    public bool m_bRecordAssetLoad = false;

    /// <summary>
    /// Lua globals OnApplicationPause and OnApplicationFocus, fetched on first use and cleared in
    /// OnDestroy.
    /// </summary>
    protected Action<bool> m_handleApplicationPause = null;

    protected Action<bool> m_handleApplicationFocus = null;

    /// <summary>
    /// Set near the end of InitGame. It stops Start from initialising twice and keeps EnterGame
    /// from calling Lua before Lua is ready.
    /// </summary>
    private bool isAlreadyStartLuaUpdate = false;

    public Vector3 m_kBirthPoint;

    public int m_iUnitId;

    /// <summary>
    /// Returns the cached launcher, or searches the scene on first access. If none exists the
    /// result stays null, and the search repeats on the next call.
    /// </summary>
    public static GamePlayerEditorLauncher Instance
    {
        get
        {
            if (GamePlayerEditorLauncher.instance == null)
            {
                GamePlayerEditorLauncher.instance = (UnityEngine.Object.FindObjectOfType(typeof(GamePlayerEditorLauncher)) as GamePlayerEditorLauncher);
            }
            return GamePlayerEditorLauncher.instance;
        }
    }

    public void ChangeSkill()
    {
        // Sends the Inspector skill id, level and slot to the Lua GameMain.ChangeSkill.
        SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "ChangeSkill", true, true, this.m_iSkillId, this.m_iSkillLv, this.m_iSkillSlot);
    }

    public void ChangeModel()
    {
        SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "ChangeModel", true, true, this.m_iUnitId);
    }

    public void ReloadSkillData()
    {
        // The cached skill and effect config chunks are removed first, so the Lua reload does not
        // reuse them.
        LA_LuaLoader.RemoveCache("Lua_Config_SkillData.lua");
        LA_LuaLoader.RemoveCache("Lua_Config_EffectData.lua");
        SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "ReloadSkillData", true, true, new object[0]);
    }


    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Wired only when AppConst.UseResources is set. The camera is read from LC_WorldManager's
        // instance before InitGame calls its Init.
        if (AppConst.UseResources)
        {
            InitWorldReferences();
        }
    }

    void Start()
    {
        if (this.isAlreadyStartLuaUpdate)
        {
            return;
        }
        // Debug flags are applied and the log receiver is registered before InitGame runs.
        GS_Debug.DebugModel = this.m_bDebugModel;
        GS_Debug.ShowLog = this.m_bEnableLog;
        GS_Debug.SaveLogToLocal = this.m_bSaveLog;
        GS_Debug.RegisterLogMessageReceive();

		this.InitGame();
    }

    static void InitWorldReferences()
    {
        AudioManager.m_kMainCamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera;
        MuliThreadJobWork.DebugError = GS_Debug.LogError;
    }

    int frameCount = 0;
    void Update()
    {
        // frameCount drives the even-frame schedule here and in LateUpdate. On even frames only,
        // the callbacks, pool, unload and map-object work run, at half the frame rate. Obf_nh
        // still receives a single frame's deltaTime, for example about 0.0167 at 60 fps while
        // being called 30 times a second.
        frameCount++;
        Singleton<NewResourceManager>.Instance.Update(Time.deltaTime);
        Singleton<RD_GfxManager>.Instance.Update();
        SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.Obf_Xbd();
        Singleton<HLQS.QS_ProfilerRecord>.Instance.Update();
        if (frameCount % 2 == 0)
        {
            UT_ResourceLoadManager.RunProcessObjectCallBack();
            SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.UpdateLogic();
            SingletonMonoBehaviour<LC_WorldManager>.Instance.UnLoadUnNeedRes();
            MapObjMgr.singleton.Obf_nh(Time.deltaTime);
        }
    }

    void LateUpdate()
    {
        RD_Utils.LateUpdate();
        Singleton<RD_GfxManager>.Instance.LateUpdate();
        // Update increments frameCount before LateUpdate runs, so this check matches the one in
        // the same frame's Update.
        if (frameCount % 2 == 0)
        {
            MapObjMgr.singleton.Obf_Nh();
        }
    }

    private void StartUpdate()
    {
        UnityEngine.Debug.Log("StartUpdate");
        this.InitGame();
    }

    private void InitGame()
    {
        UnityEngine.Debug.Log("StartUpdate");
        this.LogSystemInfo();
        
        // Managers are initialised in this order, with Lua last, before the launcher Lua module is
        // required.
        SingletonMonoBehaviour<LC_WorldManager>.Instance.Init();
        
        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.Init();
        
        Singleton<RD_GfxManager>.Instance.Init();
        
        SingletonMonoBehaviour<HttpNetworkManager>.Instance.Init();

        SingletonMonoBehaviour<LA_LuaManager>.Instance.Init(true, null);
        
        SingletonMonoBehaviour<LA_LuaManager>.Instance.DoRequire("Lua_GamePlayerEditorLauncher");

        SingletonMonoBehaviour<LA_LuaManager>.Instance.GetXLuaUpdate();
        // Set only after the Lua update is fetched. EnterGame calls made before this point just
        // store their arguments.
        this.isAlreadyStartLuaUpdate = true;
        if(m_bAutoPlayEditor == true)
        {
            // Auto-play uses the stored fields, including the private platform value.
            EnterGame(m_kUserName, this.platform, m_iRoleType, m_kSceneName, m_kBirthPoint);
        }

        GameObject splashScreen = GameObject.Find("SplashScreen");
            
        if (splashScreen)
        {
            // The splash object, if found by name, is destroyed after a two-second delay.
            GameObject.Destroy(splashScreen, 2f);
            splashScreen = null;
        }

        // Also called at the end of EnterGame.
        SingletonMonoBehaviour<GMManager>.Instance.InitState(this.m_bGameManager);
        Resources.UnloadUnusedAssets();
    }

    void OnApplicationPause(bool bPause)
    {
        // If Lua has no environment yet, the event is dropped and the lookup is retried on the
        // next pause.
        if (m_handleApplicationPause == null)
        {
            LuaEnv _luaEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            if (_luaEnv == null)
            {
                return;
            }
            m_handleApplicationPause = _luaEnv.Global.Get<Action<bool>>("OnApplicationPause");
        }
        if(m_handleApplicationPause != null)
        {
            m_handleApplicationPause(bPause);
        }
    }

    void OnApplicationFocus(bool bFocus)
    {
        if(m_handleApplicationFocus == null)
        {
            LuaEnv _luaEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
            if (_luaEnv == null)
            {
                return;
            }
            m_handleApplicationFocus = _luaEnv.Global.Get<Action<bool>>("OnApplicationFocus");
        }
        if(m_handleApplicationFocus != null)
        {
            m_handleApplicationFocus(bFocus);
        }
        
        // Reached only when a Lua environment exists, because the early return above skips it
        // otherwise.
        HedgehogTeam.EasyTouch.EasyTouch.Obf_IEC(bFocus);
    }

    private void LogSystemInfo()
    {
        // Collects graphics, CPU, OS, memory and quality details into one log message.
        Debug.LogFormat(""
        + $">>>>>>>>>>>>>>>>>>>>>> system info:"
        + $"SystemInfo.graphicsDeviceName:{SystemInfo.graphicsDeviceName}\n"
        + $"SystemInfo.graphicsDeviceType:{SystemInfo.graphicsDeviceType}\n"
        + $"SystemInfo.graphicsDeviceVendor:{SystemInfo.graphicsDeviceVendor}\n"
        + $"SystemInfo.graphicsDeviceVersion:{SystemInfo.graphicsDeviceVersion}\n"
        + $"SystemInfo.maxTextureSize:{SystemInfo.maxTextureSize}\n"
        + $"SystemInfo.graphicsMemorySize:{SystemInfo.graphicsMemorySize}\n"
        + $"SystemInfo.processorType:{SystemInfo.processorType}\n"
        + $"SystemInfo.processorCount:{SystemInfo.processorCount}\n"
        + $"SystemInfo.processorFrequency:{SystemInfo.processorFrequency}\n"
        + $"SystemInfo.operatingSystem:{SystemInfo.operatingSystem}\n"
        + $"SystemInfo.deviceType:{SystemInfo.deviceType}\n"
        + $"SystemInfo.systemMemorySize:{SystemInfo.systemMemorySize}\n"
        + $"Graphics.activeTier:{Graphics.activeTier}\n"
        + $"QualitySettings.currentLevel:{QualitySettings.GetQualityLevel()}\n");
    }
    
    void OnDestroy()
    {
        // Handles are cleared first. Lua's GameMain.OnDestroy then runs before
        // LA_LuaManager.UnInit, followed by a GC and the unloading of every asset bundle together
        // with its loaded objects.
        this.m_handleApplicationPause = null;
        this.m_handleApplicationFocus = null;
        SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "OnDestroy", true, true, new object[0]);
        SingletonMonoBehaviour<LA_LuaManager>.Instance.UnInit(true);
        GS_Debug.UnregisterLogMessageReceive();

        System.GC.Collect();
        AssetBundle.UnloadAllAssetBundles(true);
    }

    public void EnterGame(string userName, string platform, int roleType, string sceneName, Vector3 birthPoint)
    {
        // Arguments are stored even when Lua has not started, and InitGame's auto-play later uses
        // these stored values.
        this.m_kUserName = userName;
        this.platform = platform;
        this.m_iRoleType = roleType;
        this.m_kSceneName = sceneName;
        this.m_kBirthPoint = birthPoint;
        if (!isAlreadyStartLuaUpdate)
        {
            return;
        }
        // The first Lua argument carries m_bTestScence. The rest are the stored values, with the
        // birth point split into x, y and z and the big-area id added last.
        if (this.m_bTestScence)
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "Init", true, true, true, userName, platform, roleType, sceneName, birthPoint.x, birthPoint.y, birthPoint.z, this.m_iBigAreaId);
        }
        else
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "Init", true, true, false, userName, platform, roleType, sceneName, birthPoint.x, birthPoint.y, birthPoint.z, this.m_iBigAreaId);
        }
        SingletonMonoBehaviour<GMManager>.Instance.InitState(this.m_bGameManager);
    }

    public bool IsLuaStarted()
    {
        return this.isAlreadyStartLuaUpdate;
    }

    /// <summary>
    /// These Inspector values feed GS_Debug in Start, and also EnterGame, ChangeSkill and
    /// GMManager.
    /// </summary>
    public bool m_bDebugModel = true;

    public bool m_bSaveLog = true;

    public bool m_bTestScence = true;

    public bool m_bGameManager = true;

    public bool m_bAutoPlayEditor = true;

    public string m_kSceneName = "";

    private string platform = "publish";

    public string m_kUserName = "userName";

    public int m_iBigAreaId = 10086;

    public int m_iRoleType = 1200;

    public int m_iSkillId = 111001;

    public int m_iSkillLv = 1;

    public int m_iSkillSlot = 1;
}

/// <summary>
/// Returns 1 from Obf_a, while the two classes below return 2 and 3. GameMain maps these three
/// classes to ReLogin, ReturnMain and ChgSelGame.
/// </summary>
public class ReLoginEventArg : GlobalEventArgBase
{
    public override int Obf_a
    {
        get
        {
            return 1;
        }
    }
}

public class ReturnMainEventArg : GlobalEventArgBase
{
    public override int Obf_a
    {
        get
        {
            return 2;
        }
    }
}

public class ChgSelGameEventArg : GlobalEventArgBase
{
    public override int Obf_a
    {
        get
        {
            return 3;
        }
    }
}
