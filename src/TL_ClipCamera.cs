using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Camera clip asset: its values are copied to a TL_BehaviourCamera. The names of the rotation
/// types are not in the first commit, so the enum lists none.
/// </summary>
public class TL_ClipCamera : PlayableAsset
{
    public enum CameraRotationType
    {
    }

    public double m_dTransitionDuration;
    public double m_dTimeInterval;
    public CameraRotationType m_eCameraRotationType;
    public List<string> m_kChoosedCameraList = new List<string>();
    public List<string> m_kOtherCameraList = new List<string>();

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourCamera>.Create(graph);
        var behaviour = playable.GetBehaviour();
        behaviour.m_dTransitionDuration = m_dTransitionDuration;
        behaviour.m_dTimeInterval = m_dTimeInterval;
        behaviour.m_eCameraRotationType = m_eCameraRotationType;
        behaviour.m_kChoosedCameraList = m_kChoosedCameraList;
        behaviour.m_kOtherCameraList = m_kOtherCameraList;
        return playable;
    }
}
