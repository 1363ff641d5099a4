// Stand-in for UnityEngine's Plane (the members src calls).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        // Points p on the plane satisfy Dot(normal, p) + distance == 0.
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }

        public Vector3 normal => m_Normal;
        public float distance => m_Distance;
    }
}
