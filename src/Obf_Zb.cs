/*
 * Runs the game's start-up, per-frame ticking and shutdown as an IModuleAppearanceSettings
 * implementation. ModuleInitSettings sets up logging and the static settings of each module, and
 * InitManager starts the resource manager and loads render assets asynchronously. The URP asset
 * callback then continues into _initDownloadManagerLateUpdate, which initialises the managers and
 * the Lua layer and finally sets _isTheWholeGameReady. The update, late-update and fixed-update
 * delegates returned by the Module*Setting methods do little more than resource bookkeeping until
 * that flag is set; after that they run the registered systems every one, two or three frames.
 * Quit requests pass through Application.wantsToQuit and can wait for a Lua confirmation, and
 * UnInit tears the managers down.
 */
using System;
using System.Text;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.MuliThreadJobWork;
using Script.CSharp;
using System.Collections.Generic;
using DynamicAtlas;
using Script.CSharp.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using RD_AnimationManager = OldRenderSystem.RD_AnimationManager;
using System.Threading;
using GameUtils;
using Script.CSharp.SDK;
using IxdeVio.Base;


public partial class Obf_Zb : HappyEngine.Base.IModuleAppearanceSettings
{
    /// <summary>
    /// Lua update hook cached by _initModuleLua; the every-frame update, late update and fixed
    /// update all call through it once the game is ready.
    /// </summary>
    private LA_XLuaUpdate _updateInvoker;
    protected Action<bool> _onApplicationPauseDelegate;
    protected Action<bool> _onApplicationFocusDelegate;
    /// <summary>
    /// Set to true only at the end of _initDownloadManagerLateUpdate and to false in
    /// ModuleInitSettings and UnInit; _update, _lateUpdate and _fixedUpdate skip their system work
    /// while it is false.
    /// </summary>
    private bool _isTheWholeGameReady;
    private bool _isQuitDoubleCheckEnabled;
    private bool _isThisTimeRecordAssetLoad;
    private bool _isTestScene;
    private bool _isCommandThisTime;
    /// <summary>
    /// Once true, _onWantsToQuit lets the quit go ahead and _onApplicationQuit ignores further
    /// calls.
    /// </summary>
    private bool _isFocePassingCerification;
    private Action _languageFunc;
    /// <summary>
    /// Frame counters that select which entries of _tickSystems and _lateUpdateSystems run on a
    /// given frame.
    /// </summary>
    private int _tickSystemIndex;
    private int _lateUpdateSystemIndex;

    // 打印设备信息
    private void _printSystemInfo()
    {
        // The first line has no trailing newline, so the graphicsDeviceName entry follows it on
        // the same line.
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(512);
        stringBuilder.AppendFormat(">>>>>>>>>>>>>>>>>>>>>> system info:");
        stringBuilder.AppendFormat("SystemInfo.graphicsDeviceName:{0}\n", SystemInfo.graphicsDeviceName);
        stringBuilder.AppendFormat("SystemInfo.graphicsDeviceType:{0}\n", SystemInfo.graphicsDeviceType);
        stringBuilder.AppendFormat("SystemInfo.graphicsDeviceVendor:{0}\n", SystemInfo.graphicsDeviceVendor);
        stringBuilder.AppendFormat("SystemInfo.graphicsDeviceVersion:{0}\n", SystemInfo.graphicsDeviceVersion);
        stringBuilder.AppendFormat("SystemInfo.maxTextureSize:{0}\n", SystemInfo.maxTextureSize);
        stringBuilder.AppendFormat("SystemInfo.graphicsMemorySize:{0}\n", SystemInfo.graphicsMemorySize);
        stringBuilder.AppendFormat("SystemInfo.processorType:{0}\n", SystemInfo.processorType);
        stringBuilder.AppendFormat("SystemInfo.processorCount:{0}\n", SystemInfo.processorCount);
        stringBuilder.AppendFormat("SystemInfo.processorFrequency:{0}\n", SystemInfo.processorFrequency);
        stringBuilder.AppendFormat("SystemInfo.operatingSystem:{0}\n", SystemInfo.operatingSystem);
        stringBuilder.AppendFormat("SystemInfo.deviceType:{0}\n", SystemInfo.deviceType);
        stringBuilder.AppendFormat("SystemInfo.systemMemorySize:{0}\n", SystemInfo.systemMemorySize);
        stringBuilder.AppendFormat("Graphics.activeTier:{0}\n", Graphics.activeTier);
        stringBuilder.AppendFormat("QualitySettings.currentLevel:{0}\n", QualitySettings.GetQualityLevel());
        stringBuilder.AppendFormat("DevicesLevel.GetQualityLevel:{0}\n", HLQS.QS_DevicesLevel.GetInstance().GetQualityLevel());
        // Logged as a warning with the flag set to true; called once, right after the game is
        // marked ready.
        HappyEngine.GS_Debug.LogFormat(LogType.Warning, true, stringBuilder.ToString());
    }

    // 方法: Instantiate (public, static)
    public static void Obf_PT()
    {
        // The instance is not stored; what remains after this call is the static settings that the
        // four init methods write.
        Obf_Zb ro3StartupProcess = new Obf_Zb();

        // 初始化模块
        // 1. 各个独立模块的初始化参数等设置
        ro3StartupProcess._initModuleCore();
        ro3StartupProcess._initModuleRender();
        ro3StartupProcess._initModuleAudio();
        ro3StartupProcess._initModuleEditor();
    }

    // 接口实现: ModuleInitSettings
    public void ModuleInitSettings(
        bool m_bDebugModel,
        bool m_bEnableLog,
        bool m_bSaveLog,
        bool m_bEnableKCP,
        bool m_bEnableRedundancyMode)
    {
        // Cleared first so that no tick logic runs until the asynchronous start-up chain marks the
        // game ready again.
        _isTheWholeGameReady = false;
        // Sets the GS_Debug flags; _initDownloadManagerLateUpdate later passes these flags to the
        // network manager, so this method must run before InitManager.
        _initModule(
            m_bDebugModel,
            m_bEnableLog,
            m_bSaveLog,
            m_bEnableKCP,
            m_bEnableRedundancyMode);

        // Points the multithreaded job system's error output at GS_Debug before any other module
        // is set up.
        _initModuleSelf();

        // 初始化模块
        // 2. 各个模块公用的数据的初始化
        _initModuleRender();
        _initModuleCore();
        _initModuleAudio();
        _initModuleEditor();

        // 3. 各个模块自身的初始化
        Obf_vT();
        // The init steps run in a different order here than in Obf_PT; each one only copies
        // references into static settings and skips the parts whose source singleton does not
        // exist yet.
        _initModuleConfig();

        _setRawImageDelegates();

        // These three singletons are also uninitialised by _onApplicationQuit when a quit is
        // confirmed.
        Singleton<ResolutionManager>.Instance.Init();
        VideoManager.Instance.Init();
        Singleton<Obf_Jb>.Instance.Init();

        // 不修改UI的原有接口而把数字本地化的接口分发到Lua之前需要一个同步的处理
        UIGraphicSwitch.Translate = LanguageMain.GetText;

        // Removing before adding keeps a single subscription if ModuleInitSettings is called more
        // than once.
        Application.wantsToQuit -= _onWantsToQuit;
        Application.wantsToQuit += _onWantsToQuit;
    }

    // 二次确认退出逻辑
    private void _onApplicationQuit(bool quit)
    {
        try
        {
            // A quit that is already confirmed is not processed a second time, so the teardown
            // below runs at most once per confirmation.
            if (_isFocePassingCerification)
                return;

            // Records the decision: true commits to quitting, and false leaves the flag clear so a
            // later request starts the check again.
            _isFocePassingCerification = quit;

            if (quit)
            {
                GS_Debug.LogFormat(LogType.Warning, true, "OnApplicationQuitDoubleCheck: 确认退出游戏");

                // Teardown order: resolution fix and uninit, chat network, Obf_Jb, video, then
                // Lua, and last the wantsToQuit handler is removed so the next quit request is not
                // intercepted.
                Singleton<ResolutionManager>.Instance.ApplyMaximizeFix();
                Singleton<ResolutionManager>.Instance.Uninit();
                NetworkLib.NW_ChatNetworkManager.Instance.Uninit();
                Singleton<Obf_Jb>.Instance.Uninit();
                VideoManager.Instance.Uninit();

                _unregisterLuaInterface();

                Application.wantsToQuit -= _onWantsToQuit;
            }
            else
            {
                GS_Debug.LogFormat(LogType.Warning, true, "OnApplicationQuitDoubleCheck: 取消退出游戏");
            }
        }
        catch (Exception ex)
        {
            // Any exception in the teardown still commits to quitting, so a failed cleanup cannot
            // leave the application unable to exit.
            _isFocePassingCerification = true;
            GS_Debug.LogError($"OnApplicationQuitDoubleCheck: {ex}");
        }

        if (_isFocePassingCerification)
        {
            // The watchdog is started before Application.Quit; if the normal shutdown has not
            // finished after 5000 ms, the process is killed.
            _forceQuitApplicationAfterDelay(5000);
            Application.Quit();
        }
    }
    
    // Unity官方退出接口
    private bool _onApplicationQuitRequested()
    {
        // With the double check on, the quit is cancelled (false) and the Lua
        // GameMain.OnApplicationQuitDoubleCheck function is asked to confirm; the flag is reset so
        // a later request goes through this check again.
        if (_isQuitDoubleCheckEnabled)
        {
            _isFocePassingCerification = false;
            LA_LuaManager.Instance.DoLuaFunc("GameMain", "OnApplicationQuitDoubleCheck", true, true);
            return false;
        }
        else
            _onApplicationQuit(true);
        return true;
    }

    /// <summary>
    /// Handler for Application.wantsToQuit: a confirmed quit passes straight through, and any other
    /// request goes through _onApplicationQuitRequested.
    /// </summary>
    private bool _onWantsToQuit()
    {
        if (_isFocePassingCerification)
        {
            return true;
        }
        return _onApplicationQuitRequested();
    }

    private static void _forceQuitApplicationAfterDelay(int delay)
    {
        // A dedicated thread is used so that the timer keeps running even if the main thread is
        // stuck in shutdown.
        new Thread(() =>
        {
            Thread.Sleep(delay);
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        })
        {
            // As a background thread it does not keep the process alive, so if the process ends
            // normally within the delay, the kill never happens.
            IsBackground = true,
            Name = "ForceQuitGuard"
        }.Start();
    }

    // 方法: CollectTableField (private)
    private void _collectTableField(string configKey, List<string> buffer, XLua.LuaEnv controllerLuaTable)
    {
        // Reads the Lua global named configKey as an array table; if it is missing, an error is
        // logged and the buffer is left unchanged.
        XLua.LuaTable luaTable = controllerLuaTable.Global.Get<XLua.LuaTable>(configKey);
        if (luaTable is null)
        {
            GS_Debug.LogFormat(LogType.Error, true, "{0} table is null", configKey);
            return;
        }
        // An empty entry comes first, so with an initially empty buffer the Lua index i lands at
        // list position i; for example, {"idle","run"} gives ["", "idle", "run"].
        buffer.Add("");
        // Lua arrays are 1-based, so the loop runs from 1 to Length inclusive.
        for (int i = 1; i <= luaTable.Length; ++i)
        {
            string luaValue = luaTable.Get<int, string>(i);
            if (!(luaValue is null))
            {
                string indexValue = luaValue;
                buffer.Add(indexValue);
            }
            else
            {
                // A nil or non-string entry is logged and not added, so every later value sits one
                // position earlier than its Lua index.
                GS_Debug.LogFormat(LogType.Error, true, "{2}: value is not string, key:{0}, value:{1}", i, luaValue,
                    configKey);
            }
        }
    }

    // 方法: _initModuleRender (private)
    private void _initModuleRender()
    {
        // The world-manager references are copied only if the world manager exists; when this runs
        // before it is created, these static settings keep their earlier values.
        if (LC_WorldManager.Instance)
        {
            RD_RenderSetting.m_kMainCamera = LC_WorldManager.Instance.m_kMainCamera;
            RD_RenderSetting.m_kGfxNode = LC_WorldManager.Instance.m_kGfxNode;
            RD_RenderSetting.GetMainCamerTr = () => LC_WorldManager.Instance.m_kMainCameraTr;
            RD_RenderSetting.GetPlayerTr = LC_WorldManager.Instance.GetPlayerInFocus;
            Obf_TB.Obf_gU = LC_WorldManager.Instance.m_kMainCamera;
        }

        if (UT_PrefabPoolManager.Instance)
        {
            RD_RenderSetting.DeallocByID = UT_PrefabPoolManager.Instance.DeallocByID;
        }

        RD_RenderSetting.m_kResourceLoder = UT_ResourceLoadManager.Instance;

        // The event id and the battle curve lookup are set unconditionally, whether or not the
        // world manager exists.
        RD_RenderSetting.PostEffectRequestEventID = 4;
        RD_RenderSetting.GetBattleAnimCurveByIdx = UT_Utils.GetBattleCurveByIndex;

        // The render system calls back into this class to fill its index-name tables from Lua; see
        // _getStateIndexMappingName.
        RD_RenderSetting.GetStateIndexMappingName = _getStateIndexMappingName;
    }

    // 方法: _initModuleCore (private)
    private void _initModuleCore()
    {
        // The resource loader is always set; the pool node only when the world manager exists.
        CoreSetting.m_kResourceLoader = UT_ResourceLoadManager.Instance;
        if (LC_WorldManager.Instance)
        {
            CoreSetting.m_kPoolNode = LC_WorldManager.Instance.m_kPoolNode;
        }
    }

    // 方法: _initModuleAudio (private)
    private void _initModuleAudio()
    {
        if (LC_WorldManager.Instance)
        {
            AudioManager.m_kMainCamera = LC_WorldManager.Instance.m_kMainCamera;
        }
    }

    // 方法: _initModuleEditor (private)
    private void _initModuleEditor()
    {
        Obf_pB.Obf_ZX();
    }

    // 方法: _initModuleSelf (private)
    private void _initModuleSelf()
    {
        // Job-system errors go to GS_Debug.LogError, which is set before the worker pool is
        // created in InitDownloadManager.
        MuliThreadJobWork.DebugError = GS_Debug.LogError; // 多线程任务
        Loom.Obf_wad();
    }

    // 方法: _initModuleConfig (private)
    private void _initModuleConfig()
    {
    }

    // 方法: _initModule (private)
    private void _initModule(bool debugModel, bool showLog, bool saveLog, bool enableKCP, bool enableRedundancy)
    {
        GS_Debug.DebugModel = debugModel;
        GS_Debug.ShowLog = showLog;
        GS_Debug.ShowKcpConnect = enableKCP;
        GS_Debug.OnRedundancy = enableRedundancy;
        // The same showLog flag is also copied into Obf_R.Obf_aF.Obf_RMA.
        Obf_R.Obf_aF.Obf_RMA = showLog;
        GS_Debug.SaveLogToLocal = saveLog;
        GS_Debug.LocalLogDir = Obf_nA.Obf_A;
        // Registration happens after all the flags above are set, so received messages are handled
        // with the final settings.
        GS_Debug.RegisterLogMessageReceive();
        // 使用lua层获得堆栈信息
        GS_Debug.LogExternal = (logType, log) =>
        {
            // Each external log is sent with the current Lua environment info appended, so
            // Lua-side logs carry that context.
            string script = LA_LuaManager.Instance.GetEnvInfo();
            GS_Debug.LogFormatLua(logType, false, "Lua:{0}\n{1}", log, script);
        };
    }

    // 设置主模块统一管理的自定义组件引用
    private void _setRawImageDelegates()
    {
        // RawImage loads through the asset-bundle path in the RuntimeDefault load group and gets
        // the object through the callback.
        RawImage.LoadUObjectAsyncDelegate =
            (path, action) => UT_ResourceUtils.LoadObject(path, HappyEngine.HLAsset.LoadType.UnityAssetBundle, action, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);
        RawImage.UnloadUObjectDelegate = UT_ResourceUtils.UnloadObject;
        // Registration and unregistration both use global event id 7 and must match for a handler
        // to be removed.
        RawImage.RegisterQualityChangeDelegate = OnChangeQualityLevel => GlobalEventManager.RegisterEvent(7, OnChangeQualityLevel, false);
        RawImage.UnregisterEventQualityDelegate = eventId =>
        {
            // The object passed in is cast to IEventHandler, so it must be the handler object and
            // not a numeric id.
            IEventHandler eventHandler = (IEventHandler)eventId;
            GlobalEventManager.UnregisterEvent(7, ref eventHandler);
        };
    }

    // 清理主模块统一管理的引用
    private void _clearRawImageDelegates()
    {
        // Clears the load, unload and texture delegates; UnInit calls this during teardown.
        RawImage.LoadUObjectAsyncDelegate = null;
        RawImage.UnloadUObjectDelegate = null;
        RawImage.ExtensionsSetTextureDelegate = null;
    }

    // 接口实现: InitSDK
    public void InitSDK(GameObject gameObject)
    {
        CrashSightHelper.Init();
    }

    // 接口实现: InitManager
    public void InitManager(bool m_bRecordAssetLoad, bool m_bTestScence, bool m_bGameManager)
    {
        UnityEngine.Debug.Log($"start init manager {Time.time}");
        // These flags are only stored here; they are read later in _initDownloadManagerLateUpdate
        // and _initModuleLua once the URP asset has loaded.
        _isThisTimeRecordAssetLoad = m_bRecordAssetLoad;
        _isTestScene = m_bTestScence;
        _isCommandThisTime = m_bGameManager;
        _initResourceManager();
        // The hotfix manager is initialised right away and does not wait for the asynchronous
        // render asset loads started just before.
        _initLuaHotfix();
    }

    // 接口实现: RestartGame
    public void RestartGame(bool isDeepClear = false)
    {
        AppConst.LogLoad = true;
        // The translator is read before _unregisterLuaInterface tears the Lua state down, and is
        // then handed to the new Lua environment; if there is no environment, it is null.
        XLua.ObjectTranslator restartTable = LA_LuaManager.Instance.GetLuaEnv()?.translator;
        _unregisterLuaInterface();
        GS_Debug.ClearLog();
        Singleton<HappyEngine.Runtime.Resource.ResHandlerPool>.Instance.DisposeAllHandler();
        // Resource handlers are disposed and unused assets unloaded between the old and the new
        // Lua state.
        Resources.UnloadUnusedAssets();

        // A restart always runs as a non-test scene and without loading the final script.
        _initModuleLua(false, false, restartTable);
    }


    // 卸载之前注册的lua接口
    private void _unregisterLuaInterface()
    {
        // Lua's GameMain.OnDestroy is called while the Lua state still exists, before
        // LA_LuaManager.UnInit releases it.
        LA_LuaManager.Instance.DoLuaFunc("GameMain", "OnDestroy", true, true);
        // Clearing the cached Lua delegates makes focus, pause and language re-fetch them from the
        // Lua state that is set up next.
        _onApplicationFocusDelegate = null;
        _onApplicationPauseDelegate = null;
        _languageFunc = null;
        LA_LuaManager.Instance.UnInit(true);
    }

    // 接口实现: InitDownloadManager
    public void InitDownloadManager()
    {
        // The worker pool gets the processor count and twice that count, for example 8 and 16 on
        // an 8-core machine.
        Singleton<MuliThreadJobWork>.Instance.Init(Environment.ProcessorCount, Environment.ProcessorCount * 2);
        // The resource write-thread job is added as soon as the pool exists.
        var task = RS_JobWorkerResource.WriteThread();
        Singleton<MuliThreadJobWork>.Instance.AddJob(task, true);
        MemoryBufferFactory.Instance.Init();
        Singleton<CdnNetManager>.Instance.Init();
    }

    private void _initResourceManager()
    {
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.Init();
        // The rest of the start-up runs once the URP asset has loaded (_onUrpAssetLoaded).
        _loadRenderConfig();
    }

    private void _initLuaHotfix()
    {
        // All hotfix parameters come from LauncherConfig, plus the CDN URL list from
        // CdnUrlManager.
        HappyEngine.LuaHotfix.LuaHotfixManager.Init(HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.ZoneName, HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.ChannelName, HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.UseHttpDns, Singleton<HappyEngine.Runtime.NewRuntimeSystem.CdnUrlManager>.Instance.GetCdnUrls(), HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.EnableLocalLuaHotfix);
    }
    
    /// <summary>
    /// 加载GfxAssetConfig及URP管线资源
    /// </summary>
    private void _loadRenderConfig()
    {
        // The effect config is assigned to the prefab pool whenever its load completes,
        // independently of the URP callback that continues start-up.
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.AsyncLoadAsset("gfxassetconfig.asset", handle =>
        {
            UT_PrefabPoolManager.Instance.rdGfxConfig = handle.Asset as RD_GfxAssetConfig;
        }, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);

        // 加载URP管线资源，确保URP环境正常
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.AsyncLoadAsset("universalrp-mediumquality.asset", _onUrpAssetLoaded, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);
    }

    /// <summary>
    /// Second stage of start-up, reached only through _onUrpAssetLoaded; it ends by marking the
    /// whole game ready.
    /// </summary>
    private void _initDownloadManagerLateUpdate()
    {
        HappyEngine.OffScreenParticle.OffScreenParticleRenderFeature ospRenderFeature = OffScreenParticle.OSPUtils.GetOSPRenderFeature();
        // Off-screen particle scaling is turned off only if that render feature is present in the
        // active pipeline.
        if (ospRenderFeature != null)
        {
            OffScreenParticle.OSPUtils.CloseOSPScale(ospRenderFeature, true);
        }
        // Shader, world, input and prefab-pool managers are initialised before the systems below
        // that use them.
        SingletonMonoBehaviour<RD_ShaderManager>.Instance.Init();

        LC_WorldManager.Instance.Init();
        InputSystemManager.Instance.Initialize();
        UT_PrefabPoolManager.Instance.Init();

        // 资源分析器
        if (_isThisTimeRecordAssetLoad)
        {
            // The recording loader is created only when InitManager asked for asset-load
            // recording.
            new HappyEngine.HLAsset.Loader("Record").BeginRecord(false);
        }

        HttpNetworkManager.Instance.Obf_ccd(HappyEngine.Runtime.NewRuntimeSystem.LauncherConfig.UseHttpDns, HttpDnsUtil.OnHttpDnsGetTask, HttpDnsUtil.OnHttpDnsPostTask);

        DORBENO.VersionNoticeUtil.InitNoticeUtilFromCsharp(Singleton<DORBENO.DORBENOManager>.Instance.Obf_TCA, Singleton<DORBENO.DORBENOManager>.Instance.Obf_VCA);

        // Uses the debug flags set in _initModule, plus the current network reachability.
        NW_CBBNetworkManager.Instance.Obf_Qbd(GS_Debug.ShowLog, GS_Debug.ShowKcpConnect, GS_Debug.OnRedundancy, Singleton<MetaSDKUtil>.Instance.IsNetReachable());
        Singleton<Obf_Ib>.Instance.Init();
        // If the blur material does not load, an error is logged and CaptureBlurManager is left
        // uninitialised.
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.AsyncLoadAsset("dualkawaseblur.mat", handle =>
        {
            var dualKawaseBlurAsset = handle.Asset as Material;
            if (dualKawaseBlurAsset != null)
            {
                CaptureBlurManager.Instance.Init(dualKawaseBlurAsset);
            }
            else
            {
                UnityEngine.Debug.LogError($"[Ro3StartupProcess] 加载 dualkawaseblur.mat 失败: handle.Asset 为 null");
            }
        }, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);
        DynamicAtlasManager.Instance.Obf_bhA();
        Singleton<RD_GfxManager>.Instance.Init();
        Singleton<SceneParticleManager>.Instance.Init();
        Singleton<AudioManager>.Instance.Init();
        Singleton<LC_CursorManager>.Instance.Init();
        Singleton<SceneStaticModelManager>.Instance.Init();

        // GM state follows the flag given to InitManager.
        GMManager.Instance.InitState(_isCommandThisTime);

        // 先更新语言，再加载Lua
        _changeLanguage();

        // The Lua layer is started only after every manager above is initialised and the language
        // callback is set.
        _initModuleLua(_isTestScene, true);

        // 加载gfx LOD配置（并应用到运行时）
        _loadGfxLodConfig();

        // The LOD config loads requested just before may still be pending; the per-frame systems
        // start running from here on.
        _isTheWholeGameReady = true;
        _printSystemInfo();

        UnityEngine.Debug.Log($"end load init Manager {Time.time}");
    }

    // _initModuleLua (private)
    // 初始化Lua层并启动入口文件
    private void _initModuleLua(bool isTestScene, bool loadFinalScript = true, XLua.ObjectTranslator restartTable = null)
    {
        // 初始化Lua层
        LA_LuaManager.Instance.Init(loadFinalScript, restartTable);
        // The update hook is fetched right after Init, so on a restart the ticks call into the new
        // Lua state.
        _updateInvoker = LA_LuaManager.Instance.GetXLuaUpdate();

        // 入口文件
        LA_LuaManager.Instance.DoRequire("launch");

        // 启动Lua逻辑
        LA_LuaManager.Instance.DoLuaFunc("Launch", "Init", true, true, isTestScene ? (object)true : null);

        // 设置资源版本号
        LA_LuaManager.Instance.GetLuaEnv().Global.Set<string, string>("ResVersion", Singleton<VersionManager>.Instance.GetResVersion());

        // 设置热更dll版本号
        HotFixManager.Init();

        // 获取公告版本并轮询最新公告
        Singleton<DORBENO.DORBENOManager>.Instance.Obf_QCA();

        // 启动循环定时器等待战斗逻辑
        LA_LuaManager.Instance.Update();

        // Each command-line argument is logged and checked by substring; an argument that contains
        // both markers takes only the ro3ml branch.
        string[] commandLineArgs = Environment.GetCommandLineArgs();
        try
        {
            foreach (String x in commandLineArgs)
            {
                UnityEngine.Debug.Log(x);
                if (x.Contains("ro3ml"))
                {
                    GS_Debug.LogFormat(LogType.Warning, true, "ro3ml mode is enabled");
                    // In this mode the frame rate is capped at 30 and a one-slot Lua array table
                    // is passed to gmglobalmock.SetQualityLevel; the using block disposes the
                    // table afterwards.
                    Application.targetFrameRate = 30;
                    using (XLua.LuaTable luaTable = LA_LuaManager.Instance.CreateArrayTable(0, 1))
                    {
                        LA_LuaManager.Instance.DoLuaFunc("gmglobalmock", "SetQualityLevel", false, true, luaTable);
                    }
                }
                else if (x.Contains("customacc"))
                {
                    // Takes the text after the first '=', for example "customacc=tester" gives
                    // "tester"; an argument with no '=' throws, which the catch below logs, and
                    // the remaining arguments are then not checked.
                    string account = x.Split('=')[1]?.Trim();
                    if (!string.IsNullOrEmpty(account))
                    {
                        // The account is exposed to Lua as the global CustomAcc only when it is
                        // not empty after trimming.
                        LA_LuaManager.Instance.GetLuaEnv().Global.Set<string, string>("CustomAcc", account);
                        GS_Debug.LogFormat(LogType.Warning, true, "ro3ml mode acc is {0}", account);
                    }
                }
            }
        }
        catch (Exception exception)
        {
            GS_Debug.LogError($"Ro3StartupProcess._RO3MLModel: {exception}");
        }
    }

    // 方法: _changeLanguage (private)
    private void _changeLanguage()
    {
        // Registers _updateLanguage with LanguageMain; UnInit removes it again with
        // UnSetLanguageCb.
        LanguageMain.SetLanguageCB(_updateLanguage);
    }

    // 方法: _loadGfxLodConfig (private)
    private void _loadGfxLodConfig()
    {
        // The two LOD assets load independently, and each is applied to RD_GfxLodManager whenever
        // it arrives.
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.AsyncLoadAsset("gfxlodconfig.asset", handle => {
            _onGfxLodConfigLoaded(handle);
        }, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);

        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.AsyncLoadAsset("gfxlodoverridetable.asset", handle => {
            _onGfxLodOverrideTableLoaded(handle);
        }, HappyEngine.HLAsset.LoadGroupTag.RuntimeDefault);
    }

    // 接口实现: ModuleUpdateSetting
    public Action ModuleUpdateSetting()
    {
        // A system's position in the list sets its period: position 0 runs every frame, 1 every
        // second frame, 2 every third frame.
        _tickSystems.Add(_updateEveryFrame);
        _tickSystems.Add(_updateEveryTwoFrames);
        _tickSystems.Add(_updateEveryThreeFrames);
        return _update;
    }

    private void _update()
    {
        // These two calls run even before the game is ready, so the resource manager keeps
        // updating while start-up loads are pending.
        Obf_cu();

        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.Update(Time.deltaTime);

        if (!_isTheWholeGameReady)
        {
            return;
        }
        Input.GetKeyUp(KeyCode.N);
        // The counter is incremented before the check, so on the first ready frame it is 1 and
        // only the first system runs; on frame 6 all three run, and on frame 4 the first two run.
        _tickSystemIndex++;
        for (int i = 0; i < _tickSystems.Count; ++i)
        {
            if (_tickSystemIndex % (i + 1) == 0)
            {
                // Null entries are skipped.
                _tickSystems[i]?.Invoke();
            }
        }
    }

    private void _updateEveryFrame()
    {
        // Analysis disable once MethodHasAsyncOverload
        Singleton<SkillInputManager>.Instance.Update();
        NW_CBBNetworkManager.Instance.Obf_Xbd();
        // Calls the Lua update through the hook cached in _initModuleLua.
        _updateInvoker.Update();
        Singleton<HLQS.QS_ProfilerRecord>.Instance.Update();
        UT_ResourceLoadManager.RunProcessObjectCallBack();
        UT_PrefabPoolManager.Instance.UpdateLogic();
        AudioManager.Update();  // 声音系统多线程改造
        Obf_pB.Obf_ay();
        PF_AStar.SetUpdateDynamicInfoFPS(Time.deltaTime);
        DORBENO.VersionNoticeUtil.Update();

        Singleton<ResolutionManager>.Instance.RefreshScreenData();
        Singleton<NetworkLib.VoiceCallAdapter>.Instance.Obf_ZyC();
        // The quality system is updated only when its instance exists.
        if (HLQS.QS_QualitySystem.Instance != null)
            HLQS.QS_QualitySystem.Instance.Update();
    }

    private void _updateEveryTwoFrames()
    {
        // 逻辑层相关管理器
        // Analysis disable once MethodHasAsyncOverload
        LC_WorldManager.Instance.UnLoadUnNeedRes();
        // Map objects receive the frame's deltaTime even though this system runs only every second
        // frame.
        MSingleton<MapObjMgr>.singleton.Obf_nh(Time.deltaTime);
    
        Singleton<RD_GfxManager>.Instance.Update();
        Singleton<SceneParticleManager>.Instance.Tick();
        NetworkLib.NW_ChatNetworkManager.Instance.Obf_kXC();
    }

    private void _updateEveryThreeFrames()
    {
        // Each animation pool is updated with false, once every three frames.
        RD_AnimationManager.Instance.Update(false);
        RD_AnimationControllerDataPool.Instance.Update(false);
        RD_AnimationStateAdditionalDataPool.Instance.Update(false);
        RD_AnimationClipPool.Instance.Update(false);
    }

    // 接口实现: ModuleLateUpdateSetting
    public Action ModuleLateUpdateSetting()
    {
        // Same scheme as _tickSystems: list position i runs every (i + 1)-th frame.
        _lateUpdateSystems.Add(_lateUpdateEveryFrame);
        _lateUpdateSystems.Add(_lateUpdateEveryTwoFrames);
        _lateUpdateSystems.Add(_lateUpdateEveryThreeFrames);
        return _lateUpdate;
    }

    private void _lateUpdate()
    {
        if (!_isTheWholeGameReady)
        {
            return;
        }
        // This counter is separate from the update counter, so the two schedules can be out of
        // step with each other.
        _lateUpdateSystemIndex++;
        for (int i = 0; i < _lateUpdateSystems.Count; ++i)
        {
            if (_lateUpdateSystemIndex % (i + 1) == 0)
            {
                _lateUpdateSystems[i]?.Invoke();
            }
        }
    }

    private void _lateUpdateEveryFrame()
    {
        try
        {
            // The steps run in a fixed order: Lua late update, smoothing and camera brain,
            // animator tick, HUD mesh job, render late update, post-animator tick, HUD, effects,
            // static models, cursor, and the Lua final update last.
            _updateInvoker.LateUpdate();
            SmoothUpdateManager.Instance.Tick();
            LC_WorldManager.Instance.m_kCinemachineBrain.ManualUpdate();
            RD_Utils.TickAnimators(Time.deltaTime);
            HUDUber.MeshUIManager.Instance.UpdateJob();
            RD_Utils.LateUpdate();
            RD_Utils.PostTickAnimators(Time.deltaTime);
            LC_HUDDisplayMgrProxy.Instance.OnLateUpdate();
            Singleton<RD_GfxManager>.Instance.LateUpdate();
            SceneStaticModelManager.Instance.Tick();
            LC_CursorManager.Instance.Update();
            _updateInvoker.FinalUpdate();
        }
        catch (System.Exception ex)
        {
            // An exception skips the remaining steps for this frame only; the next frame starts
            // over from the top.
            GS_Debug.LogError($"Ro3StartupProcess._laterUpdateSkipEveryFrame: {ex}");
        }
        finally
        {
            // Runs even after an exception, so the HUD mesh job started by UpdateJob is always
            // finished and the resource manager's frame is always closed with UpdateEnd.
            HUDUber.MeshUIManager.Instance.FinishJob();
            Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.UpdateEnd();
        }
    }

    private void _lateUpdateEveryTwoFrames()
    {
        // Map objects and camera occlusion are updated every second frame.
        MSingleton<MapObjMgr>.singleton.Obf_Nh();
        LC_CamOcclusionManager.Instance.DoUpdate();
    }

    private void _lateUpdateEveryThreeFrames()
    {
        // The HUD node pool and the SDK utility are updated every third frame.
        HappyEngine.Base.SingletonMonoBehaviour<HUDUber.MeshUINodePool>.Instance.LateUpdateEveryThreeFrame();
        Singleton<MetaSDKUtil>.Instance.Update();
    }

    // 接口实现: ModuleFixedUpdateSetting
    public Action ModuleFixedUpdateSetting()
    {
        return _fixedUpdate;
    }

    private void _fixedUpdate()
    {
        if (!_isTheWholeGameReady)
        {
            return;
        }
        // The Lua fixed update runs only after start-up has completed.
        _updateInvoker.FixedUpdate();
    }

    // 接口实现: ModuleOnGUISetting
    public Action ModuleOnGUISetting()
    {
        return _onGUI;
    }

    private void _onGUI()
    {
        if (_isTheWholeGameReady)
        {
            return;
        }
    }

    // 接口实现: ModuleDrawGizmosSetting
    public Action ModuleDrawGizmosSetting()
    {
        return _onDrawGizmos;
    }

    private void _onDrawGizmos()
    {
    }

    // 接口实现: UnInit
    public void UnInit()
    {
        // Cleared first so that the update, late-update and fixed-update delegates stop their
        // system work during teardown.
        _isTheWholeGameReady = false;
        GS_Debug.LogFormat(LogType.Warning, true, "UnInit: 开始删除");
        // 基础组件
        Singleton<MetaSDKUtil>.Instance.Uninit();
        WS_WorldStreamProxy.DisableLevelStreaming();
        DOTS_DotsAnimationProxy.OnLuaRelease();
        _clearRawImageDelegates();
        SingletonMonoBehaviour<RD_ShaderManager>.Instance.Uninit();
        Script.CSharp.Utility.HotFixManager.Release();
        RD_Utils.UnInit();
        Singleton<AudioManager>.Instance.Uninit();
        LC_WorldManager.Instance.UnLoadModel();
        DynamicAtlasManager.Instance.Uninit();
        CaptureBlurManager.Instance.Release();
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.NewResourceManager>.Instance.Uninit();
        LanguageMain.UnSetLanguageCb();
        GlobalEventManager.UnInit();
        Singleton<Obf_Ib>.Instance.Uninit();
        Singleton<HappyEngine.Runtime.Resource.PreLoadBundleManager>.Instance.Uninit();
        
        Singleton<RD_GfxManager>.Instance.Uninit();
        Singleton<CdnNetManager>.Instance.Uninit();
        Singleton<VersionManager>.Instance.Uninit();

        // 删除相关组件引用
        LC_CursorManager.Instance.RestoreCursor();

        // 依赖上述组件初始化相关
        SceneStaticModelManager.Instance.Uninit();

        // The cached Lua language callback is dropped along with the language registration removed
        // above.
        _languageFunc = null;
        UT_PrefabPoolManager.Instance.UnInit();
        MemoryBufferFactory.Instance.Uninit();
        
        Singleton<DORBENO.DORBENOManager>.Instance.Obf_rCA();

        GS_Debug.LogFormat(LogType.Warning, true, "卸载完成");
        // Log reception is unregistered only after the final message has been logged.
        GS_Debug.UnregisterLogMessageReceive();
        // Collecting again after WaitForPendingFinalizers also reclaims objects that were freed
        // only when their finalizers ran.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }

    // 接口实现: ApplicationFocus
    public Action<bool> ApplicationFocus()
    {
        return _onApplicationFocus;
    }

    /// <summary>
    /// The Lua OnApplicationFocus function is looked up lazily and cached; while the cache is null,
    /// each call looks it up again.
    /// </summary>
    private void _onApplicationFocus(bool hasFocus)
    {
        if (_onApplicationFocusDelegate is null)
        {
            XLua.LuaEnv mainController = LA_LuaManager.Instance.GetLuaEnv();
            // With no Lua environment, the method returns early, and the EasyTouch focus call
            // below is skipped as well.
            if (mainController is null)
                return;
            _onApplicationFocusDelegate = mainController.Global.Get<Action<bool>>("OnApplicationFocus");
        }

        if (_onApplicationFocusDelegate is not null)
            _onApplicationFocusDelegate.Invoke(hasFocus);

        // EasyTouch receives the focus state after the Lua callback.
        HedgehogTeam.EasyTouch.EasyTouch.Obf_IEC(hasFocus);
    }

    // 接口实现: ApplicationPause
    public Action<bool> ApplicationPause()
    {
        return _onApplicationPause;
    }

    /// <summary>
    /// Same lazy lookup and caching as focus, using the Lua OnApplicationPause function; nothing
    /// happens while there is no Lua environment.
    /// </summary>
    private void _onApplicationPause(bool pauseStatus)
    {
        if (_onApplicationPauseDelegate is null)
        {
            XLua.LuaEnv mainController = LA_LuaManager.Instance.GetLuaEnv();
            if (mainController is null)
                return;
            _onApplicationPauseDelegate = mainController.Global.Get<Action<bool>>("OnApplicationPause");
        }

        if (_onApplicationPauseDelegate is not null)
            _onApplicationPauseDelegate.Invoke(pauseStatus);
        
    }

    private void _onApplicationQuitCallback()
    {
    }

    // 应用退出回调
    public Action Obf_Iu()
    {
        // The callback handed out here has an empty body.
        return _onApplicationQuitCallback;
    }

    // 私有字段
    private List<Action> _tickSystems = new List<Action>(4);

    /// <summary>
    /// Filled by ModuleLateUpdateSetting; the list grows beyond its initial capacity as entries are
    /// added.
    /// </summary>
    private List<Action> _lateUpdateSystems = new List<Action>(1);

    /// <summary>
    /// Fills each of the five lists from one Lua global array, in the format described in
    /// _collectTableField; if there is no Lua environment, all five lists are left unchanged.
    /// </summary>
    private void _getStateIndexMappingName(List<string> identify, List<string> mapping, List<string> bind, List<string> textureIdentify, List<string> spritesIdentify)
    {
        XLua.LuaEnv controllerLuaTable = LA_LuaManager.Instance.GetLuaEnv();
        if (controllerLuaTable != null)
        {
            // 加载动作状态索引
            _collectTableField("StateIndexMappingName", identify, controllerLuaTable);
            // 加载特效状态索引
            _collectTableField("GfxIndexMappingName", mapping, controllerLuaTable);
            // 加载Bind点名称
            _collectTableField("BindIndexMappingName", bind, controllerLuaTable);
            // 加载Texture name
            _collectTableField("TextureIndexMappingName", textureIdentify, controllerLuaTable);
            // 加载Hud Sprite name
            _collectTableField("HudSpriteIndexMappingName", spritesIdentify, controllerLuaTable);
        }
    }

    private void _onUrpAssetLoaded(HappyEngine.Runtime.NewRuntimeSystem.ResHandle handle)
    {
        // If the asset is a URP asset, it is set both as the graphics default and as the pipeline
        // of the current quality level.
        var urpAsset = handle.Asset as UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset;
        if (urpAsset != null)
        {
            // 显式激活URP资产
            UnityEngine.Rendering.GraphicsSettings.renderPipelineAsset = urpAsset;
            QualitySettings.renderPipeline = urpAsset;
            UnityEngine.Debug.Log($"[Ro3StartupProcess] URP Asset loaded and applied: {urpAsset.name}");
        }
        else
        {
            UnityEngine.Debug.LogError($"[Ro3StartupProcess] Failed to load URP Asset: universalrp-mediumquality.asset");
        }
        // Start-up continues even if the URP asset failed to load; only an error is logged.
        _initDownloadManagerLateUpdate();
    }

    // 方法: _updateLanguage (private)
    private void _updateLanguage()
    {
        // Asset mapping and audio are switched to the current language before the Lua layer is
        // notified.
        Singleton<HappyEngine.Runtime.NewRuntimeSystem.AssetMetaMapper>.Instance.SetCurrentLanguage(LanguageMain.GetCurLanguage());
        Singleton<AudioManager>.Instance?.SetLanguage(LanguageMain.GetCurLanguage());
        if (_languageFunc is null)
        {
            XLua.LuaEnv mainController = LA_LuaManager.Instance.GetLuaEnv();
            // With no Lua environment, the method returns here, and the global event at the end is
            // not dispatched.
            if (mainController is null)
                return;
            _languageFunc = mainController.Global.Get<Action>("OnChangeLanguage");
        }
        if (_languageFunc is not null)
            _languageFunc.Invoke();

        // Other listeners are notified through global event 1 after the Lua OnChangeLanguage
        // callback has run.
        GlobalEventManager.DispatchEvent(GlobalEventManager.GetReuseArg(1));
    }

    private void _onGfxLodConfigLoaded(HappyEngine.Runtime.NewRuntimeSystem.ResHandle handle)
    {
        // A null handle is ignored without logging.
        if (handle is null)
            return;

        // A loaded asset of the wrong type is treated like a failed load: an error is logged and
        // no config is set.
        var asset = handle.Asset as RD_GfxLodConfig;
        if (asset != null)
        {
            Singleton<RD_GfxLodManager>.Instance.SetConfig(asset);
        }
        else
        {
            UnityEngine.Debug.LogError(
                $"[Ro3StartupProcess] Failed to load gfxlodconfig Asset: gfxlodconfig.asset");
        }
    }

    private void _onGfxLodOverrideTableLoaded(HappyEngine.Runtime.NewRuntimeSystem.ResHandle handle)
    {
        // Same handling as the LOD config callback: a null handle is ignored, and a wrong type
        // logs an error.
        if (handle is null)
            return;

        var asset = handle.Asset as RD_GfxLodOverrideTable;
        if (asset != null)
        {
            // Sets the override table separately from the base config, so the two loads may
            // complete in either order.
            Singleton<RD_GfxLodManager>.Instance.SetOverrideConfig(asset);
        }
        else
        {
            UnityEngine.Debug.LogError($"[Ro3StartupProcess] Failed to load gfxlodoverridetable Asset: gfxlodoverridetable.asset");
        }
    }
}
