/*
 * A scene-wide singleton MonoBehaviour that also runs in edit mode. It holds references to the
 * scene's root nodes, cameras, UI event system, reference canvas and video player, most of them
 * exported to Lua. It tracks the player transform in focus and passes it on to the pointer-shadow
 * and graphics-LOD managers. It owns an input-block flag with a single change handler, and offers
 * static ray queries. Init must run once before the UI volume and Cinemachine brain fields are
 * filled in. UnLoadUnNeedRes only acts after both SetPlayerTransform and SetSceneStreamManager
 * have been called.
 */
using System;
using Cinemachine;
using HappyEngine.Base;
using TMPro;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using XLua;
using Object = UnityEngine.Object;

[LuaWhiteList]
[ExecuteInEditMode]
[Hotfix(GenFlag.No)]
public partial class LC_WorldManager : SingletonMonoBehaviour<LC_WorldManager>
{
    [LuaExportWhiteList]
    public Transform m_kPoolNode;

    [LuaExportWhiteList]
    public Transform m_kUINode;

    [LuaExportWhiteList]
    public Transform m_kUIHUDNode;

    public RectTransform m_kUIHUDRect;

    [LuaExportWhiteList]
    public Transform m_kGfxNode;

    [LuaExportWhiteList]
    public Transform m_kAudioNode;

    [LuaExportWhiteList]
    public Camera m_kMainCamera;

    [LuaExportWhiteList]
    public Transform m_kMainCameraTr;

    [LuaExportWhiteList]
    public Camera m_kUICamera;

    [LuaExportWhiteList]
    public EventSystem m_kUIEventSystem;

    [LuaExportWhiteList]
    public Canvas m_kReferenceCanvas;

    [LuaExportWhiteList]
    public CanvasScaler m_kReferenceCanvasScaler;

    [HideInInspector]
    public Volume m_kUIVolume;

    /// <summary>
    /// Read-only view of the raw flag; only SetBlockInput changes it.
    /// </summary>
    public bool m_bBlockInput
    {
        get { return m_bBlockInputRaw; }
    }

    [LuaExportWhiteList]
    public VD_VideoPlayer m_kVideoPlayer;

    private bool m_bBlockInputRaw = false;

    private Transform m_kPlayerInFocus;

    public delegate void OnBlockInputChanged(bool bBlock);

    [HideInInspector]
    public CinemachineBrain m_kCinemachineBrain;

    [LuaExportWhiteList]
    public Camera m_kModelDisplayCamera;

    [LuaExportWhiteList]
    public Transform m_kModelDisplayNode;

    [HideInInspector]
    public RenderTexture m_kModelDisplayTexture;

    /// <summary>
    /// Zero means no model-display resource is held; UnLoadModel tests this before unloading.
    /// </summary>
    private int m_ModelDisplayResID = 0;

    [LuaExportWhiteList]
    public Transform m_kCursorDisplayNode;

    /// <summary>
    /// Makes Init idempotent: a second call logs and returns without repeating any setup.
    /// </summary>
    private bool m_bInited = false;

    private UM_SceneStreamManager m_kSceneStreamManager;

    private OnBlockInputChanged m_blockInputChangedAction;

    [LuaExportWhiteList]
    public void Init()
    {
        if (m_bInited)
        {
            Debug.Log("Repeat Init LC_WorldManager");
            return;
        }

        m_bInited = true;
        //initialize ui volume
        if (m_kUICamera != null)
            m_kUIVolume = m_kUICamera.GetComponent<Volume>();

        if (m_kModelDisplayCamera != null)
            m_kModelDisplayCamera.enabled = false;

        // The brain is looked up only if it was not already assigned. ManualUpdate stops the brain
        // advancing on its own, so camera motion depends on something calling its manual update;
        // blends still advance in LateUpdate.
        if (m_kCinemachineBrain == null)
            if (m_kMainCamera)
            {
                m_kCinemachineBrain = m_kMainCamera.GetComponent<CinemachineBrain>();
                m_kCinemachineBrain.m_UpdateMethod = CinemachineBrain.UpdateMethod.ManualUpdate;
                m_kCinemachineBrain.m_BlendUpdateMethod = CinemachineBrain.BrainUpdateMethod.LateUpdate;
            }
    }

    public Transform GetPlayerInFocus()
    {
        return m_kPlayerInFocus;
    }

    [LuaExportWhiteList]
    public void SetPlayerTransform(Transform player)
    {
        m_kPlayerInFocus = player;
        PointerShadowManager.Instance.SetPlayer(player);
        RD_GfxLodManager.Instance.SetPlayerTransform(player);
    }

    [LuaExportWhiteList]
    public void ClearPlayerTransform()
    {
        m_kPlayerInFocus = null;
        PointerShadowManager.Instance.SetPlayer(null);
        RD_GfxLodManager.Instance.SetPlayerTransform(m_kPlayerInFocus);
    }

    public void SetSceneStreamManager(UM_SceneStreamManager manager)
    {
        m_kSceneStreamManager = manager;
    }

    /// <summary>
    /// Keeps at most one handler. If one is already set, the new one replaces it instead of being
    /// added, so registering twice leaves only the second.
    /// </summary>
    public void TrySetBlockInput(Action<bool> act)
    {
        OnBlockInputChanged ac = act.Invoke;
        if (m_blockInputChangedAction != null)
        {
            m_blockInputChangedAction = ac;
            return;
        }

        m_blockInputChangedAction += ac;
    }

    [LuaExportWhiteList]
    public void SetBlockInput(bool bBlock)
    {
        // The trace warning, with a full stack trace, is written only when the value changes.
        // Repeated calls with the same value skip the log but still run the rest and notify the
        // handler.
        if (m_bBlockInputRaw != bBlock)
        {
            var inputManager = InputSystemManager.Instance;
            var userActive = inputManager != null && inputManager.userActive;
            Debug.LogWarning("[RecoveryInputTrace]" +
                             " kind=world-block" +
                             $" frame={Time.frameCount}" +
                             $" previousRaw={m_bBlockInputRaw}" +
                             $" requested={bBlock}" +
                             $" canHandle={userActive}" +
                             " caller=" + Environment.StackTrace);
        }
        // This reads the flag before the assignment below. CanHandleInput is false only when input
        // is not yet blocked and the user is active, so a pending event is skipped only when
        // blocking starts from the unblocked state.
        if (!CanHandleInput() && bBlock)
            InputSystemManager.Instance.SkipHandlingEvent();
        m_bBlockInputRaw = bBlock;
        if (m_blockInputChangedAction != null)
            m_blockInputChangedAction.Invoke(m_bBlockInputRaw);
    }

    [LuaExportWhiteList]
    public bool CanHandleInput()
    {
        // True when input is blocked or the user is inactive. For example, raw false and
        // userActive true gives false.
        return m_bBlockInputRaw || !InputSystemManager.Instance.userActive;
    }

    [LuaExportWhiteList]
    public static RaycastHit RaycastAll(Ray ray)
    {
        // Returns only the nearest hit on any layer at unlimited range. On a miss the default
        // RaycastHit comes back with a null collider, so callers must test the collider.
        Physics.Raycast(ray, out var hitInfo);
        return hitInfo;
    }

    [LuaExportWhiteList]
    public static RaycastHit RaycastAllWithGround(Ray ray)
    {
        // Same as RaycastAll, but only colliders in the ground layer mask are considered.
        Physics.Raycast(ray, out var hitInfo, float.PositiveInfinity, UT_Layer.MASK_GROUND);
        return hitInfo;
    }


    [LuaExportWhiteList]
    public void UnLoadUnNeedRes()
    {
        // Does nothing unless both the focused player and the stream manager are set. The manager
        // is checked with Unity's destroyed-object test.
        if (m_kPlayerInFocus != null)
            if (m_kSceneStreamManager)
            {
                m_kSceneStreamManager.ForceUnLoad(m_kPlayerInFocus);
            }
    }

    [LuaExportWhiteList]
    public void UnLoadModel()
    {
        // Clears the ID and the texture reference after unloading, so later calls do nothing until
        // a new ID is stored.
        if (m_ModelDisplayResID != 0)
        {
            UT_ResourceLoadManager.Instance.UnLoadUObjectByID(m_ModelDisplayResID);
            m_ModelDisplayResID = 0;
            m_kModelDisplayTexture = null;
        }
    }
}
