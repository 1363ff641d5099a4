/*
 * Holds a root transform, panel, last position, name and index together.
 */
using UnityEngine;

namespace HUDUber
{
    public class MeshUIGroup
    {
        public Transform    m_kRoot;
        public Panel        m_kPanel;
        public Vector3      m_kPrePos;
        public string       name;
        public int          iIdx;
    }
}
