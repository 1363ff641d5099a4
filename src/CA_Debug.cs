/*
 * Serves as a debug companion for a virtual camera. On start it copies the pose of the sibling
 * "Lua" camera and stores that camera's FOV converted to horizontal at 16:9, then disables itself.
 * While enabled, each frame it looks for one object tagged "Main Player" to aim at and recomputes
 * the vertical FOV from the horizontal one. Most of the other public fields and actions are only
 * stored by this class and not read by it. CA_DebugCfg holds one named set of pitch, yaw and
 * offsets.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;

public class CA_Debug : MonoBehaviour
{
    [HideInInspector]
    public double HorizontalFov = 1;

    [HideInInspector]
    public double VerticalFov = 1;

    [HideInInspector]
    public Transform targetTransform;

    [HideInInspector]
    public string cameraStatus = "";

    [HideInInspector]
    public bool _bNeedWriteToCs = true;

    [HideInInspector]
    public string _sCurrentStates = "";

    [HideInInspector]
    public List<string> cameraCfgNames = new List<string>();

    public System.Action<CA_DebugCfg> saveCfg;

    public System.Action queryCurrentDistance;

    [HideInInspector]
    public int _iId;

    [HideInInspector]
    public int _iControllerType;

    public int _iFocusType;
    public float _fDistance;

    [HideInInspector]
    public float _fNowDistance;

    [HideInInspector]
    public float _fDeltaXZ;
    [HideInInspector]
    public float _fDeltaY;

    public float _fPitch;
    public float _fYaw;
    public float _fPitchMax;
    public float _fPitchMin;
    public float _fYawMax;
    public float _fYawMin;
    public float _fFov;

    public float _fMoveSpeed;
    public float _fAutoSpeed;
    public float _fDragSpeed;
    public float _fRotateSpeed;
    public float _fInertia;
    public float _fZoomSpeed;

    [HideInInspector]
    public float _fZoomRangeL;

    [HideInInspector]
    public float _fZoomRangeR;

    public float _fZoomInLimit;
    public float _fZoomOutLimit;

    public int _iLockTargetRot;

    [HideInInspector]
    public System.Action applyExcelParameter;

    [HideInInspector]
    public System.Action<string> loadCfg;

    void Start()
    {
        PinToLuaCamera();
        // Disabling the component stops Update, so the target search and FOV conversion run only
        // after something enables it again.
        this.enabled = false;
    }

    void Update()
    {
        if (targetTransform == null)
        {
            FindLookatTarget();
        }

        // This runs every frame, so a change to HorizontalFov shows up as the matching vertical
        // value for a 16:9 view.
        this.VerticalFov = CA_MainCamera.ConvertFOV_Horizon2Vertical(HorizontalFov, (16.0/9.0));
    }

    public void SetCameraCfgNames(List<string> cfgList)
    {
        // The items are copied into the existing list rather than keeping the caller's list, so
        // later changes to cfgList do not carry over.
        cameraCfgNames.Clear();
        foreach (string item in cfgList)
        {
            cameraCfgNames.Add(item);
        }
    }

    public void PinToLuaCamera()
    {
        Transform luaCameraTrans = transform.parent.Find("Lua");
        if (luaCameraTrans != null)
        {
            transform.position = luaCameraTrans.transform.position;
            transform.rotation = luaCameraTrans.transform.rotation;
            var luaCamera = luaCameraTrans.GetComponent<CinemachineVirtualCamera>();
            float luaCameraFov = luaCamera.m_Lens.FieldOfView;
            // The lens FieldOfView is passed through CA_MainCamera.ConvertFOV_Vertical2Horizon at 16:9 before being
            // stored.
            HorizontalFov = CA_MainCamera.ConvertFOV_Vertical2Horizon(luaCameraFov, 16d / 9d);
            Debug.Log("Pin to Lua Camera");
        }
    }

    public void FindLookatTarget()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Main Player");
        // Zero or several tagged players both end the search, and it retries next frame because
        // targetTransform stays null.
        if (players.Length != 1)
            return;

        if (players[0].transform.childCount <= 0)
            return;

        // The Lookat child is searched for only under the player's first child, not under the
        // player itself.
        Transform lookat = players[0].transform.GetChild(0)?.Find("Lookat");
        if (lookat == null)
        {
            Debug.Log("Cant Find Lookat under Player");
            return;
        }

        CinemachineVirtualCamera debugCamera = this.GetComponent<CinemachineVirtualCamera>();
        if (debugCamera != null && lookat != null)
        {
            debugCamera.LookAt = lookat;
            targetTransform = lookat;
            Debug.Log("Start Lookat");
        }
    }
}

public class CA_DebugCfg
{
    public string name;
    public float Pitch;
    public float Yaw;
    public float DeltaXZ;
    public float DeltaY;
}
