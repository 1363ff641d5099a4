// Stand-in for Cinemachine's CinemachineBlenderSettings: the asset of custom blends between named cameras (data only).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBlenderSettings : ScriptableObject
    {
        [System.Serializable]
        public struct CustomBlend
        {
            public string m_From;
            public string m_To;
            public CinemachineBlendDefinition m_Blend;
        }

        public CustomBlend[] m_CustomBlends = null;
    }
}
