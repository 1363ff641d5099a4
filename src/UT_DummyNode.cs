/*
 * When m_bShowGizmos is set, draws an editor gizmo cube in m_kColor matching the object's
 * position, rotation and world scale.
 */
using UnityEngine;


public class UT_DummyNode : MonoBehaviour
{
    public bool m_bShowGizmos;
    public Color m_kColor = Color.green;

    private void OnDrawGizmos() // Gizmos 仅在编辑器有效
    {
        if (m_bShowGizmos)
        {
            Gizmos.color = m_kColor;
            Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }
    }
}
