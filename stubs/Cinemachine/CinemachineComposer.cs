// Stand-in for Cinemachine's CinemachineComposer: the Aim stage that keeps the look-at target at a screen position (settings only).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComposer : CinemachineComponentBase
    {
        public Vector3 m_TrackedObjectOffset;
        public float m_HorizontalDamping = 0.5f;
        public float m_VerticalDamping = 0.5f;
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;

        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Aim;
    }
}
