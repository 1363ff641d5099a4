// Stand-in for Cinemachine's CinemachineFramingTransposer: the Body stage that frames the follow target (settings only).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public Vector3 m_TrackedObjectOffset;
        public float m_XDamping = 1f;
        public float m_YDamping = 1f;
        public float m_ZDamping = 1f;
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
        public float m_CameraDistance = 10f;
        public float m_SoftZoneWidth = 0.8f;
        public float m_SoftZoneHeight = 0.8f;
        public bool m_UnlimitedSoftZone;

        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Body;
    }
}
