/*
 * Inspector data for one camera track, read once by CA_TrackPlayer.Load: two paths, a
 * time-remapping curve, durations and ease values.
 */
using Cinemachine;
using UnityEngine;

[ExecuteInEditMode]
public class CA_Track : MonoBehaviour
{
    [SerializeField]
    public CinemachinePathBase m_kMovePath;
    [SerializeField]
    public CinemachinePathBase m_kTargetPath;

    [SerializeField]
    public AnimationCurve m_kCurve;

    [SerializeField]
    public float m_fDuration;
    [SerializeField]
    public float m_fRecoverDuration;
    [SerializeField, Range(0f, 1f)]
    public float m_fEaseIn;
    [SerializeField, Range(0f, 1f)]
    public float m_fEaseOut;

    public Transform m_kPreviewCamera;
    [Range(0f, 1f)]
    public float m_kPreviewPosition;

    [HideInInspector]
    public bool m_playing;
}
