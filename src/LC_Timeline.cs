/*
 * Declares two custom Timeline tracks that accept the audio and word clips, plus clip assets that
 * each create a ScriptPlayable of their behaviour when the graph is built. Settings reach the
 * behaviour through direct field copies, a SetData call or an Init call that takes the clip
 * itself. During playback the behaviours read their own fields, not the clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

// 自定义 Timeline 轨道类型：播放音效（PlayAudio）
[TrackColor(0.6f, 0.9f, 0.2f)]
[TrackClipType(typeof(TL_ClipPlayAudio))]
public class TL_TrackPlayAudio : TrackAsset
{

}

// 自定义 Timeline 轨道类型：显示文字（ShowWord）
[TrackClipType(typeof(TL_ClipWordShow))]
[TrackColor(0.6f, 0.9f, 0.2f)]
public class TL_TrackWordShow : TrackAsset
{

}

public class TL_ClipEffect : PlayableAsset
{
    public enum EffectType
    {
        PureColor
    }

    /// <summary>
    /// HideInInspector keeps this public field serialized but out of the Inspector, so only code
    /// can change it.
    /// </summary>
    [HideInInspector]
    public EffectType m_uEffectType;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourEffect>.Create(graph);
        return playable;
    }
}

[Serializable]
public class TL_ClipFresnel : PlayableAsset
{
    public Color m_kStartColor = Color.white;           // 起始颜色
    public Color m_kEndColor = Color.white;             // 结束颜色
    public float m_fStartOffset;                        // 起始偏移
    public float m_fEndOffset;                          // 结束偏移
    public float m_fStartScale = 1.0f;                  // 起始缩放
    public float m_fEndScale = 1.0f;                    // 结束缩放
    
    /// <summary>
    /// The default curves ease from 0 at time 0 to 1 at time 1.
    /// </summary>
    public AnimationCurve m_kColorCurve = AnimationCurve.EaseInOut(0, 0.0f, 1, 1); // 颜色曲线
    public AnimationCurve m_kOffsetCurve = AnimationCurve.EaseInOut(0, 0.0f, 1, 1); // 偏移曲线
    public AnimationCurve m_kScaleCurve = AnimationCurve.EaseInOut(0, 0.0f, 1, 1); // 缩放曲线

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourFresnel>.Create(graph);
        var behaviour = playable.GetBehaviour();
        behaviour.m_kStartColor = m_kStartColor;
        behaviour.m_kEndColor = m_kEndColor;
        behaviour.m_fStartOffset = m_fStartOffset;
        behaviour.m_fEndOffset = m_fEndOffset;
        behaviour.m_fStartScale = m_fStartScale;
        behaviour.m_fEndScale = m_fEndScale;
        // AnimationCurve is a class, so the behaviour holds the same curve instances as the clip,
        // while colors and floats are copied by value.
        behaviour.m_kColorCurve = m_kColorCurve;
        behaviour.m_kOffsetCurve = m_kOffsetCurve;
        behaviour.m_kScaleCurve = m_kScaleCurve;
        return playable;
    }
}

[Serializable]
public class TL_ClipTimeDilation : PlayableAsset
{
    /// <summary>
    /// The behaviour sets Time.timeScale to this when the clip starts, then moves it toward
    /// targetTimeScale following the curve.
    /// </summary>
    public float originalTimeScale = 1;
    public float targetTimeScale = 1;
    /// <summary>
    /// No default curve is created; SetData reads its keys, so each clip needs a curve assigned.
    /// </summary>
    public AnimationCurve timeScaleCurve;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourTimeDilation>.Create(graph);
        playable.GetBehaviour().SetData(originalTimeScale, targetTimeScale, timeScaleCurve);
        return playable;
    }
}

[Serializable]
public class TL_ClipWordShow : PlayableAsset
{
    public List<int> m_kWordShowList = new List<int>();
    /// <summary>
    /// Seconds between successive word cues, not the clip length.
    /// </summary>
    public float m_fDuration;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourWordShow>.Create(graph);
        // Init receives the clip itself, and the behaviour keeps a reference to this list, not a
        // copy.
        playable.GetBehaviour().Init(this);
        return playable;
    }
}

[Serializable]
public class TL_ClipPlayAudio : PlayableAsset
{
    public List<string> m_kAudioPathList = new List<string>();
    /// <summary>
    /// Seconds between successive audio cues.
    /// </summary>
    public float m_fDuration;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {

        var playable = ScriptPlayable<TL_BehaviourPlayAudio>.Create(graph);
        playable.GetBehaviour().Init(this);
        return playable;
    }
}

// 视频片段：仅存储配置 id（fileName / md5 在 Lua C# 侧解析）
[Serializable]
public class TL_ClipVideo : PlayableAsset
{
    [Tooltip("Lua_CFG_VideoConfig 表中的视频 id；运行时由 C# 解析为 fileName + md5。")]
    public int m_iVideoId;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TL_BehaviourVideoClip>.Create(graph);
        // Only the id is passed to the behaviour; nothing here resolves it.
        playable.GetBehaviour().m_iVideoId = m_iVideoId;
        return playable;
    }
}
