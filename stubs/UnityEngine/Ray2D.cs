// Stand-in for UnityEngine's Ray2D (a 2D ray: origin and normalised direction).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Ray2D
    {
        private Vector2 m_Origin;
        private Vector2 m_Direction;

        public Ray2D(Vector2 origin, Vector2 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector2 origin => m_Origin;
        public Vector2 direction => m_Direction;
    }
}
