/*
 * Plays a full-screen video clip that is loaded asynchronously by path. It fades the clip in over
 * the main camera, fades it back out, and runs a caller-supplied end action. PlayVideo resets the
 * shared flags, starts a real-time timeout and requests the clip. The load callback swaps cameras
 * and starts playback, and Update drives the camera alpha from the two fade counters. Normal
 * completion, a decode error, a failed load and the timeout all end in PlayEnd, either directly or
 * after Update's fade-out. m_bPlayEnd is the flag that tells Update to fade out and then restore
 * the main camera.
 */
using System;
using System.Collections;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Video;

[LuaWhiteList]
public class VD_VideoPlayer : MonoBehaviour
{
    public VideoPlayer m_kVideoPlayer;
    
    /// <summary>
    /// Fade durations in seconds. Update divides its counters by these, so alpha rises from 0 to 1
    /// over m_fPlayFadeIn and falls from 1 to 0 over m_fPlayFadeOut.
    /// </summary>
    public float m_fPlayFadeIn = 2.0f;
    public float m_fPlayFadeOut = 2.0f;

    /// <summary>
    /// Kept until PlayEnd takes it. It is cleared before it is invoked, so it runs at most once per
    /// PlayVideo call.
    /// </summary>
    private Action m_kPlayEndAction = null;
    private float m_fFadeInCount = 0;
    /// <summary>
    /// Set once playback is over or being skipped. It makes Update fade out, and it makes a late
    /// load callback and SkipPlayVideo return without acting.
    /// </summary>
    private bool m_bPlayEnd = false;
    private float m_fFadeOutCount = 0;
    /// <summary>
    /// True only after the clip has been handed to the player. SkipPlayVideo reads it to choose
    /// between a fade-out and an immediate end action.
    /// </summary>
    private bool m_bFadingIn = false;
    private Coroutine m_kPlayTimeout;

    private void Start()
    {
        if (m_kVideoPlayer == null)
            return;

        m_kVideoPlayer.playOnAwake = false;
        m_kVideoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
        // Removing each handler before adding it keeps exactly one subscription of each.
        m_kVideoPlayer.loopPointReached -= OnVideoEnd;
        m_kVideoPlayer.loopPointReached += OnVideoEnd;
        m_kVideoPlayer.errorReceived -= OnError;
        m_kVideoPlayer.errorReceived += OnError;
    }

    [LuaExportWhiteList]
    public void PlayVideo(string videopath, Action endAction)
    {
        string path = videopath;
        m_kPlayEndAction = endAction;
        m_bPlayEnd = false;
        m_bFadingIn = false;

        if (m_kVideoPlayer == null)
        {
            SkipPlayVideo("video player missing");
            return;
        }

        m_kVideoPlayer.targetCameraAlpha = 1.0f;
        m_fFadeInCount = 0;
        m_fFadeOutCount = m_fPlayFadeOut;
        // Update stays off until the clip has loaded, so no fade runs against a player without a
        // clip.
        enabled = false;

        // The 30-second timer counts real time across the whole playback, not just the load. A
        // clip longer than that is ended through SkipPlayVideo.
        StartPlayTimeout();

        UT_ResourceLoadManager.Instance.LoadUObjectAsync(path, asset =>
        {
            // The timeout, an error or OnDestroy may already have ended this request before the
            // asset arrived.
            if (m_bPlayEnd)
                return;

            if (m_kVideoPlayer == null || asset == null)
            {
                GS_Debug.LogFormat(LogType.Error, true, "[VD_VideoPlayer] clip load failed, skipping video: {0}", path);
                SkipPlayVideo("clip load failed");
                return;
            }

            enabled = true;
            m_kVideoPlayer.enabled = true;
            m_kVideoPlayer.targetCamera.enabled = true;
            // The main camera stays off while the video camera renders. Update switches it back on
            // once the fade-out completes.
            LC_WorldManager.Instance.m_kMainCamera.enabled = false;
            m_bFadingIn = true;
        
            m_kVideoPlayer.clip = asset as VideoClip;
            // Alpha starts at 0 so that Update's fade-in runs. Update stops raising alpha once it
            // reaches 1.
            m_kVideoPlayer.targetCameraAlpha = 0;

            m_kVideoPlayer.Play();

        });

    }

    void OnVideoEnd(VideoPlayer source)
    {
        // The flag is set before the end action runs, so a video that the action starts keeps
        // its own cleared flag. With alpha still above 0, Update then runs the fade-out and calls
        // PlayEnd again, which finds no action left to invoke.
        m_bPlayEnd = true;
        PlayEnd();
    }

    void OnError(VideoPlayer source, string message)
    {
        GS_Debug.LogFormat(LogType.Error, true, "[VD_VideoPlayer] errorReceived: {0}", message);
        SkipPlayVideo("decode error");
    }

    void SkipPlayVideo(string reason)
    {
        StopPlayTimeout();
        // If playback has already ended, the timer is still stopped above, but the end action does
        // not run a second time.
        if (m_bPlayEnd)
            return;

        GS_Debug.LogFormat(LogType.Warning, true, "[VD_VideoPlayer] ending early: {0}", reason);
        if (m_bFadingIn)
        {
            // The video was already fading in active playback, so finish the
            // same fade-out path instead of firing the end action while the
            // clip is still on screen. Update() runs the fade and calls
            // PlayEnd once the clip has faded out.
            m_bPlayEnd = true;
            enabled = true;
            return;
        }

        // Playback had not started yet (missing player, failed load, or an error or timeout before
        // the load), so the end action runs at once with no fade.
        PlayEnd();
    }

    void PlayEnd()
    {
        StopPlayTimeout();
        m_bPlayEnd = true;
        // The action is copied and cleared before it is invoked, so an action that calls PlayVideo
        // keeps the new action it stored.
        var action = m_kPlayEndAction;
        m_kPlayEndAction = null;
        action?.Invoke();
    }

    void StartPlayTimeout()
    {
        StopPlayTimeout();
        m_kPlayTimeout = StartCoroutine(PlayTimeoutCoroutine());
    }

    void StopPlayTimeout()
    {
        if (m_kPlayTimeout == null)
            return;

        StopCoroutine(m_kPlayTimeout);
        m_kPlayTimeout = null;
    }

    IEnumerator PlayTimeoutCoroutine()
    {
        yield return new WaitForSecondsRealtime(PLAY_TIMEOUT_SECONDS);

        // The handle is cleared first so that the StopPlayTimeout call inside SkipPlayVideo does
        // not stop this running coroutine.
        m_kPlayTimeout = null;
        SkipPlayVideo("timed out waiting for the video to finish");
    }

    const float PLAY_TIMEOUT_SECONDS = 30.0f;

    void OnDestroy()
    {
        // Setting the flag makes a load callback that arrives after destruction return
        // immediately.
        m_bPlayEnd = true;
        StopPlayTimeout();
        if (m_kVideoPlayer != null)
        {
            m_kVideoPlayer.loopPointReached -= OnVideoEnd;
            m_kVideoPlayer.errorReceived -= OnError;
        }
    }

    void Update()
    {
        if (m_kVideoPlayer == null)
            return;

        if (m_bPlayEnd)
        {
            // Fade-out is finished: restore the main camera, switch the video off, drop the clip,
            // and run the end action if it has not run yet.
            if (m_kVideoPlayer.targetCameraAlpha <= 0)
            {
                enabled = false;
                LC_WorldManager.Instance.m_kMainCamera.enabled = true;
                m_kVideoPlayer.targetCamera.enabled = false;
                m_kVideoPlayer.enabled = false;
                m_kVideoPlayer.clip = null;
                m_bFadingIn = false;
                PlayEnd();
                return;
            }
        
            // The fade-out counter starts at m_fPlayFadeOut, so the fade begins near alpha 1
            // whatever level the fade-in reached. With 2 s and 0.5 s frames, alpha goes 0.75, 0.5,
            // 0.25, 0, and the next frame cleans up.
            m_fFadeOutCount -= Time.deltaTime;
            m_kVideoPlayer.targetCameraAlpha = Math.Min(1.0f, m_fFadeOutCount / m_fPlayFadeOut);
            return;
        }
        
        if (m_kVideoPlayer.targetCameraAlpha >= 1.0f)
            return;
        
        // Alpha is set before the counter advances, so the first frame shows 0. With a 2 s
        // fade-in, alpha is 0.5 once the counter reaches 1 s.
        m_kVideoPlayer.targetCameraAlpha = Math.Min(1.0f, m_fFadeInCount / m_fPlayFadeIn);
        m_fFadeInCount += Time.deltaTime;
    }
}
