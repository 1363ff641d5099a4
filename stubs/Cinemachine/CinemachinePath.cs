// Stand-in for Cinemachine's CinemachinePath: waypoints joined by cubic Bezier segments shaped by their tangents.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachinePath : CinemachinePathBase
    {
        [System.Serializable]
        public struct Waypoint
        {
            public Vector3 position;
            public Vector3 tangent;
            public float roll;
        }

        public bool m_Looped;
        public Waypoint[] m_Waypoints = new Waypoint[0];

        public override float MinPos => 0f;
        public override float MaxPos => m_Waypoints.Length < 2 ? 0f : m_Waypoints.Length - (m_Looped ? 0 : 1);

        public override Vector3 EvaluateLocalPosition(float pos)
        {
            if (m_Waypoints.Length == 0)
                return Vector3.zero;
            // This stub clamps the position even on a looped path, where Cinemachine wraps it
            // around MaxPos instead.
            pos = Mathf.Clamp(pos, MinPos, MaxPos);
            int i = Mathf.Min(Mathf.FloorToInt(pos), Mathf.Max(0, (int)MaxPos - 1));
            float t = pos - i;
            Waypoint a = m_Waypoints[i % m_Waypoints.Length], b = m_Waypoints[(i + 1) % m_Waypoints.Length];
            Vector3 p1 = a.position + a.tangent, p2 = b.position - b.tangent;
            float u = 1f - t;
            return u * u * u * a.position + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * b.position;
        }
    }
}
