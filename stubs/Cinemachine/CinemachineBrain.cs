// Stand-in for Cinemachine's CinemachineBrain: its update and blend settings and the live virtual camera by priority (no camera solving).
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public enum UpdateMethod { FixedUpdate, LateUpdate, SmartUpdate, ManualUpdate }
        public enum BrainUpdateMethod { FixedUpdate, LateUpdate }

        public UpdateMethod m_UpdateMethod = UpdateMethod.SmartUpdate;
        public BrainUpdateMethod m_BlendUpdateMethod = BrainUpdateMethod.LateUpdate;
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
        public CinemachineBlenderSettings m_CustomBlends;

        // The live virtual camera: the enabled one of highest priority (the first found on a tie).
        public ICinemachineCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCamera best = null;
                foreach (var vcam in FindObjectsOfType<CinemachineVirtualCamera>())
                    if (vcam.isActiveAndEnabled && (best == null || vcam.Priority > best.Priority))
                        best = vcam;
                return best;
            }
        }

        // Nothing is solved, so a manual update has nothing to move.
        public void ManualUpdate() { }
    }
}
