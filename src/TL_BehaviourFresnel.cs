/*
 * Receives start and end colors, offsets, scales and their curves from
 * TL_ClipFresnel.CreatePlayable; it overrides no callbacks, so nothing here applies them.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TL_BehaviourFresnel : PlayableBehaviour
{
    public Color m_kStartColor;             // 起始颜色
    public Color m_kEndColor;               // 结束颜色
    public float m_fStartOffset;            // 起始偏移
    public float m_fEndOffset;              // 结束偏移
    public float m_fStartScale;             // 起始缩放
    public float m_fEndScale;               // 结束缩放
    public AnimationCurve m_kColorCurve;    // 颜色曲线
    public AnimationCurve m_kOffsetCurve;   // 偏移曲线
    public AnimationCurve m_kScaleCurve;    // 缩放曲线
}
