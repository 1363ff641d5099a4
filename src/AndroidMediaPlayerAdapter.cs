/*
 * Drives video playback through one of two libvlc player components: a MediaPlayerAndroid already
 * on a target, or a MediaPlayerMesh found or added on one. Whichever of SetDisplayTarget or
 * SetDisplayTargetToMesh ran last picks the player, and one of them must run before OpenMedia.
 * OpenMedia starts a coroutine that resolves the path, copying StreamingAssets files into
 * persistent data first, turns it into a file URI unless it is a network address, and hands it to
 * the active player. Play, pause, stop, seek, volume and state queries all branch on
 * m_eDisplayMode and fall back to no-op, false or zero when no player is set. The active player's
 * play and stop events are forwarded to the callbacks given to SetCompatCallbacks.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using valrilix.libvlc;
using valrilix.libvlc.Core;

public partial class AndroidMediaPlayerAdapter : MonoBehaviour, IMediaPlayerAdapter
{
    private enum DisplayMode
    {
        None,
        AndroidUi,
        Mesh,
    }

    private valrilix.libvlc.MediaPlayerAndroid Android_Player;
    private valrilix.libvlc.MediaPlayerMesh Mesh_Player;
    /// <summary>
    /// Starts as None and only the two SetDisplayTarget methods change it. It never returns to
    /// None, so a player reference from an earlier mode stays in its field.
    /// </summary>
    private DisplayMode m_eDisplayMode = DisplayMode.None;
    /// <summary>
    /// Holds the result of path resolution. The copy coroutine cannot return a value, so it writes
    /// the persistent path here (empty on failure), and PrepareAndPlayMediaCoroutine reads it after
    /// the copy finishes.
    /// </summary>
    private string _copiedMediaLocalPath = string.Empty;
    private Action _onPlaybackStarted;
    private Action _onPlaybackEnded;
    /// <summary>
    /// Handle of the pending preparation coroutine, kept so OpenMedia, ReleaseMediaResources and
    /// OnDisable can cancel it; null when none is pending.
    /// </summary>
    private Coroutine _preparationCoroutine; 
    /// <summary>
    /// The ended callback also serves as the failure signal: OpenMedia and the preparation
    /// coroutine call it when they cannot start playback.
    /// </summary>
    public void SetCompatCallbacks(Action onPlaybackStarted, Action onPlaybackEnded)
    {
        _onPlaybackStarted = onPlaybackStarted;
        _onPlaybackEnded = onPlaybackEnded;
    }

    /// <summary>
    /// Returns the existing component of type T or adds one, so repeated calls reuse the same
    /// instance; a null target gives null.
    /// </summary>
    private static T GetOrAddComponent<T>(Transform target) where T : Component
    {
        if (target == null)
        {
            return null;
        }

        T component = target.GetComponent<T>();
        if (component == null)
        {
            component = target.gameObject.AddComponent<T>();
        }

        return component;
    }

    /// <summary>
    /// Removes exactly the two listeners BindAndroidPlaybackEvents adds; removing a listener that
    /// was never added has no effect.
    /// </summary>
    private void UnbindAndroidPlaybackEvents()
    {
        if (Android_Player != null)
        {
            Android_Player.OnPlayEvent.RemoveListener(OnPlaybackStarted);
            Android_Player.OnStopEvent.RemoveListener(OnPlaybackEnded);
        }
    }

    private void BindAndroidPlaybackEvents(MediaPlayerAndroid player)
    {
        if (player == null)
        {
            return;
        }

        player.OnPlayEvent.AddListener(OnPlaybackStarted);
        player.OnStopEvent.AddListener(OnPlaybackEnded);
    }

    private void UnbindMeshPlaybackEvents()
    {
        if (Mesh_Player != null)
        {
            Mesh_Player.OnPlayEvent.RemoveListener(OnPlaybackStarted);
            Mesh_Player.OnStopEvent.RemoveListener(OnPlaybackEnded);
        }
    }

    private void BindMeshPlaybackEvents(MediaPlayerMesh player)
    {
        if (player == null)
        {
            return;
        }

        player.OnPlayEvent.AddListener(OnPlaybackStarted);
        player.OnStopEvent.AddListener(OnPlaybackEnded);
    }

    public void SetDisplayTarget(Transform target)
    {
        if (target == null)
        {
            UnityEngine.Debug.LogError("[AndroidMediaPlayerAdapter] SetDisplayTarget 失败：目标 Transform 为空。");
            return;
        }

        // Unlike the mesh variant, this does not add the component. If the target has no
        // MediaPlayerAndroid, the adapter keeps its previous mode and player.
        MediaPlayerAndroid androidPlayer = target.GetComponent<MediaPlayerAndroid>();
        if (androidPlayer == null)
        {
            UnityEngine.Debug.LogError($"[AndroidMediaPlayerAdapter] 在 '{target.name}' 上未找到 MediaPlayerAndroid 组件。");
            return;
        }

        // Events are rebound only when the component changes or a mode switch removed them, so
        // calling this twice with the same target does not add listeners twice.
        if (Android_Player != androidPlayer || m_eDisplayMode != DisplayMode.AndroidUi)
        {
            UnbindAndroidPlaybackEvents();
            BindAndroidPlaybackEvents(androidPlayer);
        }

        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            UnityEngine.Debug.LogWarning("[AndroidMediaPlayerAdapter] 显示模式从 Mesh 切换到 AndroidUi。请确认已同步停止并清理旧 Mesh 播放实例，避免旧播放源持续运行。");
        }

        // Mesh listeners are removed even when already in AndroidUi mode. Mesh_Player is kept but
        // no longer reports events, and this method does not stop or release it.
        UnbindMeshPlaybackEvents();
        Android_Player = androidPlayer;
        m_eDisplayMode = DisplayMode.AndroidUi;
        UnityEngine.Debug.Log($"[AndroidMediaPlayerAdapter] '{androidPlayer.name}' 已关联。");
    }

    public void SetDisplayTargetToMesh(Transform target)
    {
        if (target == null)
        {
            UnityEngine.Debug.LogError("[AndroidMediaPlayerAdapter] SetDisplayTargetToMesh 失败：目标 Transform 为空。");
            return;
        }

        // The component is added when missing, so any transform can become a mesh target.
        MediaPlayerMesh meshPlayer = GetOrAddComponent<MediaPlayerMesh>(target);
        if (meshPlayer == null)
        {
            UnityEngine.Debug.LogError($"[AndroidMediaPlayerAdapter] SetDisplayTargetToMesh 失败：无法在 '{target.name}' 上创建 MediaPlayerMesh。");
            return;
        }

        if (Mesh_Player != meshPlayer || m_eDisplayMode != DisplayMode.Mesh)
        {
            UnbindMeshPlaybackEvents();
            BindMeshPlaybackEvents(meshPlayer);
        }

        if (m_eDisplayMode == DisplayMode.AndroidUi)
        {
            UnityEngine.Debug.LogWarning("[AndroidMediaPlayerAdapter] 显示模式从 AndroidUi 切换到 Mesh。请确认已同步停止并清理旧 AndroidUi 播放实例，避免旧播放源持续运行。");
        }

        // Mirrors SetDisplayTarget: the previous Android player stops driving the callbacks, while
        // its reference stays in Android_Player.
        UnbindAndroidPlaybackEvents();
        Mesh_Player = meshPlayer;
        m_eDisplayMode = DisplayMode.Mesh;
        UnityEngine.Debug.Log($"[AndroidMediaPlayerAdapter] Mesh 播放目标已设置为 '{target.name}'。");
    }

    public void OpenMedia(string sourcePath, bool autoPlay, bool loopPlayback, PlayerPathType pathType)
    {
        // With no target chosen, failure is reported through the ended callback, so the caller
        // still gets a completion signal.
        if (m_eDisplayMode == DisplayMode.None)
        {
            UnityEngine.Debug.LogError("[AndroidAdapter] 播放器显示目标未初始化，无法打开媒体。");
            _onPlaybackEnded?.Invoke();
            return;
        }

        // Only one preparation may be pending. An earlier open still copying a file is cancelled,
        // so it cannot hand its source to the player after this one.
        if (_preparationCoroutine != null)
        {
            StopCoroutine(_preparationCoroutine);
            _preparationCoroutine = null;
        }

        _preparationCoroutine = StartCoroutine(PrepareAndPlayMediaCoroutine(sourcePath, autoPlay, loopPlayback, pathType));
    }
    
    

    public void PlayMedia()
    {
        // Any mode other than Mesh takes the Android branch; with no player set, the
        // null-conditional call does nothing.
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.Play();
        }
        else
        {
            Android_Player?.Play();
        }
    }

    public void StopMedia()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.Stop(); // MediaPlayerMesh.Stop() 是无参数的
        }
        else
        {
            Android_Player?.Stop();
        }
    }

    public void PauseMedia()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.Pause();
        }
        else
        {
            Android_Player?.Pause();
        }
    }

    public void ReleaseResources()
    {
        ReleaseMediaResources();
    }

    public void Seek(double timeInSeconds)
    {
        try
        {
            if (m_eDisplayMode == DisplayMode.Mesh)
            {
                // Seconds become whole milliseconds by truncation: 12.3456 s gives 12345 ms.
                Mesh_Player?.Seek((long)(timeInSeconds * 1000));
            }
            else
            {
                Android_Player?.Seek((long)(timeInSeconds * 1000));
            }
        }
        catch (Exception e)
        {
            // Exceptions from either player are logged and not rethrown, so a seek failure never
            // reaches the caller.
            UnityEngine.Debug.LogError($"[AndroidAdapter] Seek 失败: {e.Message}");
        }
    }

    public void SetMuted(float value)
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            // The float is passed on unchanged: as a volume to the mesh player, and to SetMute on
            // the Android player.
            Mesh_Player?.SetVolume(value); // MediaPlayerMesh.SetVolume(float volume)
        }
        else
        {
            Android_Player?.SetMute(value);
        }
    }

    public bool IsPlaying()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            return Mesh_Player != null && Mesh_Player.IsPlaying;
        }

        return Android_Player?.IsPlaying ?? false;
    }

    public bool IsPaused()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            return Mesh_Player != null && Mesh_Player.VidioState == libvlc_state_t.libvlc_Paused;
        }

        // Lifted comparison: with no Android player the left side is null, and the result is false
        // rather than an exception.
        return Android_Player?.State == libvlc_state_t.libvlc_Paused;
    }

    public double GetTimeInSeconds()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            return Mesh_Player?.GetTime() ?? 0.0;
        }

        return Android_Player?.GetTimeInSeconds() ?? 0.0;
    }

    public void ReleaseMediaResources()
    {
        // The pending preparation is cancelled first, so it cannot call SetSource or OpenAndPlay
        // on a player that has just been released.
        if (_preparationCoroutine != null)
        {
            StopCoroutine(_preparationCoroutine);
            _preparationCoroutine = null;
        }

        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            // Only the active mode's player is released; a player left over from the other mode is
            // not touched.
            Mesh_Player?.Release();
        }
        else
        {
            Android_Player?.Release();
        }
        _copiedMediaLocalPath = string.Empty;
    }

    public void OnPlaybackStarted()
    {
        _onPlaybackStarted?.Invoke();
    }

    public void OnPlaybackEnded()
    {
        _onPlaybackEnded?.Invoke();
    }

    private IEnumerator PrepareAndPlayMediaCoroutine(string sourcePath, bool autoPlay, bool loopPlayback, PlayerPathType pathType)
    {
        string finalMediaPath = string.Empty;

        // Three cases. With StreamingAssets and "Videos\intro.mp4", the copy writes
        // persistentDataPath/Videos/intro.mp4, and that path (or empty on failure) comes back
        // through _copiedMediaLocalPath. Persistent-relative paths are joined to
        // persistentDataPath without a copy. Any other type is used as given, with backslashes
        // turned into slashes.
        if (pathType == PlayerPathType.RelativeToStreamingAssetsFolder)
        {
            UnityEngine.Debug.Log($"[AndroidAdapter] 正在处理 StreamingAssets 文件: {sourcePath}");
            // Yielding on the nested coroutine waits until the copy has finished, so
            // _copiedMediaLocalPath is set before it is read.
            yield return StartCoroutine(CopyStreamingAssetToPersistent(sourcePath));
            finalMediaPath = _copiedMediaLocalPath;
        }
        else if (pathType == PlayerPathType.RelativeToPersistentDataFolder)
        {
            finalMediaPath = GetFullPersistentPath(sourcePath, pathType);
            _copiedMediaLocalPath = finalMediaPath;
        }
        else
        {
            finalMediaPath = sourcePath.Replace('\\', '/');
            _copiedMediaLocalPath = finalMediaPath;
        }

        // An empty result comes from a failed copy or an empty input, and is reported like the
        // no-target case in OpenMedia.
        if (string.IsNullOrEmpty(finalMediaPath))
        {
            UnityEngine.Debug.LogError("[AndroidAdapter] 媒体路径解析失败或为空，无法播放。");
            _onPlaybackEnded?.Invoke();
            yield break;
        }
        string openPathToLib;
        if (finalMediaPath.StartsWith("http") || finalMediaPath.StartsWith("rtsp") || finalMediaPath.StartsWith("rtmp"))
        {
            openPathToLib = finalMediaPath;
        }
        else
        {
            openPathToLib = new System.Uri(finalMediaPath).AbsoluteUri;
        }
        UnityEngine.Debug.Log($"[AndroidAdapter] 准备播放，最终 MRL: {openPathToLib}");

        // 委托给底层插件播放器
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.SetLoop(loopPlayback);
            Mesh_Player?.SetSource(openPathToLib, autoPlay);
        }
        else
        {
            if (Android_Player != null)
            {
                Android_Player.OpenAndPlay(openPathToLib, autoPlay);
            }
        }
    }

    private IEnumerator CopyStreamingAssetToPersistent(string streamingAssetRelativePath)
    {
        // Backslashes are normalised first, so the same relative path builds both the destination
        // and the source address.
        streamingAssetRelativePath = streamingAssetRelativePath.Replace('\\', '/');

        // The copy lands under persistentDataPath at the same relative path, mirroring the
        // StreamingAssets layout.
        string persistentFullPath = Path.Combine(Application.persistentDataPath, streamingAssetRelativePath).Replace('\\', '/');
        string persistentDir = Path.GetDirectoryName(persistentFullPath);
        if (!Directory.Exists(persistentDir))
        {
            Directory.CreateDirectory(persistentDir);
        }

        // 构建 StreamingAssets 的 URL
        string streamingAssetUrl = Path.Combine(Application.streamingAssetsPath, streamingAssetRelativePath);
        // 非 Android 平台加 file:/// 前缀
        if (Application.platform != RuntimePlatform.Android)
        {
            streamingAssetUrl = "file:///" + streamingAssetUrl.Replace('\\', '/');
        }

        // UnityWebRequest is used because on Android StreamingAssets sits inside the APK and is
        // reachable only as a URL, not through System.IO.
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(streamingAssetUrl))
        {
            // The body is streamed straight to disk, replacing any earlier copy, and a partial
            // file is deleted if the request is aborted.
            www.downloadHandler = new UnityEngine.Networking.DownloadHandlerFile(persistentFullPath)
            {
                removeFileOnAbort = true
            };
            yield return www.SendWebRequest();

            // On failure the shared path is cleared, so the caller sees it empty and stops instead
            // of opening an older file.
            if (www.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
            {
                UnityEngine.Debug.LogError($"[AndroidAdapter] StreamingAsset 读取/写入失败: {www.error} (源: {streamingAssetUrl})");
                _copiedMediaLocalPath = string.Empty;
            }
            else
            {
                UnityEngine.Debug.Log($"[AndroidAdapter] 拷贝成功: {persistentFullPath}");
                _copiedMediaLocalPath = persistentFullPath;
            }
        }
    }

    /// <summary>
    /// Both relative types resolve under persistentDataPath, where StreamingAssets files are
    /// copied; "clips\a.mp4" gives persistentDataPath + "/clips/a.mp4". Other types only get slash
    /// normalisation.
    /// </summary>
    private string GetFullPersistentPath(string relativePath, PlayerPathType type)
    {
        relativePath = relativePath.Replace('\\', '/');

        if (type == PlayerPathType.RelativeToPersistentDataFolder ||
            type == PlayerPathType.RelativeToStreamingAssetsFolder)
        {
            return Path.Combine(Application.persistentDataPath, relativePath).Replace('\\', '/');
        }

        return relativePath;
    }

    private void OnDisable()
    {
        // Clears the handle too, so a later OpenMedia or ReleaseMediaResources does not try to
        // stop a coroutine that is already gone.
        if (_preparationCoroutine != null)
        {
            StopCoroutine(_preparationCoroutine);
            _preparationCoroutine = null;
        }
    }

    private void OnDestroy()
    {
        // Listeners on both players are removed before release, so neither can call back into this
        // destroyed adapter.
        UnbindAndroidPlaybackEvents();
        UnbindMeshPlaybackEvents();
        ReleaseMediaResources();
    }  
}
