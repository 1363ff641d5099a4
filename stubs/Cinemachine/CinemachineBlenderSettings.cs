// Stand-in for Cinemachine's CinemachineBlenderSettings: the asset of custom blends between named cameras (data only).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBlenderSettings : ScriptableObject
    {
        [System.Serializable]
        public struct CustomBlend
        {
            public CinemachineBlendDefinition m_Blend;
        }

        public CustomBlend[] m_CustomBlends = null;
    }
}
