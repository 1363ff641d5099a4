using UnityEngine;

namespace Game.PathFind
{
    /// <summary>
    /// One point of a found path, pooled with HObjectPool.
    /// </summary>
    public class PathPoint
    {
        public Vector3 m_vPos;
        public int m_iLayer;

        public void Reset()
        {
            m_vPos = Vector3.zero;
            m_iLayer = 0;
        }

        public void CopyFrom(PathPoint other)
        {
            m_vPos = other.m_vPos;
            m_iLayer = other.m_iLayer;
        }
    }
}
