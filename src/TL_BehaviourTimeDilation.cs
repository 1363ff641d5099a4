/*
 * Drives Time.timeScale across a clip. SetData stores the two scales and measures the range
 * covered by the curve's keys, OnBehaviourPlay jumps to the original scale, and ProcessFrame maps
 * clip progress onto the curve every frame. The scale in effect when SetData ran is saved and
 * restored on destroy and in the pause handler.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TL_BehaviourTimeDilation : PlayableBehaviour
{
    public float m_fOriginalTimeScale = 1;
    public float m_fTargetTimeScale = 1;

    private AnimationCurve m_kCurve;
    private float m_fValueRange;
    private float m_fTimeRange;
    private float m_fOriginalTime;
    private float m_fOriginalValue;

    // 记录进入Clip前的ts
    // 每一帧的ts = m_fOriginalTimeScale + g_fValue * (m_fTargetTimeScale - m_fOriginalTimeScale) / m_fValueRange
    private float m_fTempTs = 1;


    public void SetData(float originalTimeScale, float targetTimeScale, AnimationCurve curve)
    {
        m_fOriginalTimeScale = originalTimeScale;
        m_fTargetTimeScale = targetTimeScale;

        if(Application.isPlaying)
            m_fTempTs = Time.timeScale;
        else
            m_fTempTs = 1;

        // Only keyframe times and values are scanned, so a curve whose tangents overshoot between
        // keys gives normalized values outside 0..1 and a time scale beyond the target.
        Keyframe[] keyframes = curve.keys;
        if (keyframes.Length == 0)
        {
            m_fTimeRange = 0;
            m_fValueRange = 0;
            m_fOriginalTime = 0;
            m_fOriginalValue = 0;
        }
        else
        {
            float minTime = float.MaxValue;
            float maxTime = float.MinValue;
            float minValue = float.MaxValue;
            float maxValue = float.MinValue;

            for (int i = 0; i < keyframes.Length; i++)
            {
                minTime = Mathf.Min(minTime, keyframes[i].time);
                maxTime = Mathf.Max(maxTime, keyframes[i].time);
                minValue = Mathf.Min(minValue, keyframes[i].value);
                maxValue = Mathf.Max(maxValue, keyframes[i].value);
            }

            m_fTimeRange = maxTime - minTime;
            m_fValueRange = maxValue - minValue;
            m_fOriginalTime = minTime;
            m_fOriginalValue = minValue;
        }
        m_kCurve = curve;
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        Time.timeScale = m_fOriginalTimeScale;
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // A curve with no keys, one key, or keys all at one time or one value falls back to a
        // straight lerp. Example: at 1 s of a 2 s clip going from 1 to 0.2, the scale is 0.6.
        if (m_fTimeRange == 0 || m_fValueRange == 0)
        {
            float progress = (float)(playable.GetTime() / playable.GetDuration());
            Time.timeScale = Mathf.Lerp(m_fOriginalTimeScale, m_fTargetTimeScale, progress);
        }
        else
        {
            // Clip progress is stretched over the key time span, and the value is shifted so the
            // lowest key maps to 0. Example: with keys (0,0) and (2,4), half the clip evaluates
            // the curve at time 1, and a result of 2 becomes 2/4, the midpoint between the two
            // scales.
            float g_fValue = m_kCurve.Evaluate((m_fOriginalTime + (float)(playable.GetTime() * m_fTimeRange / playable.GetDuration()))) - m_fOriginalValue;
            Time.timeScale = m_fOriginalTimeScale + g_fValue * (m_fTargetTimeScale - m_fOriginalTimeScale) / m_fValueRange;
        }
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (playable.GetTime() - playable.GetDuration() <= 0.00001)
        {
            Time.timeScale = m_fTempTs;
        }
    }

    public override void OnPlayableDestroy(Playable playable)
    {
        Time.timeScale = m_fTempTs;
    }
}
