using HUD.Font;
using UnityEngine;

/// <summary>
/// The HUD manager: the UI node and cameras it works with, the resource loader it was given, the
/// data assembly found under the HUD node, the global HUD scale, and the events raised when the
/// HUD is set up or torn down and when a font's atlas is rebuilt.
/// </summary>
public class HUD_DisplayMgr
{
    public static System.Action<BaseFont> FontRebuiltEvent;
    public static System.Action onHUDInit;
    public static System.Action onHUDUninit;

    private HUD_IResLoader m_kResLoader;
    private RectTransform m_kUIHUDNode;
    private Camera m_kMainCamera;
    private Camera m_kUICamera;
    private DataAssembly m_kDataAssembly;
    private bool m_bInited;
    private bool m_bCalcStarted;
    private bool m_bJumpWordCalcStarted;

    /// <summary>
    /// Scale of the HUD for the focused player's camera distance, set each frame.
    /// </summary>
    public float m_fGlobalScale = 1f;
    public float m_fCameraDistance;

    public void SetResLoader(HUD_IResLoader kLoader)
    {
        m_kResLoader = kLoader;
    }

    public HUD_IResLoader GetResLoader()
    {
        return m_kResLoader;
    }

    public void SetUIHUDNode(RectTransform kNode)
    {
        m_kUIHUDNode = kNode;
    }

    public void SetCameras(Camera kMainCamera, Camera kUICamera)
    {
        m_kMainCamera = kMainCamera;
        m_kUICamera = kUICamera;
    }

    public DataAssembly GetDataAssembly()
    {
        return m_kDataAssembly;
    }

    /// <summary>
    /// Takes the data assembly from the HUD node and raises onHUDInit. Without one the HUD stays
    /// down and an error is logged; a second Init does nothing.
    /// </summary>
    public void Init()
    {
        if (m_bInited)
            return;
        m_kDataAssembly = m_kUIHUDNode != null ? m_kUIHUDNode.GetComponentInChildren<DataAssembly>() : null;
        if (m_kDataAssembly == null)
        {
            MSingleton<MDebug>.singleton.AddErrorLog("HUD_DisplayMgr: no DataAssembly under the HUD node");
            return;
        }
        m_bInited = true;
        if (onHUDInit != null)
            onHUDInit();
    }

    public void Uninit()
    {
        if (!m_bInited)
            return;
        m_bInited = false;
        if (onHUDUninit != null)
            onHUDUninit();
        m_kDataAssembly = null;
    }

    public void SetHUDGlobalScale(float fScale, float fCameraDistance)
    {
        m_fGlobalScale = fScale;
        m_fCameraDistance = fCameraDistance;
    }

    /// <summary>
    /// The HUD's own mesh kinds (head bars, jump words) are not part of this code, so a frame's
    /// calculation has nothing to build: each finish only closes the start before it.
    /// </summary>
    public void StartCalcHUDMeshData()
    {
        m_bCalcStarted = m_bInited;
    }

    public void FinishCalcHUDMeshData()
    {
        m_bCalcStarted = false;
    }

    public void JumpWordStartCalcHUDMeshData()
    {
        m_bJumpWordCalcStarted = m_bInited;
    }

    public void JumpWordFinishCalcHUDMeshData()
    {
        m_bJumpWordCalcStarted = false;
    }
}
