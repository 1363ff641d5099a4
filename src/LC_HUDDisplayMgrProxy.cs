/*
 * Connects the shared HUD display manager to this scene. It acts as the manager's resource loader,
 * serving reference-counted asset handles cached by path, and it drives the manager's per-frame
 * mesh work. Init wires the map object manager into the HUD init and uninit events, hands over the
 * UI node, cameras and loader, and then initialises the HUD. LateUpdate starts the HUD and
 * jump-word mesh calculations, and the before-render hook finishes them later in the same frame.
 */
using HappyEngine.Base;
using UnityEngine;

[LuaWhiteList()]
public class LC_HUDDisplayMgrProxy : SingletonMonoBehaviour<LC_HUDDisplayMgrProxy>, HUD_IResLoader
{
    private int m_frameCount;
    /// <summary>
    /// Each path maps to at most one handle, which all callers share until UnLoad removes it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, HUD_ResHandle> m_resHandleDic = new System.Collections.Generic.Dictionary<string, HUD_ResHandle>();

    [LuaExportWhiteList()]
    public override void Init()
    {
        // Both events are subscribed before HUD_DisplayMgr.Init runs, so they are in place for it.
        // The init handler configures the map object manager from the HUD's data assembly and then
        // initialises it.
        HUD_DisplayMgr.onHUDInit += () =>
        {
            DataAssembly dataAssembly = MSingleton<HUD_DisplayMgr>.singleton.GetDataAssembly();
            MSingleton<MapObjMgr>.singleton.Obf_Mh(dataAssembly.m_kMapConfigData as MapConfigData, dataAssembly.m_kMapSpriteMeshMaterial, dataAssembly.m_kMapBgMeshMaterial);
            MSingleton<MapObjMgr>.singleton.Init();
        };

        HUD_DisplayMgr.onHUDUninit += () =>
        {
            MSingleton<MapObjMgr>.singleton.Uninit();
        };

        MSingleton<HUD_DisplayMgr>.singleton.SetUIHUDNode(SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUIHUDNode as RectTransform);
        MSingleton<HUD_DisplayMgr>.singleton.SetCameras(SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera, SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kUICamera);

        // The manager requests its assets through this object's Load and UnLoad.
        MSingleton<HUD_DisplayMgr>.singleton.SetResLoader(this);
        MSingleton<HUD_DisplayMgr>.singleton.Init();
        // Finishing the mesh calculation is deferred to just before rendering; Uninit removes this
        // hook again.
        Application.onBeforeRender += OnBeforeRender;
        base.Init();
    }

    [LuaExportWhiteList()]
    public void Uninit()
    {
        Application.onBeforeRender -= OnBeforeRender;
        // Assigning null drops every subscriber, not only the ones added in Init.
        HUD_DisplayMgr.onHUDInit = null;
        HUD_DisplayMgr.onHUDUninit = null;
        MSingleton<HUD_DisplayMgr>.singleton.Uninit();
    }

    [LuaExportWhiteList()]
    public HUD_IResHandle Load(string dataLocation, System.Action<Object> callback)
    {
        HUD_ResHandle resHandle;
        // First request for a path: create a handle with count 1, store the callback and start the
        // asynchronous load.
        if (!m_resHandleDic.TryGetValue(dataLocation, out resHandle))
        {
            resHandle = new HUD_ResHandle();
            resHandle.DataLocation = dataLocation;
            m_resHandleDic.Add(dataLocation, resHandle);
            resHandle.callback += callback;
            resHandle.IncreaseRefCount();

            resHandle.ResID = UT_ResourceLoadManager.Instance.LoadUObjectAsync(dataLocation, (Object r) =>
            {
                // If every holder has already called UnLoad before the load finished, the asset is
                // released at once instead of being stored.
                if (resHandle.GetRefCount() == 0)
                {
                    UT_ResourceLoadManager.Instance.UnLoadUObjectByID(resHandle.ResID);
                    resHandle.ResID = -1;
                }
                else
                {
                    resHandle.Obj = r;
                    resHandle.IsLoaded = true;
                    if (resHandle.callback != null)
                    {
                        resHandle.callback(r);
                    }
                }
            });
        }
        else
        {
            // Repeat request: the count always rises. The callback runs at once if the asset is
            // ready; otherwise it joins the delegate invoked when loading completes.
            resHandle.IncreaseRefCount();
            if (resHandle.IsLoaded)
            {
                if (callback != null)
                {
                    callback(resHandle.Obj);
                }
            }
            else
            {
                if (callback != null)
                {
                    resHandle.callback += callback;
                }
            }
        }


        return resHandle;
    }

    [LuaExportWhiteList()]
    public void UnLoad(HUD_IResHandle handle)
    {
        HUD_ResHandle resHandle = handle as HUD_ResHandle;
        // The asset is unloaded only when the count reaches 0 and ResID is positive, and its entry
        // then leaves the cache so that a later Load loads it again; a count below 0 is logged as
        // unmatched load and unload calls.
        resHandle.DecreaseRefCount();
        if (resHandle.GetRefCount() < 0)
        {
            MSingleton<MDebug>.singleton.AddErrorLog("没有成对调用load unload");
        }
        if (resHandle.GetRefCount() <= 0 && resHandle.ResID > 0)
        {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(resHandle.ResID);
            resHandle.ResID = -1;
            m_resHandleDic.Remove(resHandle.DataLocation);
        }

    }


    /// <summary>
    /// The base teardown runs first, and Uninit then detaches the render hook and clears the HUD
    /// events.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Uninit();
    }

    public void UpdateHUDScale()
    {
        Camera mainCamera = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera;
        Transform playerTrans = SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();

        if (mainCamera == null || playerTrans == null)
            return;

        // Scale falls off as one over the camera-to-player distance.
        float distance = Vector3.Distance(mainCamera.transform.position, playerTrans.position);
        float pegScreenSizeScale = 1 / distance;

        //根据修正后摄像机fov,控制hud的大小以满足约定的显示大小
        float mainCameraFOV = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera.fieldOfView;
        float wantFOV = 20;
        // The fraction sin(10°)/sin(fov/2) keeps the on-screen size equal to what a 20° camera
        // would give. For example, distance 10 and fov 40 give 0.1 × 0.1736 / 0.3420 ≈ 0.051, and
        // at fov 20 the scale is just 1/distance.
        pegScreenSizeScale = pegScreenSizeScale * Mathf.Sin(wantFOV * 0.5f * Mathf.Deg2Rad) / Mathf.Sin(mainCameraFOV * 0.5f * Mathf.Deg2Rad);

        MSingleton<HUD_DisplayMgr>.singleton.SetHUDGlobalScale(pegScreenSizeScale, Vector3.Distance(playerTrans.position, mainCamera.transform.position));
    }

    public void OnLateUpdate()
    {
        m_frameCount = Time.frameCount;

        // Order matters: the scale is set before either mesh calculation starts, jump words start
        // before the helper's late update, and the main HUD starts last.
        UpdateHUDScale();
        JumpWordStartCalcHUDMeshData();
        HUD_Helper.HUDLateUpdate();
        StartCalcHUDMeshData();
    }

    /// <summary>
    /// Runs through Application.onBeforeRender, after LateUpdate and before the frame is drawn.
    /// </summary>
    public void OnBeforeRender()
    {
        OnPostLateUpdate();
    }

    /// <summary>
    /// Finishes in the same order the work was started: jump words first, then the main HUD, then
    /// the helper's post-update.
    /// </summary>
    public void OnPostLateUpdate()
    {
        JumpWordFinishCalcHUDMeshData();
        FinishCalcHUDMeshData();
        HUD_Helper.HUDPostLateUpdate();
    }

    public void StartCalcHUDMeshData()
    {
        MSingleton<HUD_DisplayMgr>.singleton.StartCalcHUDMeshData();
    }

    public void FinishCalcHUDMeshData()
    {
        MSingleton<HUD_DisplayMgr>.singleton.FinishCalcHUDMeshData();
    }

    public void JumpWordStartCalcHUDMeshData()
    {
        MSingleton<HUD_DisplayMgr>.singleton.JumpWordStartCalcHUDMeshData();
    }

    public void JumpWordFinishCalcHUDMeshData()
    {
        MSingleton<HUD_DisplayMgr>.singleton.JumpWordFinishCalcHUDMeshData();
    }
}
