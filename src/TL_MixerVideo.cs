/*
 * Plays a video on channel 0 of VideoManager while a TL_BehaviourVideoClip clip is active, showing
 * it on the track's bound GameObject. OnGraphStart starts the first clip's video early.
 * ProcessFrame reacts only when the active input index changes: it stops the old playback and
 * calls BeginClip for the new one. If the video has not started yet, BeginClip hides the renderers
 * and pauses the PlayableDirector, and the start callback later shows them and resumes it. A token
 * bumped on every start and stop turns callbacks from superseded playbacks into no-ops.
 */
using System;
using HappyEngine.Base;
using IxdeVio.Base;
using UnityEngine;
using UnityEngine.Playables;

public class TL_MixerVideo : PlayableBehaviour
{
    public override void OnPlayableDestroy(Playable playable)
    {
        StopPlayback();
        m_iLastClipIndex = -1;
    }

    public override void OnGraphStart(Playable playable)
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // Pre-starts the first video input regardless of weight, in play mode only. If its start
        // callback runs before any clip is active, the video is paused until BeginClip resumes it.
        bindedPlayableDirector = playable.GetGraph().GetResolver() as PlayableDirector;
        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            Playable input = playable.GetInput(i);
            if (input.GetPlayableType() != typeof(TL_BehaviourVideoClip))
                continue;
            TL_BehaviourVideoClip beh = ((ScriptPlayable<TL_BehaviourVideoClip>)input).GetBehaviour();
            if (beh == null)
                continue;

            StartPlayback(beh);
            break;
        }
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        GameObject ownerGo = playerData as GameObject;
        m_keyVisualGo = ownerGo;
        // Fetched here as well, because OnGraphStart returns early outside play mode.
        if (bindedPlayableDirector == null)
        {
            bindedPlayableDirector = playable.GetGraph().GetResolver() as PlayableDirector;
        }

        int inputCount = playable.GetInputCount();
        int newIndex = -1;
        for (int i = 0; i < inputCount; i++)
        {
            float w = playable.GetInputWeight(i);
            if (w <= 0f)
                continue;
            if (playable.GetInput(i).GetPlayableType() != typeof(TL_BehaviourVideoClip))
                continue;
            newIndex = i;
            break;
        }

        // No VideoManager calls are made while the same input stays active.
        if (newIndex == m_iLastClipIndex)
            return;

        if (m_iLastClipIndex >= 0)
            StopPlayback();

        if (newIndex >= 0 && Application.isPlaying)
        {
            BeginClip(playable.GetInput(newIndex), ownerGo);
            m_iLastClipIndex = newIndex;
        }
        else
        {
            // Outside play mode the index stays -1, so this branch runs every frame and nothing
            // plays.
            m_iLastClipIndex = -1;
        }
    }

    private void StartPlayback(TL_BehaviourVideoClip beh)
    {
        m_behMixerFirst = beh;
        m_bStartCompleted = false;
        m_bCinematicTerminal = false;

        // Callbacks capture this token; any later StartPlayback or StopPlayback increments it and
        // makes them return early.
        int token = ++m_iMovePlaybackToken;
        if (!TryGetVideoPath(beh.m_iVideoId, out var fileName, out var videoPath))
        {
            Debug.LogError($"[TL_MixerVideo] 视频 id {beh.m_iVideoId} 解析失败");
            // Reports failure through the end handler right away. That sets m_bCinematicTerminal,
            // so BeginClip does not pause the director for a video that will never start.
            _onMovieStartEnded(token);
            return;
        }

        SingletonMonoBehaviour<VideoManager>.Instance.PlayByChannel(0, fileName, videoPath, () =>
        {
            if (this.m_iMovePlaybackToken != token)
                return;
            if (m_bCinematicTerminal)
                return;
            
            m_bStartCompleted = true;
            // A negative index means the video was pre-started by OnGraphStart before its clip was
            // reached, so it is held paused.
            if (m_iLastClipIndex >= 0)
            {
                SetClipRenderersEnabled(logicalVisualRenderers, true);
                if (m_bPauseDirector && bindedPlayableDirector != null)
                {
                    bindedPlayableDirector.Resume();
                    m_bPauseDirector = false;
                }
            }
            else
            {
                SingletonMonoBehaviour<VideoManager>.Instance.PauseByChannel(0);
            }
        },
        () => _onMovieStartEnded(token),
        false,
        true
        );

        static bool TryGetVideoPath(int videoId, out string outFileName, out string outVideoPath)
        {
            outFileName = null;
            outVideoPath = null;
            var cfg = LA_LuaBridge.Instance.GetConfigEntry?.Invoke("m_kCFG_VideoConfig", videoId);
            if (cfg == null)
            {
                return false;
            }

            string resourceString;
            try
            {
                // Tries the language-specific key first and falls back to plain "_kVideo" when
                // that is empty; the entry is disposed even if a read throws.
                var language = LanguageMain.GetCurLanguage();
                resourceString = cfg.Get<string>("_kVideo" + language);
                if (string.IsNullOrEmpty(resourceString))
                {
                    resourceString = cfg.Get<string>("_kVideo");
                }
            }
            finally
            {
                cfg.Dispose();
            }

            if (string.IsNullOrEmpty(resourceString))
            {
                return false;
            }

            // Only the first '|' segment is used; for example "intro;Movies/Intro|x" gives file
            // "intro" and path "Movies/Intro", and a missing path becomes "".
            var firstSegment = resourceString.Split('|');
            if (firstSegment.Length == 0 || string.IsNullOrEmpty(firstSegment[0]))
            {
                return false;
            }

            var parts = firstSegment[0].Split(';');
            outFileName = parts.Length > 0 ? parts[0] : "";
            outVideoPath = parts.Length > 1 ? parts[1] : "";
            return !string.IsNullOrEmpty(outFileName);
        }
    }

    private void BeginClip(Playable playable, GameObject ownerGo)
    {
        TL_BehaviourVideoClip beh = ((ScriptPlayable<TL_BehaviourVideoClip>)playable).GetBehaviour();
        if (beh == null)
            return;

        if (ownerGo != null)
        {
            SingletonMonoBehaviour<VideoManager>.Instance.SetDisplayTargetToMeshByChannel(0, ownerGo.transform);
            logicalVisualRenderers = ownerGo.GetComponentsInChildren<Renderer>(true);
            // Renderers stay hidden until the start callback, or the m_bStartCompleted branch
            // below, shows them.
            SetClipRenderersEnabled(logicalVisualRenderers, false);
        }
        else
        {
            Debug.LogError("[TL_MixerVideo] Track binding (3D 面片 GameObject) 未设置");
            logicalVisualRenderers = null;
        }
        
        // StopPlayback clears m_behMixerFirst, so each newly entered clip restarts its video. Only
        // the clip pre-started by OnGraphStart skips this and keeps its running playback.
        if (m_behMixerFirst != beh)
        {
            StartPlayback(beh);
        }

        if (!m_bCinematicTerminal)
        {
            if (m_bStartCompleted)
            {
                SetClipRenderersEnabled(logicalVisualRenderers, true);
                SingletonMonoBehaviour<VideoManager>.Instance.ResumeByChannel(0);
            }
            else if (bindedPlayableDirector != null)
            {
                // Timeline time waits here until the start callback resumes the director.
                bindedPlayableDirector.Pause();
                m_bPauseDirector = true;
            }
        }
    }

    private static void SetClipRenderersEnabled(Renderer[] rs, bool enabled)
    {
        if (rs == null)
            return;
        for (int i = 0; i < rs.Length; i++)
        {
            var rr = rs[i];
            if (rr != null)
                rr.enabled = enabled;
        }
    }

    private void StopPlayback()
    {
        // Incremented before StopByChannel, so any start or end callback still pending for the old
        // playback is ignored.
        ++m_iMovePlaybackToken;
        m_bCinematicTerminal = true;
        if (Application.isPlaying)
        {
            SingletonMonoBehaviour<VideoManager>.Instance.StopByChannel(0);
        }

        SetClipRenderersEnabled(logicalVisualRenderers, false);
        logicalVisualRenderers = null;
        // Resumes the director only if this mixer paused it, leaving other pauses untouched.
        if (m_bPauseDirector && bindedPlayableDirector != null)
        {
            bindedPlayableDirector.Resume();
        }

        m_bPauseDirector = false;
        m_bStartCompleted = false;
        m_behMixerFirst = null;
    }

    private void _onMovieStartEnded(int token)
    {
        // Runs at most once per playback: stale tokens and an already terminal playback return
        // early.
        if (m_iMovePlaybackToken != token)
            return;

        if (m_bCinematicTerminal)
            return;

        // 失败与剧情 OnCompleted 同处理：不恢复图像但恢复时间 然后会在结束时隐藏
        m_bCinematicTerminal = true;
        m_bStartCompleted = false;
        SetClipRenderersEnabled(logicalVisualRenderers, false);

        if (m_bPauseDirector && bindedPlayableDirector != null)
        {
            bindedPlayableDirector.Resume();
            m_bPauseDirector = false;
        }
    }

    private const int VideoChannel = 0;
    private GameObject m_keyVisualGo;
    private Renderer[] logicalVisualRenderers;
    private PlayableDirector bindedPlayableDirector;

    // 过场：Timeline 进入该片段则播放 结束不恢复图像 始终隐藏 退出片段则立刻 Stop 不必等影片播完 但要暂停时间
    // Timeline 正常播：从片段起点起一整块播放，结束时才恢复（不会把背景拨到下一片段）
    private int m_iLastClipIndex = -1;
    /// <summary>
    /// Identifies the current playback for callbacks; bumped by every StartPlayback and
    /// StopPlayback.
    /// </summary>
    private int m_iMovePlaybackToken;
    /// <summary>
    /// Behaviour whose video was last started, letting BeginClip reuse a playback begun in
    /// OnGraphStart.
    /// </summary>
    private TL_BehaviourVideoClip m_behMixerFirst;
    /// <summary>
    /// Set once the video's start callback has run for the current playback.
    /// </summary>
    private bool m_bStartCompleted;
    /// <summary>
    /// True while this mixer holds the director paused, waiting for a video to start.
    /// </summary>
    private bool m_bPauseDirector;
    /// <summary>
    /// Set on stop, end or failure; blocks later start handling for the same playback.
    /// </summary>
    private bool m_bCinematicTerminal;
}
