using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

/// <summary>
/// Holds only the video id; no playback callbacks are overridden.
/// </summary>
public class TL_BehaviourVideoClip : PlayableBehaviour
{
    // 视频 id（与 TL_ClipVideo 一致）
    public int m_iVideoId;
}
