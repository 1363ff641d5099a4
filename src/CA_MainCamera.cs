/*
 * Drives the main camera's culling. Occlusion culling is switched off while this object's trigger
 * overlaps any collider. Single layers can be added to or removed from the culling mask, or the
 * serialized default can be restored, and a blend style is passed to the virtual camera node. It
 * also offers static field-of-view and ray/plane helpers, a ground-height probe and a debug
 * drawing of the view footprint. The Camera is fetched in Start; until then the mask methods do
 * nothing, and CheckIgnoreLayer returns false.
 */
using Cinemachine;
using Game.Camera;
using UnityEngine;

/// <summary>
/// Needs a CinemachineBrain on the same object; the Camera itself is looked up separately in Start
/// and may be null if none is attached.
/// </summary>
[RequireComponent(typeof(CinemachineBrain))]
public class CA_MainCamera : MonoBehaviour
{

    [SerializeField][Header("默认Layer设置")]
    public LayerMask DefaultLayerMask = CA_CameraLayer.HideAll;

    /// <summary>
    /// Optional; while null, SetCommonCameraBlendStyle does nothing.
    /// </summary>
    public CA_VirtualCameraNode m_VirtualCameraNode;

    private Camera Camera_Main;

    private const float DefaultGroundOffset = -50f;

    #region 遮挡检测

    /// <summary>
    /// Number of colliders currently inside the trigger. For example, enter, enter, exit leaves 1,
    /// so culling stays off.
    /// </summary>
    private int refOcclusionCount = 0;

    private void OnTriggerEnter(Collider other)
    {
        refOcclusionCount++;
        Camera_Main.useOcclusionCulling = false;
    }

    private void OnTriggerExit(Collider other)
    {
        refOcclusionCount--;
        // Uses <= so that an unmatched exit, which drives the count negative, still turns culling
        // back on.
        if(refOcclusionCount <= 0)
        {
            Camera_Main.useOcclusionCulling = true;
        }
    }

    #endregion

    void Start()
    {
        this.Camera_Main = this.GetComponent<Camera>();
    }

    /// <summary>
    /// Horizontal = 2·atan(tan(vertical/2)·a), with a as width over height; for example, 60° at a =
    /// 16/9 gives about 91.5°. The method below divides by a to reverse it.
    /// </summary>
    public static double ConvertFOV_Vertical2Horizon(double vertical, double a)
    {
        return 2.0 * Mathf.Rad2Deg * System.Math.Atan(System.Math.Tan(0.5 * vertical * Mathf.Deg2Rad) * a);
    }

    public static double ConvertFOV_Horizon2Vertical(double horizon, double a)
    {
        return 2.0 * Mathf.Rad2Deg * System.Math.Atan(System.Math.Tan(0.5 * horizon * Mathf.Deg2Rad) / a);
    }

    /// <summary>
    /// Steps t = (y − rayP.y)/rayD.y along the normalized direction. For example, from (0,10,0)
    /// along (0,−1,1) down to y = 0, t ≈ 14.14 and the hit is (0,0,10). A level ray makes rayD.y
    /// zero, so t becomes infinite or NaN.
    /// </summary>
    public static Vector3 GetIntersectWithHorizontalPlane(Vector3 rayP, Vector3 rayD, double y)
    {
        rayD.Normalize();
        var multi = (y - rayP.y) / rayD.y;
        return new Vector3(rayP.x + rayD.x * (float)multi, (float)y, rayP.z + rayD.z * (float)multi);
    }

    /// <summary>
    /// For one second, draws four blue corner rays aimed toward focusTransform. It also draws the
    /// magenta quadrilateral where those rays meet a plane 1.68 below the focus.
    /// </summary>
    private void DrawFocus(Transform focusTransform)
    {
        if (Camera_Main == null)
        {
            return;
        }

        // Uses a fixed 16:9 ratio rather than the camera's own aspect. Since dgV = dgH / aspect,
        // dgV equals tan(fov/2); for example, 60° gives dgH ≈ 1.026 and dgV ≈ 0.577.
        double aspect = 1280.0 / 720.0;
        var forward = (focusTransform.position - this.transform.position).normalized;
        var fovH = ConvertFOV_Vertical2Horizon(Camera_Main.fieldOfView, aspect);
        var dgH = System.Math.Tan((fovH * 0.5) * Mathf.Deg2Rad);
        var pRight = transform.position + forward + transform.right * (float)dgH;
        var dgV = dgH / aspect;
        var pUp = pRight + transform.up * (float)dgV;

        Debug.DrawLine(transform.position, (pUp - transform.position) * 100 + transform.position, Color.blue, 1f);
        var pDown = pUp - transform.up * (float)dgV * 2;
        Debug.DrawLine(transform.position, (pDown - transform.position) * 100 + transform.position, Color.blue, 1f);
        var pLeft = pUp - transform.right * (float)dgH * 2;
        Debug.DrawLine(transform.position, (pLeft - transform.position) * 100 + transform.position, Color.blue, 1f);
        var pLeftDown = transform.position + forward - transform.up * (float)dgV - transform.right * (float)dgH;
        Debug.DrawLine(transform.position, (pLeftDown - transform.position) * 100 + transform.position, Color.blue, 1f);

        // pUpI comes from the up-left ray, pLeftI from the down-right ray and pDownI from the
        // up-right ray. The lines below therefore go up-left, down-left, down-right, up-right
        // around the quad.
        var pUpI = GetIntersectWithHorizontalPlane(transform.position, pLeft - transform.position, focusTransform.position.y - 1.68);
        var pLeftDownI = GetIntersectWithHorizontalPlane(transform.position, pLeftDown - transform.position, focusTransform.position.y - 1.68);
        var pLeftI = GetIntersectWithHorizontalPlane(transform.position, pDown - transform.position, focusTransform.position.y - 1.68);
        var pDownI = GetIntersectWithHorizontalPlane(transform.position, pUp - transform.position, focusTransform.position.y - 1.68);

        Debug.DrawLine(pUpI, pLeftDownI, Color.magenta, 1f);
        Debug.DrawLine(pLeftDownI, pLeftI, Color.magenta, 1f);
        Debug.DrawLine(pLeftI, pDownI, Color.magenta, 1f);
        Debug.DrawLine(pDownI, pUpI, Color.magenta, 1f);
    }

    public float Distance2Ground(Transform fTransform)
    {
        if (null == fTransform)
        {
            return 0;
        }

        var dMaxHeight = -1000.0f;

        // Casts from 50 above this object straight down for 200 units, so hits from 50 above to
        // 150 below are seen. The result is the highest Ground hit plus 0.3, or −999.7 when
        // nothing is hit.
        var refInfo = Physics.RaycastAll(transform.position + new Vector3(0, 50, 0), new Vector3(0, -200, 0), 200);
        foreach (var refHit in refInfo)
        {
            if (refHit.transform.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                dMaxHeight = Mathf.Max(dMaxHeight, refHit.point.y);
            }
        }

        return dMaxHeight + 0.3f;
    }

    #region LayerMask
    /// <summary>
    /// 将 曝光 的LayerMask设置为默认
    /// </summary>
    public void SetLayerMaskDefault()
    {
        if(this.Camera_Main != null)
        {
            this.Camera_Main.cullingMask = this.DefaultLayerMask;
        }
    }

    /// <summary>
    /// 添加曝光层，譬如添加Label
    /// </summary>
    public void SetLayerMask2Show(int iLayer)
    {
        // C# uses only the low five bits of the shift count, so 32 would set layer 0.
        int iRefMask = (1 << iLayer);
        if (this.Camera_Main != null)
        {
            this.Camera_Main.cullingMask |= iRefMask;
        }
    }

    /// <summary>
    /// 从曝光层面移除
    /// </summary>
    public void SetLayerMask2Hide(int iLayer)
    {
        int iRefMask = (1 << iLayer);
        if (this.Camera_Main != null)
        {
            this.Camera_Main.cullingMask &= ~iRefMask;
        }
    }

    /// <summary>
    /// 指定对象是否被 主相机 忽略掉(未被曝光)
    /// </summary>
    public bool CheckIgnoreLayer(int iLayer)
    {
        int iRefMask = (1 << iLayer);
        // Returns false when there is no camera, so "not ignored" is reported before Start has
        // run. Layer 31 sets the sign bit, so the masked value is tested against zero, not <= 0.
        return (this.Camera_Main != null) && ((this.Camera_Main.cullingMask & iRefMask) == 0);
    }

    /// <summary>
    /// 指定对象是否IgnoreAll
    /// </summary>
    public bool CheckIgnoreAll()
    {
        // Uses CA_CameraLayer.IgnoreAll as a single layer index, with the same false result before
        // Start.
        return CheckIgnoreLayer(CA_CameraLayer.IgnoreAll);
    }

    /// <summary>
    /// 重置CullingMask
    /// </summary>
    public void ResetCullingMask()
    {
        if (this.Camera_Main != null)
        {
            this.Camera_Main.cullingMask = this.DefaultLayerMask;
        }
    }

    /// <summary>
    /// 设置镜头切换方式
    /// </summary>
    public void SetCommonCameraBlendStyle(CinemachineBlendDefinition.Style eStyle = CinemachineBlendDefinition.Style.Cut)
    {
        if (this.m_VirtualCameraNode != null)
        {
            this.m_VirtualCameraNode.SetCinemachineBlendStyle(eStyle);
        }
    }
    #endregion
}
