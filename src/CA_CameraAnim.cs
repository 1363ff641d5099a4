/*
 * Plays an animated Cinemachine virtual camera for a set time. Activation puts the camera at its
 * born pose and raises its priority above the node's active camera. It also sets the main brain's
 * default blend to ease-in-out over the in-blend time. Update advances a clock, drops the priority
 * to 0 when the out-blend window starts, and calls Finish when the total time is reached. Finish
 * restores the cached blend, fires the completion callback once and returns the object to the
 * prefab pool by its resource id.
 */
using Cinemachine;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;

public class CA_CameraAnim : MonoBehaviour
{
    public CinemachineVirtualCamera m_kCamera;
    public Vector3 m_vBornPos = Vector3.zero;
    public Vector3 m_vBornRot = Vector3.zero;
    public float m_fPlaySpeed = 1.0f;
    public float m_fInBlendTime = 1.0f;
    public float m_fOutBlendTime = 1.0f;
    public float m_fTotalTime = 1.0f;
    public Animator m_kAnimator;

    float m_fCurrentTime = 0f;
    long m_iResID = 0;
    System.Action m_kCompleteCb = null;

    CA_VirtualCameraNode m_kVirtualCameraNode;

    CinemachineBrain m_kCameraBrain;
    float m_fCameraCacheBlendTime;
    CinemachineBlendDefinition.Style m_kCameraCacheBlendStyle;

    void InitCamera()
    {
        if (m_kCamera == null || m_kAnimator == null)
            return;

        m_fCurrentTime = 0.0f;

        SetPosition(m_vBornPos);
        SetRotation(m_vBornRot);

        m_kAnimator.speed = m_fPlaySpeed;

        if (m_kVirtualCameraNode != null && Camera.main != null)
        {
            int kPriority = m_kCamera.Priority;
            CinemachineVirtualCamera kPreCamera = m_kVirtualCameraNode.ActiveCamera;

            // The camera keeps its own priority if that already beats the active camera; otherwise
            // it takes one above it. For example, own 10 against active 15 gives 16.
            if (kPreCamera != null)
                kPriority = kPriority > kPreCamera.Priority ? kPriority : (kPreCamera.Priority + 1);

            // Cached before being overwritten so Finish can restore them; Awake and ActiveCamera
            // both run this, so only the first run of an activation caches.
            if (m_kCameraBrain == null)
            {
                m_kCameraBrain = Camera.main.GetComponent<CinemachineBrain>();
                m_fCameraCacheBlendTime = m_kCameraBrain.m_DefaultBlend.m_Time;
                m_kCameraCacheBlendStyle = m_kCameraBrain.m_DefaultBlend.m_Style;
            }

            m_kCameraBrain.m_DefaultBlend.m_Time = m_fInBlendTime;
            m_kCameraBrain.m_DefaultBlend.m_Style = CinemachineBlendDefinition.Style.EaseInOut;

            m_kCamera.Priority = kPriority;
        }
    }

    void Awake()
    {
        if (m_kCamera == null)
            m_kCamera = GetComponent<CinemachineVirtualCamera>();

        if (m_kAnimator == null)
            m_kAnimator = GetComponent<Animator>();

        if (m_kVirtualCameraNode == null && Camera.main != null)
        {
            CA_MainCamera kMainCamera = Camera.main.GetComponent<CA_MainCamera>();
            if (kMainCamera != null)
            {
                m_kVirtualCameraNode = kMainCamera.m_VirtualCameraNode;
            }
        }

        // The animator stays off from here until PlayAnim turns it on, so the clip does not start
        // from Awake.
        if (m_kAnimator != null)
            m_kAnimator.enabled = false;

        InitCamera();
    }

    void Update()
    {
        if (m_kCamera == null)
            return;

        if (m_fTotalTime < 0)
            return;

        m_fCurrentTime += Time.deltaTime;

        // The out blend starts at total minus out time: with a total of 5 and an out time of 1,
        // the priority drops at a clock of 4. The brain's blend time switches to 1, so the return
        // blends over that last second.
        if (m_fOutBlendTime > 0.0f && m_fCurrentTime >= (m_fTotalTime - m_fOutBlendTime))
        {
            // The priority check makes this branch run once per activation rather than on every
            // remaining frame.
            if (m_kCamera.Priority > 0)
            {
                m_kCamera.Priority = 0;
                if (m_kCameraBrain != null)
                    m_kCameraBrain.m_DefaultBlend.m_Time = m_fOutBlendTime;
            }
        }

        if (m_fTotalTime <= m_fCurrentTime)
        {
            Finish();
        }
    }

    public void ActiveCamera(long iResID, float fTotalTime, System.Action kCompleteCb = null)
    {
        if (m_kCamera == null)
            m_kCamera = GetComponent<CinemachineVirtualCamera>();

        if (m_kAnimator == null)
            m_kAnimator = GetComponent<Animator>();

        m_iResID = iResID;
        m_fTotalTime = fTotalTime;
        m_kCompleteCb = kCompleteCb;

        // Finish still runs on failure, so the callback fires and the pool entry is released.
        if (m_kCamera == null || m_kAnimator == null)
        {
            GS_Debug.LogError($"ActiveCamera is fail, vcamera is {(m_kCamera == null).ToString()} ,Animator is {(m_kAnimator == null).ToString()}  ,name :{this.transform.name}");
            Finish();
            return;
        }

        InitCamera();
        PlayAnim();
    }

    public void SetPosition(Vector3 kPos)
    {
        if (m_kCamera == null)
            return;

        m_kCamera.transform.position = kPos;
    }

    public void SetRotation(Vector3 kRot)
    {
        if (m_kCamera == null)
            return;

        m_kCamera.transform.eulerAngles = kRot;
    }

    public void SetLookAt(long iUnitID)
    {
        if (m_kCamera == null)
            return;

        UnitInfo kLookAt = RD_Utils.GetUnitInfo(iUnitID);

        // A null kTransform leaves the current LookAt unchanged.
        if (kLookAt.kTransform != null)
            m_kCamera.LookAt = kLookAt.kTransform;
    }

    public void SetFollow(long iUnitID)
    {
        if (m_kCamera == null)
            return;

        UnitInfo kFollow = RD_Utils.GetUnitInfo(iUnitID);

        if (kFollow.kTransform != null)
            m_kCamera.Follow = kFollow.kTransform;
    }

    public void PlayAnim()
    {
        if (m_kAnimator == null)
            return;

        m_kAnimator.enabled = true;
    }

    public void Finish()
    {
        if (m_kCameraBrain != null)
        {
            m_kCameraBrain.m_DefaultBlend.m_Style = m_kCameraCacheBlendStyle;
            m_kCameraBrain.m_DefaultBlend.m_Time = m_fCameraCacheBlendTime;
            // Clearing the brain lets the next InitCamera cache the blend defaults again.
            m_kCameraBrain = null;
        }

        if (m_kCompleteCb != null)
        {
            m_kCompleteCb.Invoke();
            m_kCompleteCb = null;
        }

        // Only positive ids are returned to the pool, so a camera activated with id 0 stays where
        // it is.
        if (m_iResID > 0)
        {
            SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.DeallocByID(SD_PoolObjectType.ANIM_VIRTUAL_CAMERA, m_iResID, true);
        }
        m_iResID = 0;
        // A negative total stops Update's clock, so Finish runs once per activation.
        m_fTotalTime = -1;
    }
}
