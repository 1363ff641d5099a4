/*
 * Moves this object in each late update so that chosen axes follow a target at fixed offsets in
 * the local space of a virtual camera node. The other axes keep the position captured by
 * SetTarget.
 */
using UnityEngine;

public class CA_LuaCameraFollowLock : MonoBehaviour
{
    public Transform m_Target;
    public Transform m_VirtualCameraNode;
    public bool m_bFollowX;
    public bool m_bFollowY;
    public bool m_bFollowZ;
    public float m_iFollowDistanceX;
    public float m_iFollowDistanceY;
    public float m_iFollowDistanceZ;

    public Vector3 m_kInitPos = Vector3.zero;

    void OnDestroy()
    {
        m_VirtualCameraNode = null;
        m_Target = null;
    }

    public void LateUpdate()
    {
        if (m_Target == null || m_VirtualCameraNode == null)
            return;

        if (!m_bFollowX && !m_bFollowY && !m_bFollowZ)
            return;

        Vector3 kWorldPos = m_VirtualCameraNode.InverseTransformPoint(m_Target.position);
        // Both points are converted into the node's local frame, so the follow axes are the node's
        // axes, not world axes. With X following, a target local x of 3 and a distance of 2 give a
        // local x of 5 before converting back to world.
        Vector3 kLocalPos = m_VirtualCameraNode.InverseTransformPoint(m_kInitPos);

        if (m_bFollowX)
        {
            kLocalPos.x = kWorldPos.x + m_iFollowDistanceX;
        }

        if (m_bFollowY)
        {
            kLocalPos.y = kWorldPos.y + m_iFollowDistanceY;
        }

        if (m_bFollowZ)
        {
            kLocalPos.z = kWorldPos.z + m_iFollowDistanceZ;
        }

        Vector3 NewMainCamerPos = m_VirtualCameraNode.TransformPoint(kLocalPos);
        this.transform.position = NewMainCamerPos;
    }

    public void SetTarget(Transform kTarget, Transform kVirtualCameraNode)
    {
        m_Target = kTarget;
        m_VirtualCameraNode = kVirtualCameraNode;

        // The start position is captured only here, and axes that are not followed keep returning
        // to it.
        m_kInitPos.Set(this.transform.position.x, this.transform.position.y, this.transform.position.z);
    }

    public void ClearTarget()
    {
        m_Target = null;
        m_bFollowX = false;
        m_bFollowY = false;
        m_bFollowZ = false;
    }

    public void SetFollowAxis(bool bX, bool bY, bool bZ)
    {
        m_bFollowX = bX;
        m_bFollowY = bY;
        m_bFollowZ = bZ;
    }

    public void SetFollowDistance(float iX, float iY, float iZ)
    {
        m_iFollowDistanceX = iX;
        m_iFollowDistanceY = iY;
        m_iFollowDistanceZ = iZ;
    }
}
