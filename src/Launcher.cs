/*
 * A boot MonoBehaviour. Awake sets up logging, the game version handler, the version manager and
 * the default language, and turns off the rendering debug UI. Start marks updates as skipped and
 * starts the resource manager. When the manager reports init done, the gfx config and the URP
 * asset load; GameMain.unity is requested only inside the URP callback, so the scene loads after
 * the pipeline is set. Update ticks the resource manager and the downloader each frame.
 * PatchPipelineFunc runs a patch pipeline whose completion restarts resource init.
 */
using System.Collections;
using HappyEngine;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using Script.CSharp.SDK;
using UnityEngine;

public partial class Launcher : MonoBehaviour
{
    private void Awake()
    {
        GS_Debug.InitLogging(true, true, Get.InnerText);
        GameVersionProxy.SetImplementHandler(new GameVersion());
        
        LC_VersionManager.Instance.Init();
        LanguageMain.SetLanguage(AppConst.DefaultLanguage);
        
        // 在启动阶段禁用 Rendering Debug UI
        UnityEngine.Rendering.DebugManager.instance.enableRuntimeUI = false;
    }

    private void Start()
    {
        LauncherConfig.SkipUpdate = true;
        StartCoroutine(InitResourceMgr());
    }

    private IEnumerator InitResourceMgr()
    {
        // The handler is assigned before Init at the end of this method, so it is in place
        // whenever init reports back.
        NewResourceManager.Instance.OnInitRetCallback = (res) =>
        {
            NewResourceManager.Instance.AsyncLoadAsset("gfxassetconfig.asset", a =>
            {
                UT_PrefabPoolManager.Instance.rdGfxConfig = a.Asset as RD_GfxAssetConfig;
            });

            // 异步加载 URP 渲染管线 Asset 并设置为全局配置
            NewResourceManager.Instance.AsyncLoadAsset("universalrp-mediumquality.asset", (a) =>
            {
                var urpAsset = a.Asset as UnityEngine.Rendering.Universal.UniversalRenderPipelineAsset;
                if (urpAsset != null)
                {
                    // The asset is set on both the global graphics settings and the current
                    // quality level.
                    UnityEngine.Rendering.GraphicsSettings.renderPipelineAsset = urpAsset;
                    UnityEngine.QualitySettings.renderPipeline = urpAsset;
                    UnityEngine.Debug.Log($"[Ro3StartupProcess] URP Asset loaded and applied: {urpAsset.name}");
                }
                else
                {
                    UnityEngine.Debug.LogError("[Ro3StartupProcess] Failed to load URP Asset: universalrp-mediumquality.asset");
                }
                
                // The scene is requested even when the URP asset failed to load.
                NewResourceManager.Instance.AsyncLoadAsset("GameMain.unity");
            });
        };

        NewResourceManager.Instance.Init();
        // The coroutine only yields one frame; the rest of the startup runs through callbacks.
        yield return null;
    }

    private void Update()
    {
        NewResourceManager.Instance.Update(UnityEngine.Time.deltaTime);
        LauncherDownloader.Instance.Update();
    }
    
    private void OnApplicationQuit ()
    {
        LauncherDownloader.Instance.OnApplicationQuit();
    }

    /// <summary>
    /// Ignores the result and error code and restarts resource init, which reassigns the init
    /// callback.
    /// </summary>
    void OnInitRetFunc(bool result, AbortPipelineErrorCode errorCode)
    {
        StartCoroutine(InitResourceMgr());
    }

    void PatchPipelineFunc(bool flag)
    {
        var pipeline = new LauncherPatchPipeline();
        pipeline.CoroutineProxy = this;
        // Sets the "use_gm" build flag and passes the SDK user and device ids to the CDN manager
        // before the pipeline starts.
        LauncherConfig.UpdateBuildConfig("use_gm", "true");
        
        CdnUrlManager.Instance.SetUserId(MetaSDKUtil.Instance.GetUserID());
        CdnUrlManager.Instance.SetDeviceId(MetaSDKUtil.Instance.GetDeviceId());

        pipeline.Start(OnInitRetFunc);
    }
}
