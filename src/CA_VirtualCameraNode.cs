/*
 * Drives a set of Cinemachine virtual cameras through calls that take integer type and mode codes.
 * One camera is kept as the "active" one, and the untyped setters act on its Body
 * (FramingTransposer), lens, offset extension and Aim stage. Start caches the first Lua camera's
 * components and raises a list entry above the others by priority. SwitchVirtualCamera picks which
 * entry of the cameras list wins by priority. SwitchActiveCamera copies settings from one Lua
 * camera to the other and hands control over, so the brain blends between them. Calls that change
 * the follow target clear the follow lock, and LockFollow only takes effect while the camera
 * follows the movable follow-define transform.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;

public class CA_VirtualCameraNode : MonoBehaviour
{
    /// <summary>
    /// The brain whose custom blend list supplies the blend times edited by SwitchActiveCamera and
    /// whose default blend style SetCinemachineBlendStyle changes; it may be left null.
    /// </summary>
    public CinemachineBrain cinemachineBrain;
    /// <summary>
    /// Integer codes passed to SetAimMode and returned by GetAimMode: None = 0, Composer = 1, POV =
    /// 2, HardLookAt = 3, SameAsFollow = 4, DoNothing = 5.
    /// </summary>
    public enum VirtualCameraAimMode
    {
        None,
        Composer,
        POV,
        HardLookAt, // just straight-up look at, with no concern for composition
        SameAsFollow,
        DoNothing,
    }
    /// <summary>
    /// Integer codes for SwitchVirtualCamera; GetCamera maps each code n to cameras[n - 1], so
    /// VC_LUA (1) is cameras[0], VC_DEBUG (2) is cameras[1], and VC_NONE (0) has no camera.
    /// </summary>
    public enum enumVirtualCamera
    {
        VC_NONE,
        VC_LUA,
        VC_DEBUG,
    }

    /// <summary>
    /// Starts at VC_NONE so that the SwitchVirtualCamera(1) call in Start is not skipped as a
    /// repeat of the current type.
    /// </summary>
    private enumVirtualCamera _virtualCameraType = enumVirtualCamera.VC_NONE;
    /// <summary>
    /// Euler angles kept so the roll can be reapplied after switches; for VC_LUA they go on the
    /// root parent's local rotation, for other types on the chosen camera's lens PreRot.
    /// </summary>
    [SerializeField] private Vector3 m_fRoll = new Vector3();
    /// <summary>
    /// Optional; LockFollow and ResetFollowLock return early when it is unassigned.
    /// </summary>
    [SerializeField] private CA_LuaCameraFollowLock m_kLuaCameraFollowLock = null;

    public CinemachineVirtualCamera m_kLuaCamera;
    public CinemachineVirtualCamera m_kLuaCamera2;
    public Transform m_kLuaCameraRootParent;
    public Transform m_kLuaCameraFollowDefine;
    //        ^                  ^
    //        |--- Camera Root   |--- Define Follow Target

    public List<CinemachineVirtualCamera> cameras = new List<CinemachineVirtualCamera>();
    /// <summary>
    /// Priority given to every camera that is not chosen; Cinemachine lets the live camera with the
    /// highest priority drive the view, so the 10 versus 20 gap decides which camera is shown.
    /// </summary>
    readonly int _low = 10;
    readonly int _high = 20;

    /// <summary>
    /// The camera that the untyped setters and getters act on; set to m_kLuaCamera in Start and
    /// toggled between the two Lua cameras by SwitchActiveCamera.
    /// </summary>
    CinemachineVirtualCamera _activeCamera;
    /// <summary>
    /// Cached from _activeCamera and refreshed by SetActiveCamera; the setters that write through
    /// it do not check for null, so the active camera needs a FramingTransposer Body.
    /// </summary>
    CinemachineFramingTransposer _activeCameraFramingTransposer;
    CinemachineCameraOffset _cameraOffset;
    /// <summary>
    /// Holds the brain's custom blend array itself, not a copy, so writing a blend time through it
    /// changes what the brain uses for later blends.
    /// </summary>
    CinemachineBlenderSettings.CustomBlend[] blends;

    /// <summary>
    /// The caches are filled from m_kLuaCamera, so it must be assigned; then type 1 raises
    /// cameras[0] to the high priority and applies the stored roll to the root parent.
    /// </summary>
    public void Start()
    {
        _activeCamera = m_kLuaCamera;
        _activeCameraFramingTransposer = _activeCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        _cameraOffset = _activeCamera.transform.GetComponent<CinemachineCameraOffset>();
        SwitchVirtualCamera(1);
        if (cinemachineBrain != null && cinemachineBrain.m_CustomBlends != null)
        {
            // Stays null when there is no brain or no custom blend asset, and SwitchActiveCamera
            // then leaves blend times alone.
            blends = cinemachineBrain.m_CustomBlends.m_CustomBlends;
        }
    }

    /// <summary>
    /// Records the new type before looking up its camera, so a code with no camera, such as 0 or
    /// one past the list, is still stored while priorities stay as they were. Example: with two
    /// cameras, SwitchVirtualCamera(2) sets cameras[0] to 10 and cameras[1] to 20.
    /// </summary>
    public void SwitchVirtualCamera(int type)
    {
        enumVirtualCamera virtualType = (enumVirtualCamera)type; // Convert int to enum
        // Repeating the current type does nothing, so priorities and roll are not reapplied.
        if (virtualType == _virtualCameraType)
        {
            return;
        }

        _virtualCameraType = virtualType;
        CinemachineVirtualCamera aimCamera = GetCamera((int)virtualType);
        if (aimCamera != null)
        {
            // All listed cameras are lowered first and then the chosen one is raised, leaving only
            // it at the high priority among the list entries.
            foreach (var cam in cameras)
            {
                cam.Priority = _low;
            }
            aimCamera.Priority = _high;

            // Set the camera roll angle.
            if (virtualType == enumVirtualCamera.VC_LUA)
            {
                // The Lua camera's roll goes on its root parent transform rather than the lens,
                // the same place SetActiveCamera and SetRoll put it.
                m_kLuaCameraRootParent.localEulerAngles = m_fRoll;
            }
            else
            {
                aimCamera.m_Lens.PreRot = m_fRoll;
            }
        }
    }

    public enumVirtualCamera GetVirtualCameraType()
    {
        return _virtualCameraType;
    }

    public CinemachineVirtualCamera ActiveCamera
    {
        get
        {
            return _activeCamera;
        }
    }

    /// <summary>
    /// Toggles between m_kLuaCamera and m_kLuaCamera2. It clears the follow lock, then copies the
    /// current camera's follow, look-at, field of view, FramingTransposer settings and offset to
    /// the other camera. It sets the matching custom blend time and swaps priorities, so the brain
    /// blends to the copied camera. Both cameras need a FramingTransposer and a
    /// CinemachineCameraOffset, because the copy does not check for them.
    /// </summary>
    public void SwitchActiveCamera(float blendTime)
    {
        ResetFollowLock();
        if (_activeCamera == m_kLuaCamera)
        {
            ActiveCameraSwitchTo(m_kLuaCamera, m_kLuaCamera2);
            // Custom blend entry 0 gets the time for the switch to the second camera and entry 1
            // the time for the switch back; a missing entry leaves that blend time unchanged.
            if (blends != null && blends.Length > 0)
            {
                blends[0].m_Blend.m_Time = blendTime;
            }

            // SetActiveCamera runs before the priority swap, so cameras[0] and the caches already
            // point at the camera that is about to go live.
            SetActiveCamera(m_kLuaCamera2);
            m_kLuaCamera2.Priority = _high;
            m_kLuaCamera.Priority = _low;
        }
        else
        {
            ActiveCameraSwitchTo(m_kLuaCamera2, m_kLuaCamera);
            if (blends != null && blends.Length > 1)
            {
                blends[1].m_Blend.m_Time = blendTime;
            }
            SetActiveCamera(m_kLuaCamera);
            m_kLuaCamera.Priority = _high;
            m_kLuaCamera2.Priority = _low;
        }
    }

    public GameObject GetActiveCameraObject()
    {
        return _activeCamera.gameObject;
    }

    /// <summary>
    /// This and the other untyped setters write to the active camera only; after SwitchActiveCamera
    /// they affect the other Lua camera, whose settings were copied from the previous one.
    /// </summary>
    public void SetCameraDistance(float distance)
    {
        _activeCameraFramingTransposer.m_CameraDistance = distance;
    }

    public void SetCameraOffset(float offsetX, float offsetY, float offsetZ)
    {
        _cameraOffset.m_Offset = new Vector3(offsetX, offsetY, offsetZ);
    }

    public void SetTrackedObjectOffset(float x, float y, float z)
    {
        _activeCameraFramingTransposer.m_TrackedObjectOffset = new Vector3(x, y, z);
    }

    public void SetDamping(float xDamping, float yDamping, float zDamping)
    {
        _activeCameraFramingTransposer.m_XDamping = xDamping;
        _activeCameraFramingTransposer.m_YDamping = yDamping;
        _activeCameraFramingTransposer.m_ZDamping = zDamping;
    }

    public void SetUnlimitedSoftZone(bool isModified)
    {
        _activeCameraFramingTransposer.m_UnlimitedSoftZone = isModified;
    }

    public void SetFieldOfView(float fieldOfView)
    {
        _activeCamera.m_Lens.FieldOfView = fieldOfView;
    }

    public void SetClipPlanes(float nearClipPlane, float farClipPlane)
    {
        _activeCamera.m_Lens.NearClipPlane = nearClipPlane;
        _activeCamera.m_Lens.FarClipPlane = farClipPlane;
    }

    public void SetSoftZoneSize(float width, float height)
    {
        _activeCameraFramingTransposer.m_SoftZoneWidth = width;
        _activeCameraFramingTransposer.m_SoftZoneHeight = height;
    }

    /// <summary>
    /// Returns null when there is no active camera.
    /// </summary>
    public Transform GetFollowTarget()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.Follow;
        }

        return null;
    }

    public void SetFollowTarget(Transform target)
    {
        ResetFollowLock();

        if (_activeCamera != null)
        {
            _activeCamera.Follow = target;
        }
    }

    /// <summary>
    /// Moves the shared follow-define transform to the position and makes the active camera follow
    /// it; this is the only follow target that LockFollow accepts.
    /// </summary>
    public void SetFollowPosition(Vector3 targetPosition)
    {
        ResetFollowLock();

        if (_activeCamera != null)
        {
            m_kLuaCameraFollowDefine.position = targetPosition;
            _activeCamera.Follow = m_kLuaCameraFollowDefine;
        }
    }

    public void SetScreenPosition(float screenX, float screenY)
    {
        _activeCameraFramingTransposer.m_ScreenX = screenX;
        _activeCameraFramingTransposer.m_ScreenY = screenY;
    }

    /// <summary>
    /// Copies only the fields listed here; Aim-stage components such as a Composer or POV are not
    /// carried over to the other camera.
    /// </summary>
    void ActiveCameraSwitchTo(CinemachineVirtualCamera from, CinemachineVirtualCamera to)
    {
        to.Follow = from.Follow;
        to.LookAt = from.LookAt;
        to.m_Lens.FieldOfView = from.m_Lens.FieldOfView;

        CinemachineFramingTransposer targetTransposer = to.GetCinemachineComponent<CinemachineFramingTransposer>();
        CinemachineFramingTransposer sourceTransposer = from.GetCinemachineComponent<CinemachineFramingTransposer>();
        targetTransposer.m_CameraDistance = sourceTransposer.m_CameraDistance;
        targetTransposer.m_TrackedObjectOffset = sourceTransposer.m_TrackedObjectOffset;
        targetTransposer.m_XDamping = sourceTransposer.m_XDamping;
        targetTransposer.m_YDamping = sourceTransposer.m_YDamping;
        targetTransposer.m_ZDamping = sourceTransposer.m_ZDamping;
        targetTransposer.m_UnlimitedSoftZone = sourceTransposer.m_UnlimitedSoftZone;
        targetTransposer.m_SoftZoneWidth = sourceTransposer.m_SoftZoneWidth;
        targetTransposer.m_SoftZoneHeight = sourceTransposer.m_SoftZoneHeight;
        targetTransposer.m_ScreenX = sourceTransposer.m_ScreenX;
        targetTransposer.m_ScreenY = sourceTransposer.m_ScreenY;

        CinemachineCameraOffset targetOffset = to.transform.GetComponent<CinemachineCameraOffset>();
        CinemachineCameraOffset sourceOffset = from.transform.GetComponent<CinemachineCameraOffset>();
        targetOffset.m_Offset = sourceOffset.m_Offset;
    }

    /// <summary>
    /// Also overwrites cameras[0], so afterwards GetCamera(1) and the VC_LUA type refer to the new
    /// active camera; the list must already hold at least one entry.
    /// </summary>
    void SetActiveCamera(CinemachineVirtualCamera to)
    {
        _activeCamera = to;
        cameras[0] = to;
        _activeCameraFramingTransposer = _activeCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        _cameraOffset = _activeCamera.transform.GetComponent<CinemachineCameraOffset>();

        // The roll is reapplied to the root parent whatever the current virtual camera type is.
        m_kLuaCameraRootParent.localEulerAngles = m_fRoll; // Reapply the roll angle
    }

    /// <summary>
    /// Typed variants like this one reach a list entry through GetCamera, so they can change a
    /// camera that is not the active one; a type with no camera is ignored.
    /// </summary>
    public void SetCameraFollow(int type, Transform target)
    {
        ResetFollowLock();
        CinemachineVirtualCamera cm = GetCamera(type);
        if (cm)
        {
            cm.Follow = target;
        }
    }

    public void SetCameraLookAt(int type, Transform target)
    {
        CinemachineVirtualCamera cm = GetCamera(type);
        if (cm)
        {
            cm.LookAt = target;
        }
    }

    /// <summary>
    /// The roll is stored even when no camera matches the current type, so the next
    /// SwitchVirtualCamera or SetActiveCamera still applies it.
    /// </summary>
    public void SetRoll(Vector3 roll)
    {
        m_fRoll = roll;

        if (_virtualCameraType == enumVirtualCamera.VC_LUA)
        {
            m_kLuaCameraRootParent.localEulerAngles = m_fRoll;
        }
        else
        {
            CinemachineVirtualCamera aimCamera = GetCamera((int)_virtualCameraType);
            if (aimCamera)
            {
                aimCamera.m_Lens.PreRot = roll;
            }
        }
    }

    public void ClearCameraFollow(int type)
    {
        ResetFollowLock();
        CinemachineVirtualCamera cm = GetCamera(type);
        if (cm)
        {
            cm.Follow = null;
        }
    }

    public void ClearCameraLookAt(int type)
    {
        CinemachineVirtualCamera cm = GetCamera(type);
        if (cm)
        {
            cm.LookAt = null;
        }
    }

    /// <summary>
    /// dx and dy are offsets from the screen centre at 0.5: dx = 0.1 and dy = -0.2 give ScreenX 0.6
    /// and ScreenY 0.3. A missing camera or FramingTransposer is logged and nothing changes.
    /// </summary>
    public void SetCameraScreenOffset(int type, float dx, float dy)
    {
        CinemachineVirtualCamera targetCam = GetCamera(type);
        if (targetCam != null)
        {
            CinemachineFramingTransposer transposer = targetCam.GetCinemachineComponent<CinemachineFramingTransposer>();
            if (transposer != null)
            {
                transposer.m_ScreenX = 0.5f + dx;
                transposer.m_ScreenY = 0.5f + dy;
            }
            else
            {
                Debug.LogError($"[CamOffset] type={type} cm={targetCam.name} missing FramingTransposer");
            }
        }
        else
        {
            Debug.LogError($"[CamOffset] type={type} cm=null");
        }
    }

    public void SetCameraDistanceByType(int type, float distance)
    {
        CinemachineVirtualCamera targetCam = GetCamera(type);
        if (targetCam != null)
        {
            CinemachineFramingTransposer transposer = targetCam.GetCinemachineComponent<CinemachineFramingTransposer>();
            if (transposer != null)
            {
                transposer.m_CameraDistance = distance;
            }
        }
    }

    /// <summary>
    /// Returns 0 when no camera has that type.
    /// </summary>
    public float GetVerticalFieldOfView(int type) // fov在gpukit和unity上都是垂直fov
    {
        CinemachineVirtualCamera targetCam = GetCamera(type);
        if (targetCam != null)
        {
            return targetCam.m_Lens.FieldOfView;
        }
        return 0;
    }

    /// <summary>
    /// Converts the lens's vertical field of view using the lens aspect: 60 degrees vertical at
    /// aspect 16/9 gives 2·atan(tan 30° × 1.778) ≈ 91.5 degrees horizontal. Returns 0 when no
    /// camera has that type.
    /// </summary>
    public float GetHorizontalFieldOfView(int type)
    {
        CinemachineVirtualCamera targetCam = GetCamera(type);
        if (targetCam != null)
        {
            return Camera.VerticalToHorizontalFieldOfView(targetCam.m_Lens.FieldOfView, targetCam.m_Lens.Aspect);
        }
        return 0;
    }

    /// <summary>
    /// Type codes are one-based: type 1 returns cameras[0], while 0, negative values and values
    /// above the list count return null.
    /// </summary>
    public CinemachineVirtualCamera GetCamera(int type)
    {
        int i = type - 1;
        if (i >= 0 && i < cameras.Count)
        {
            return cameras[i];
        }
        return null;
    }

    public GameObject GetCameraObject(int type)
    {
        return GetCamera(type)?.gameObject;
    }

    public void SetLookAt(Transform target)
    {
        if (_activeCamera != null)
        {
            _activeCamera.LookAt = target;
        }
    }

    public void ClearLookAt()
    {
        if (_activeCamera != null)
        {
            _activeCamera.LookAt = null;
        }
    }

    public Transform GetLookAt()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.LookAt;
        }
        return null;
    }

    /// <summary>
    /// Adds the component to the active camera's pipeline and returns it, or returns null when
    /// there is no active camera.
    /// </summary>
    public CinemachineComposer AddComposer()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.AddCinemachineComponent<CinemachineComposer>();
        }
        return null;
    }

    public CinemachineComposer GetComposer()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.GetCinemachineComponent<CinemachineComposer>();
        }
        return null;
    }

    /// <summary>
    /// Requires a Composer on the active camera, added through AddComposer or SetAimMode(1);
    /// otherwise it logs an error and changes nothing.
    /// </summary>
    public void SetComposerTrackedObjectOffset(float x, float y, float z)
    {
        CinemachineComposer component = GetComposer();
        if (component == null)
        {
            Debug.LogError($"Lua Virtual Camera does not have a Composer component. Please add one first.");
            return;
        }
        component.m_TrackedObjectOffset = new Vector3(x, y, z);
    }

    public void SetComposerScreenPosition(float x, float y)
    {
        CinemachineComposer component = GetComposer();
        if (component == null)
        {
            Debug.LogError("Lua Virtual Camera does not have a Composer component. Please add one first.");
            return;
        }
        component.m_ScreenX = x;
        component.m_ScreenY = y;
    }

    public void SetComposerDamping(float x, float y)
    {
        CinemachineComposer component = GetComposer();
        if (component == null)
        {
            Debug.LogError("Lua Virtual Camera does not have a Composer component. Please add one first.");
            return;
        }
        component.m_HorizontalDamping = x;
        component.m_VerticalDamping = y;
    }

    public CinemachinePOV AddPOV()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.AddCinemachineComponent<CinemachinePOV>();
        }
        return null;
    }

    public CinemachinePOV GetPOV()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.GetCinemachineComponent<CinemachinePOV>();
        }
        return null;
    }

    public CinemachineHardLookAt AddHardLookAt()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.AddCinemachineComponent<CinemachineHardLookAt>();
        }
        return null;
    }

    public CinemachineHardLookAt GetHardLookAt()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.GetCinemachineComponent<CinemachineHardLookAt>();
        }
        return null;
    }

    /// <summary>
    /// Removes whatever Aim-stage component the active camera has, leaving that stage empty; unlike
    /// RemoveAimComponent it warns about unknown Aim types and logs the mode change.
    /// </summary>
    public void SetAimSameAsFollow()
    {
        if (_activeCamera != null)
        {
            CinemachineComponentBase component = _activeCamera.GetCinemachineComponent(CinemachineCore.Stage.Aim);
            if (component != null)
            {
                if (component is CinemachineComposer)
                {
                    _activeCamera.DestroyCinemachineComponent<CinemachineComposer>();
                }
                else if (component is CinemachinePOV)
                {
                    _activeCamera.DestroyCinemachineComponent<CinemachinePOV>();
                }
                else if (component is CinemachineHardLookAt)
                {
                    _activeCamera.DestroyCinemachineComponent<CinemachineHardLookAt>();
                }
                else
                {
                    Debug.LogWarning($"Unknown Aim component type: {component.GetType().Name}, attempting to destroy");
                    // Types without a typed destroy call are disabled first and then destroyed
                    // immediately rather than at the end of the frame.
                    component.enabled = false;
                    DestroyImmediate(component);
                }
            }

            Debug.Log("Lua Virtual Camera Aim set to SameAsFollow mode");
        }
    }

    /// <summary>
    /// Casts the code to VirtualCameraAimMode and returns true when the mode was applied. None (0)
    /// and any code outside 1–5 reach the default branch and return false, and an exception thrown
    /// while changing components is logged and also returns false.
    /// </summary>
    public bool SetAimMode(int aimMode)
    {
        if (_activeCamera == null)
        {
            Debug.LogError("Active Lua Camera is null");
            return false;
        }
        try
        {
            VirtualCameraAimMode mode = (VirtualCameraAimMode)aimMode;
            switch (mode)
            {
                case VirtualCameraAimMode.Composer:
                    AddComposer();
                    Debug.Log("Lua Virtual Camera Aim set to Composer mode");
                    return true;
                case VirtualCameraAimMode.POV:
                    AddPOV();
                    Debug.Log("Lua Virtual Camera Aim set to POV mode");
                    return true;
                case VirtualCameraAimMode.HardLookAt:
                    AddHardLookAt();
                    Debug.Log("Lua Virtual Camera Aim set to HardLookAt mode");
                    return true;
                case VirtualCameraAimMode.SameAsFollow:
                    SetAimSameAsFollow();
                    return true;
                // The default label comes before DoNothing, but C# matches case labels by value,
                // so code 5 still reaches the DoNothing branch.
                default:
                    Debug.LogError($"Unknown Aim mode = {mode}! Valid modes: Composer, POV, HardLookAt, SameAsFollow, DoNothing");
                    return false;
                case VirtualCameraAimMode.DoNothing:
                    SetAimDoNothing();
                    Debug.Log("Lua Virtual Camera Aim set to DoNothing mode - removed all Aim components");
                    return true;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Failed to set Aim mode = {aimMode} Error = {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Reports the mode from the Aim-stage component actually present. An empty Aim stage reads as
    /// DoNothing (5), so after SetAimMode(4) this returns 5, not 4. An unrecognised component gives
    /// None (0), as does a missing active camera.
    /// </summary>
    public int GetAimMode()
    {
        if (_activeCamera == null)
        {
            return 0;
        }

        CinemachineComponentBase existingAimComponent = _activeCamera.GetCinemachineComponent(CinemachineCore.Stage.Aim);
        if (existingAimComponent == null)
        {
            return (int)VirtualCameraAimMode.DoNothing;
        }
        else if (existingAimComponent is CinemachineComposer)
        {
            return (int)VirtualCameraAimMode.Composer;
        }
        else if (existingAimComponent is CinemachinePOV)
        {
            return (int)VirtualCameraAimMode.POV;
        }
        else if (existingAimComponent is CinemachineHardLookAt)
        {
            return (int)VirtualCameraAimMode.HardLookAt;
        }

        return (int)VirtualCameraAimMode.None;
    }

    /// <summary>
    /// Logs and returns when there is no active camera; with no Aim component present it does
    /// nothing.
    /// </summary>
    public void RemoveAimComponent()
    {
        if (_activeCamera == null)
        {
            Debug.LogError("Active Lua Camera is null");
            return;
        }

        CinemachineComponentBase existingAimComponent = _activeCamera.GetCinemachineComponent(CinemachineCore.Stage.Aim);
        if (existingAimComponent != null)
        {
            if (existingAimComponent is CinemachineComposer)
            {
                _activeCamera.DestroyCinemachineComponent<CinemachineComposer>();
            }
            else if (existingAimComponent is CinemachinePOV)
            {
                _activeCamera.DestroyCinemachineComponent<CinemachinePOV>();
            }
            else if (existingAimComponent is CinemachineHardLookAt)
            {
                _activeCamera.DestroyCinemachineComponent<CinemachineHardLookAt>();
            }
            else
            {
                existingAimComponent.enabled = false;
                DestroyImmediate(existingAimComponent);
            }
        }
    }

    // Compatibility method - DoNothing mode actually removes all Aim components
    void SetAimDoNothing()
    {
        RemoveAimComponent();
    }

    public CinemachineFramingTransposer GetFramingTransposer()
    {
        if (_activeCamera != null)
        {
            return _activeCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        }
        return null;
    }

    public void SetBodyTrackedObjectOffset(float x, float y, float z)
    {
        CinemachineFramingTransposer transposer = GetFramingTransposer();
        if (transposer == null)
        {
            Debug.LogError($"Lua Virtual Camera does not have a FramingTransposer (Body) component.");
            return;
        }

        transposer.m_TrackedObjectOffset = new Vector3(x, y, z);
        Debug.Log($"Set Body TrackedObjectOffset to ({x}, {y}, {z})");
    }

    public Vector3 GetBodyTrackedObjectOffset()
    {
        CinemachineFramingTransposer transposer = GetFramingTransposer();
        if (transposer == null)
        {
            Debug.LogError($"Lua Virtual Camera does not have a FramingTransposer (Body) component.");
            return Vector3.zero;
        }

        return transposer.m_TrackedObjectOffset;
    }

    /// <summary>
    /// Does nothing without a lock component or an active camera. If the active camera follows
    /// anything other than m_kLuaCameraFollowDefine, the lock is cleared instead, so
    /// SetFollowPosition has to come first. Otherwise the lock gets the axes to lock, the offsets,
    /// the object and the active camera's transform.
    /// </summary>
    public void LockFollow(Transform followGobject, bool lockX, bool lockY, bool lockZ, float offsetX, float offsetY, float offsetZ)
    {
        if (m_kLuaCameraFollowLock == null || _activeCamera == null)
        {
            return;
        }

        if (GetFollowTarget() != m_kLuaCameraFollowDefine)
        {
            ResetFollowLock();
            return;
        }

        m_kLuaCameraFollowLock.SetFollowAxis(lockX, lockY, lockZ);
        m_kLuaCameraFollowLock.SetFollowDistance(offsetX, offsetY, offsetZ);
        m_kLuaCameraFollowLock.SetTarget(followGobject, _activeCamera.transform);
    }

    /// <summary>
    /// Puts the lock back to no target, no locked axes and zero offset; it runs before each follow
    /// change and camera switch, so a lock set for one follow target does not carry over.
    /// </summary>
    public void ResetFollowLock()
    {
        if (m_kLuaCameraFollowLock == null)
        {
            return;
        }
        m_kLuaCameraFollowLock.SetTarget(null, null);
        m_kLuaCameraFollowLock.SetFollowAxis(false, false, false);
        m_kLuaCameraFollowLock.SetFollowDistance(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Changes only the brain's default blend; transitions covered by a custom blend entry keep
    /// that entry's style.
    /// </summary>
    public void SetCinemachineBlendStyle(CinemachineBlendDefinition.Style style) // 改变切换动画类型
    {
        if (cinemachineBrain != null)
        {
            cinemachineBrain.m_DefaultBlend.m_Style = style; // 包括Hard, EaseInOut, Linear, Round, EaseIn, EaseOut, Custom
        }
    }

}
