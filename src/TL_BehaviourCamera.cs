/*
 * Playable behaviour with timing fields, a rotation type and two string lists; it overrides no
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine.Playables;

public class TL_BehaviourCamera : PlayableBehaviour
{
    public double m_dTransitionDuration;
    public double m_dTimeInterval;
    public TL_ClipCamera.CameraRotationType m_eCameraRotationType;
    public List<string> m_kChoosedCameraList;
    public List<string> m_kOtherCameraList;
}
