// VideoManager.cs

#region

using HappyEngine.Base;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;

#endregion

namespace IxdeVio.Base
{
    /// <summary>
    /// Runs video playback on three channels (Main, Secondary and Loading), each backed by a child
    /// GameObject that holds an AndroidMediaPlayerAdapter used through IVideoPlayer, plus a
    /// PlayerChannelContext that keeps that channel's callbacks, load coroutine and request token.
    /// Init must run first, because every control call goes through TryGetReadyVideoPlayer and only
    /// logs an error until a channel has a player. Play replaces the channel's callbacks, bumps its
    /// token and starts a coroutine that closes the current media and asks the CDN loader, through
    /// ReqDownCdnFiles and its MD5 check, for the file, then opens the result relative to
    /// StreamingAssets or persistent data. Stop and OnDestroy bump the token, so a download that
    /// finishes later is dropped. Int-valued "ByChannel" entry points and parameterless Main
    /// overloads all delegate to the VideoChannel overloads, and a batch download counts end
    /// callbacks to fire one completion.
    /// </summary>
    [LuaWhiteList]
    public class VideoManager : SingletonMonoBehaviour<VideoManager>
    {
        // ==================== 通道定义 ====================

        private static bool TryGetChannelFromInt(int channelValue, out VideoChannel channel)
        {
            // Each enum value is matched explicitly, so an int that is not one of the three
            // channels is rejected instead of being cast into an undefined enum value.
            if (channelValue == (int)VideoChannel.Main)
            {
                channel = VideoChannel.Main;
                return true;
            }

            if (channelValue == (int)VideoChannel.Secondary)
            {
                channel = VideoChannel.Secondary;
                return true;
            }

            if (channelValue == (int)VideoChannel.Loading)
            {
                channel = VideoChannel.Loading;
                return true;
            }

            // On failure the out value is still set, to Main, but callers must rely on the false
            // result and not on this value.
            channel = VideoChannel.Main;
            return false;
        }

        private static bool TryParseChannel(int channelValue, string methodName, out VideoChannel channel)
        {
            if (TryGetChannelFromInt(channelValue, out channel))
            {
                return true;
            }

            // The error names the calling entry point, so a bad value such as 7 passed to
            // PauseByChannel logs "PauseByChannel 失败：非法通道值 '7'".
            Debug.LogError($"[VideoManager] {methodName} 失败：非法通道值 '{channelValue}'。");
            return false;
        }

        /// <summary>
        /// Shared front end for the int-based entry points: an invalid channel value logs once and
        /// the action is skipped.
        /// </summary>
        private void ExecuteWithChannel(int channelValue, string methodName, Action<VideoChannel> action)
        {
            if (!TryParseChannel(channelValue, methodName, out var channel))
            {
                return;
            }

            action?.Invoke(channel);
        }

        /// <summary>
        /// Value-returning form; an invalid channel or a null action yields defaultValue, which is
        /// why IsPlayingByChannel returns false and GetDurationByChannel returns 0 for a bad
        /// channel.
        /// </summary>
        private T ExecuteWithChannel<T>(int channelValue, string methodName, Func<VideoChannel, T> action, T defaultValue)
        {
            if (!TryParseChannel(channelValue, methodName, out var channel))
            {
                return defaultValue;
            }

            return action != null ? action(channel) : defaultValue;
        }

        /// <summary>
        /// An unready channel has already been logged by TryGetReadyVideoPlayer, so this returns
        /// silently and the action never sees a null player.
        /// </summary>
        private void ExecuteIfReady(VideoChannel channel, Action<IVideoPlayer> action)
        {
            if (!TryGetReadyVideoPlayer(channel, out PlayerChannelContext context))
            {
                return;
            }

            if (action != null)
            {
                action(context.player);
            }
        }

        /// <summary>
        /// Queries on a channel without a player return the fallback, so IsPlaying and IsPaused
        /// report false and GetDuration reports 0 instead of throwing.
        /// </summary>
        private T ExecuteIfReady<T>(VideoChannel channel, Func<IVideoPlayer, T> action, T fallback)
        {
            if (!TryGetReadyVideoPlayer(channel, out PlayerChannelContext context))
            {
                return fallback;
            }

            return action != null ? action(context.player) : fallback;
        }

        /// <summary>
        /// A null context never counts as current, and OnDestroy bumps every token, so callbacks
        /// that arrive after OnDestroy do nothing.
        /// </summary>
        private bool IsPlayRequestCurrent(PlayerChannelContext context, int token)
        {
            // The token is the value captured when a Play request began; any later Play, StopVideo
            // or OnDestroy increments the context's token, so an older capture no longer matches.
            return context != null && context.playRequestToken == token;
        }

        private void ClearPlayCoroutineIfCurrent(PlayerChannelContext context, int token)
        {
            // The handle is cleared only for the request that owns it, so a finished old request
            // cannot null out the coroutine of a newer Play.
            if (IsPlayRequestCurrent(context, token))
            {
                context.playCoroutine = null;
            }
        }

        /// <summary>
        /// Per-channel state, created once per channel and kept in m_channelContexts. The player
        /// and channelRoot are set by CreateChannel, the callbacks and coroutine by Play, and
        /// playRequestToken is compared against values captured by pending work.
        /// </summary>
        private class PlayerChannelContext
        {
            public VideoChannel channel;
            public Transform channelRoot;
            public IVideoPlayer player;
            /// <summary>
            /// Read when the adapter reports a start, not captured at bind time, so each Play's
            /// callback takes effect without rebinding the adapter.
            /// </summary>
            public Action onStartCallbackForChannel;
            public Action onFinishCallbackForChannel;
            /// <summary>
            /// Non-null while a load coroutine is running; Play and OnDestroy stop it through this
            /// handle.
            /// </summary>
            public Coroutine playCoroutine;
            /// <summary>
            /// Incremented by Play, StopVideo and OnDestroy; a pending load or download acts only
            /// while its captured copy still equals this value.
            /// </summary>
            public int playRequestToken;
        }

        private const string MainChannelRootName = "VideoChannel_Main";
        private const string SecondaryChannelRootName = "VideoChannel_Secondary";
        private const string LoadingChannelRootName = "VideoChannel_Loading";
        private const string CutSceneVideoFolderName = "CutSceneVideo";
        private const string CachedVideosFolderName = "CachedVideos";

        /// <summary>
        /// Holds one context per channel, so three entries after Init; OnDestroy clears it, after
        /// which every channel lookup returns null.
        /// </summary>
        private readonly Dictionary<VideoChannel, PlayerChannelContext> m_channelContexts =
            new Dictionary<VideoChannel, PlayerChannelContext>(3);

        /// <summary>
        /// 在 Assets 同级 &quot;Video&quot; 文件夹内的子路径，用于查找待拷贝的视频。
        /// 例如: &quot;MyCategory/&quot;。如果视频直接在 &quot;Video&quot; 根目录，可以留空。
        /// </summary>
        [Header("视频源配置")]
        [Tooltip(
            "在 Assets 同级 'Video' 文件夹内的子路径，用于查找待拷贝的视频。例如: 'MyCategory/'。如果视频直接在 'Video' 根目录，可以留空。")]
        public string
            resourcesSourceBaseFolder = ""; // e.g., "MyCategory/" 表示 Assets/Video/MyCategory/，留空则为 Assets/Video/

        /// <summary>
        /// Creates all three channels in order. Calling it again reuses the existing child nodes
        /// and adapters found by name and type, but it calls CreatePlayer and BindCallbacks on them
        /// again.
        /// </summary>
        [LuaExportWhiteList]
        public override void Init()
        {
            base.Init();
            CreateChannel(VideoChannel.Main);
            CreateChannel(VideoChannel.Secondary);
            CreateChannel(VideoChannel.Loading);

            Debug.Log("[VideoManager] 三通道初始化完成，IVideoPlayer 适配器已创建。");
        }

        // ==================== 通道内部辅助函数 ====================

        private string GetChannelRootName(VideoChannel channel)
        {
            // Any value outside the three known channels maps to the Main root name, so it would
            // share the Main node.
            switch (channel)
            {
                case VideoChannel.Main:
                    return MainChannelRootName;
                case VideoChannel.Secondary:
                    return SecondaryChannelRootName;
                case VideoChannel.Loading:
                    return LoadingChannelRootName;
                default:
                    return MainChannelRootName;
            }
        }

        /// <summary>
        /// 根据指定的通道枚举值，获取或创建对应的子节点
        /// </summary>
        private Transform GetOrCreateChannelRoot(VideoChannel channel)
        {
            // The name is fixed per channel, which lets a second lookup find the node created by
            // the first.
            var name = GetChannelRootName(channel);

            // 优先使用已存在的子节点
            var existing = transform.Find(name);
            // Reusing an existing child keeps repeated Init calls, or a scene that already
            // contains the node, from creating duplicate channel roots.
            if (existing != null)
            {
                return existing;
            }

            // 不存在则创建
            var go = new GameObject(name);
            // Passing false keeps the new node's local position, rotation and scale at identity
            // under the manager instead of preserving a world pose.
            go.transform.SetParent(transform, false);
            return go.transform;
        }

        private PlayerChannelContext GetOrCreateChannelContext(VideoChannel channel)
        {
            // Returns the existing context so that state already stored on it, such as the token,
            // survives a repeated CreateChannel.
            if (m_channelContexts.TryGetValue(channel, out var context))
            {
                return context;
            }

            context = new PlayerChannelContext { channel = channel };
            m_channelContexts[channel] = context;
            return context;
        }

        private PlayerChannelContext GetChannelContext(VideoChannel channel)
        {
            // Unlike GetOrCreateChannelContext this never adds an entry, so after OnDestroy, or
            // for a channel that was never created, it returns null.
            m_channelContexts.TryGetValue(channel, out var context);
            return context;
        }

        private bool TryGetReadyVideoPlayer(VideoChannel channel, out PlayerChannelContext context)
        {
            context = GetChannelContext(channel);
            // A context without a player counts as not ready as well, so a half-created channel is
            // treated like a missing one.
            if (context == null || context.player == null)
            {
                Debug.LogError($"[VideoManager] 通道 '{channel}' IVideoPlayer 未初始化。请确认 Init 已执行。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 创建 IVideoPlayer 实例：Add 适配器到通道根节点，并告诉适配器创建 AVPro 子组件
        /// </summary>
        private void CreateChannel(VideoChannel channel)
        {
            var context = GetOrCreateChannelContext(channel);
            context.channelRoot = GetOrCreateChannelRoot(channel);

            // An adapter already on the node is reused, so one channel never gets two adapters.
            var existingAdapter = context.channelRoot.GetComponent<AndroidMediaPlayerAdapter>();
            if (existingAdapter == null)
            {
                existingAdapter = context.channelRoot.gameObject.AddComponent<AndroidMediaPlayerAdapter>();
            }

            // From here on the channel counts as ready for TryGetReadyVideoPlayer.
            context.player = existingAdapter;

            // 通知适配器创建自己的子组件（AVPro）
            context.player.CreatePlayer();

            // 绑定回调
            if (context.player != null)
            {
                // The adapter's start and finish events go to OnChannelStarted and
                // OnChannelFinished, which look up the channel's current callbacks when the event
                // fires rather than holding a fixed delegate.
                VideoChannel capturedChannel = channel;
                context.player.BindCallbacks(
                    () => OnChannelStarted(capturedChannel),
                    () => OnChannelFinished(capturedChannel)
                );
            }
        }

        /// <summary>
        /// Lua entry point that always targets the Main channel.
        /// </summary>
        [LuaExportWhiteList]
        public void SetDisplayTargetByDefaultChannel(Transform targetDisplayTransform)
        {
            SetDisplayTargetByDefaultChannel(VideoChannel.Main, targetDisplayTransform);
        }

        /// <summary>
        /// 设置指定视频通道的视频显示目标。
        /// </summary>
        /// <param name="targetDisplayTransform">视频画面将显示在的Unity Transform物体。</param>
        public void SetDisplayTargetByDefaultChannel(VideoChannel channel, Transform targetDisplayTransform)
        {
            // 检查 VideoManager 是否已初始化
            if (!TryGetReadyVideoPlayer(channel, out PlayerChannelContext context))
            {
                // Readiness is checked before the transform, so on an unready channel only the
                // readiness error is logged.
                return;
            }

            // 检查是否提供了有效的显示Transform
            if (targetDisplayTransform == null)
            {
                Debug.LogError($"[VideoManager] SetDisplayTarget 失败：targetDisplayTransform 为空。");
                return;
            }

            context.player.SetDisplayTarget(targetDisplayTransform);
        }

        /// <summary>
        /// An invalid int is logged under this method's name and nothing is changed.
        /// </summary>
        [LuaExportWhiteList]
        public void SetDisplayTargetByChannel(int channelValue, Transform targetDisplayTransform)
        {
            ExecuteWithChannel(channelValue, nameof(SetDisplayTargetByChannel),
                channel => SetDisplayTargetByDefaultChannel(channel, targetDisplayTransform));
        }

        /// <summary>
        /// Unlike the overload above, the null transform is checked before readiness, so a null
        /// target logs its own error even on an unready channel.
        /// </summary>
        private void SetDisplayTargetToMeshByChannel(VideoChannel channel, Transform targetDisplayTransform)
        {
            // 检查是否提供了有效的显示Transform
            if (targetDisplayTransform == null)
            {
                Debug.LogError($"[VideoManager] SetDisplayTargetToMesh 失败：targetDisplayTransform 为空。");
                return;
            }

            // Forwards to the adapter's mesh variant; how the mesh is found under the transform is
            // left to the adapter.
            ExecuteIfReady(channel, videoPlayer => { videoPlayer.SetDisplayTargetToMesh(targetDisplayTransform); });
        }

        [LuaExportWhiteList]
        public void SetDisplayTargetToMeshByChannel(int channelValue, Transform targetDisplayTransform)
        {
            // Resolves the int to a channel and calls the private overload, which is reachable
            // from Lua only through this method.
            ExecuteWithChannel(channelValue, nameof(SetDisplayTargetToMeshByChannel),
                channel => SetDisplayTargetToMeshByChannel(channel, targetDisplayTransform));
        }

        private void OnChannelStarted(VideoChannel channel)
        {
            var ctx = GetChannelContext(channel);
            Debug.Log($"[VideoManager] 通道 '{channel}' Started playing.");
            // The null-conditional calls make an event after OnDestroy, when the context is gone,
            // or on a channel with no pending callback do nothing.
            ctx?.onStartCallbackForChannel?.Invoke();
        }

        private void OnChannelFinished(VideoChannel channel)
        {
            var ctx = GetChannelContext(channel);
            Debug.Log($"[VideoManager] 通道 '{channel}' Finished Playing (或 Error)。");
            // The adapter uses this same path for a normal end and for an error, so the caller's
            // finish callback cannot tell them apart.
            ctx?.onFinishCallbackForChannel?.Invoke();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The in-flight loads are stopped before the players close, so no coroutine touches a
            // closed player. Each play token is bumped, so a pending download callback, which
            // holds its context, finds its request no longer current and exits.
            foreach (var kvp in m_channelContexts)
            {
                // Null entries are skipped so that one missing context does not stop the other
                // channels from being shut down.
                var entry = kvp.Value;
                if (entry == null)
                {
                    continue;
                }

                // The token is bumped before the coroutine is stopped, so even a download callback
                // that runs during shutdown sees its request as stale.
                entry.playRequestToken++;

                if (entry.playCoroutine != null)
                {
                    StopCoroutine(entry.playCoroutine);
                    entry.playCoroutine = null;
                }

                entry.player?.Close();
            }

            // After the clear no channel is ready, so every later public call logs the
            // not-initialized error and does nothing.
            m_channelContexts.Clear();
            Debug.Log("[VideoManager] OnDestroy 已关闭所有通道视频并释放资源。");
        }

        // ==================== 播放方法 ====================

        [LuaExportWhiteList]
        public void Play(string videoName, string expectedMD5, Action onStartCallback = null,
            Action onFinishCallback = null, bool loop = false, bool autoPlay = true)
        {
            // Lua entry point for the Main channel with the same defaults as the channel overload.
            Play(VideoChannel.Main, videoName, expectedMD5, onStartCallback, onFinishCallback, loop, autoPlay);
        }

        public void Play(VideoChannel channel, string videoName, string expectedMD5, Action onStartCallback = null,
            Action onFinishCallback = null, bool loop = false, bool autoPlay = true)
        {
            if (!TryGetReadyVideoPlayer(channel, out PlayerChannelContext context))
            {
                // The finish callback is invoked even though nothing played, so a caller waiting
                // for the end of the request is not left hanging.
                onFinishCallback?.Invoke();
                return;
            }

            // A new request always wins; this only logs what it overrides, whether pending
            // callbacks, a running load or current playback.
            if (context.onStartCallbackForChannel != null || context.onFinishCallbackForChannel != null ||
                context.playCoroutine != null || context.player.IsPlaying)
            {
                Debug.LogWarning(
                    $"[VideoManager] 通道 '{channel}' 正在被新播放请求覆盖。旧状态: hasStartCb={context.onStartCallbackForChannel != null}, hasFinishCb={context.onFinishCallbackForChannel != null}, isLoading={context.playCoroutine != null}, isPlaying={context.player.IsPlaying}。新视频: {videoName}");
            }

            // The old request's callbacks are dropped here without being invoked, so a caller
            // replaced by a newer Play never gets its finish callback.
            context.onStartCallbackForChannel = onStartCallback;
            context.onFinishCallbackForChannel = onFinishCallback;

            // The old load coroutine is stopped before the new one starts, so two loads never run
            // at once on one channel.
            if (context.playCoroutine != null)
            {
                StopCoroutine(context.playCoroutine);
                context.playCoroutine = null;
            }

            // Bumping and then capturing the token marks this request as current; for example if
            // the token was 4, this request carries 5, and a still-pending download from request 4
            // is ignored when it returns.
            context.playRequestToken++;
            int token = context.playRequestToken;
            context.playCoroutine =
                StartCoroutine(PlayAndListenCoroutine(channel, context, token, videoName, expectedMD5, loop, autoPlay));
        }

        [LuaExportWhiteList]
        public void PlayByChannel(int channelValue, string videoName, string expectedMD5, Action onStartCallback = null,
            Action onFinishCallback = null, bool loop = false, bool autoPlay = true)
        {
            // An invalid channel also invokes the finish callback, matching what Play does for an
            // unready channel.
            if (!TryParseChannel(channelValue, nameof(PlayByChannel), out var channel))
            {
                onFinishCallback?.Invoke();
                return;
            }

            Play(channel, videoName, expectedMD5, onStartCallback, onFinishCallback, loop, autoPlay);
        }

        /// <summary>
        /// （内部协程）处理视频的播放流程，包括下载和播放。
        /// </summary>
        private IEnumerator PlayAndListenCoroutine(VideoChannel channel, PlayerChannelContext context, int token,
            string videoName, string expectedMD5,
            bool loop, bool autoPlay)
        {
            // The request may already be superseded by the time the coroutine runs, and then it
            // must not touch the player.
            if (!IsPlayRequestCurrent(context, token))
            {
                yield break;
            }

            // Only media that is actually playing is closed; a paused or stopped player is left
            // for Open to replace.
            if (context.player.IsPlaying)
            {
                context.player.Close();
                Debug.Log(
                    $"[VideoManager] 通道 '{channel}' 关闭当前媒体以加载新视频: {videoName}");
            }

            yield return null; // 等待一帧，确保 Close() 操作完成

            string cachedVideoPathInVideoFolder = Path.Combine(CachedVideosFolderName, videoName).Replace('\\', '/');
            string persistentDataCachedVideoTargetPath =
                Path.Combine(Application.persistentDataPath, cachedVideoPathInVideoFolder).Replace('\\', '/');

            Debug.Log($"[VideoManager] 运行时模式：尝试从 CDN 下载视频 '{videoName}'。");

            // The first callback is a no-op because ReqDownCdnFiles never invokes it; the second
            // receives the local path, or an empty value when the download failed or the MD5 check
            // rejected the file.
            ReqDownCdnFiles(videoName,
                expectedMD5,
                (pkgVer) => { },
                (downloadedAbsoluteFilePath) =>
                {
                    // The download may finish after a newer Play or after a Stop. Only the token decides whether this result still belongs to the
                    // channel.
                    if (!IsPlayRequestCurrent(context, token))
                    {
                        return;
                    }

                    // An empty path covers both a failed download and an MD5 mismatch, and both
                    // take the error branch below.
                    if (!string.IsNullOrEmpty(downloadedAbsoluteFilePath))
                    {
                        Debug.Log(
                            $"[VideoManager] 视频 '{videoName}' 下载完成，路径: {downloadedAbsoluteFilePath}。准备播放。");

                        // 将绝对路径转换为相对 StreamingAssets 或 persistentData 目录的路径
                        if (downloadedAbsoluteFilePath.Contains(Application.streamingAssetsPath))
                        {
                            // The StreamingAssets prefix and its slash are removed to form a
                            // relative path; if that folder were "SA", then "SA/Videos/intro.mp4"
                            // becomes "Videos/intro.mp4".
                            var temp = downloadedAbsoluteFilePath.Replace(Application.streamingAssetsPath + '/', "");

                            context.player.Open(temp, autoPlay, loop,
                                PlayerPathType.RelativeToStreamingAssetsFolder);
                        }
                        else
                        {
                            // Any path outside StreamingAssets is treated as relative to
                            // persistent data, with that prefix removed the same way.
                            var temp = downloadedAbsoluteFilePath.Replace(Application.persistentDataPath + '/', "");
                            context.player.Open(temp, autoPlay, loop,
                                PlayerPathType.RelativeToPersistentDataFolder);
                        }
                    }
                    else
                    {
                        Debug.LogError($"[VideoManager] 视频 '{videoName}' 下载失败或文件不存在。无法播放。");
                        // Only the finish callback fires on failure; the start callback is never
                        // raised for a video that did not open.
                        context.onFinishCallbackForChannel?.Invoke();
                    }

                    // Clears the handle in case the download completed while the coroutine was
                    // still registered, but only for the current request.
                    ClearPlayCoroutineIfCurrent(context, token);
                });

            // The coroutine ends right after issuing the request, so its handle is cleared here;
            // while the download is pending, only the token protects the channel from a stale
            // result.
            ClearPlayCoroutineIfCurrent(context, token);
        }

        // ==================== 视频控制方法 ====================
        #region video OP

        [LuaExportWhiteList]
        public void StopVideo()
        {
            // Lua entry point that stops the Main channel.
            StopVideo(VideoChannel.Main);
        }

        public void StopVideo(VideoChannel channel)
        {
            if (!TryGetReadyVideoPlayer(channel, out PlayerChannelContext context))
            {
                return;
            }

            // The callbacks are cleared before Stop so that a finish event raised by stopping does
            // not reach the caller. The play token is bumped, so a download still pending from an
            // earlier Play does not open its video after this stop.
            context.playRequestToken++;
            if (context.onStartCallbackForChannel != null)
            {
                context.onStartCallbackForChannel = null;
            }

            if (context.onFinishCallbackForChannel != null)
            {
                context.onFinishCallbackForChannel = null;
            }

            // The channel stays ready after a stop; its player and context are kept for the next
            // Play.
            context.player.Stop();
            Debug.Log($"[VideoManager] 通道 '{channel}' 视频已停止并重置。");
        }

        [LuaExportWhiteList]
        public void StopByChannel(int channelValue)
        {
            // The method group binds to the StopVideo(VideoChannel) overload, the only one that
            // fits Action<VideoChannel>.
            ExecuteWithChannel(channelValue, nameof(StopByChannel), StopVideo);
        }

        /// <summary>
        /// 暂停当前视频的播放。
        /// </summary>
        [LuaExportWhiteList]
        public void PauseVideo()
        {
            PauseVideo(VideoChannel.Main);
        }

        /// <summary>
        /// 暂停当前视频的播放。
        /// </summary>
        public void PauseVideo(VideoChannel channel)
        {
            // Pausing applies only while the video is playing, so calling it on a stopped or
            // already paused channel does nothing and logs nothing.
            ExecuteIfReady(channel, videoPlayer =>
            {
                if (videoPlayer.IsPlaying)
                {
                    videoPlayer.Pause();
                    Debug.Log($"[VideoManager] 通道 '{channel}' 视频已暂停。");
                }
            });
        }

        [LuaExportWhiteList]
        public void PauseByChannel(int channelValue)
        {
            // Binds to the PauseVideo(VideoChannel) overload through the same method-group
            // resolution.
            ExecuteWithChannel(channelValue, nameof(PauseByChannel), PauseVideo);
        }

        /// <summary>
        /// 恢复暂停的视频。
        /// </summary>
        [LuaExportWhiteList]
        public void ResumeVideo()
        {
            ResumeVideo(VideoChannel.Main);
        }

        /// <summary>
        /// 恢复暂停的视频。
        /// </summary>
        public void ResumeVideo(VideoChannel channel)
        {
            // Resuming applies only to a paused video; a stopped channel is not restarted here,
            // which takes a new Play.
            ExecuteIfReady(channel, videoPlayer =>
            {
                if (videoPlayer.IsPaused)
                {
                    videoPlayer.Play();
                    Debug.Log($"[VideoManager] 通道 '{channel}' 视频已恢复播放。");
                }
            });
        }

        [LuaExportWhiteList]
        public void ResumeByChannel(int channelValue)
        {
            // Binds to the ResumeVideo(VideoChannel) overload.
            ExecuteWithChannel(channelValue, nameof(ResumeByChannel), ResumeVideo);
        }

        /// <summary>
        /// 检查当前视频是否正在播放。
        /// </summary>
        [LuaExportWhiteList]
        public bool IsPlaying()
        {
            return IsPlaying(VideoChannel.Main);
        }

        /// <summary>
        /// 检查当前视频是否正在播放。
        /// </summary>
        public bool IsPlaying(VideoChannel channel)
        {
            // A channel without a player reports false, the same as a channel that is idle.
            return ExecuteIfReady(channel, videoPlayer => videoPlayer.IsPlaying, false);
        }

        [LuaExportWhiteList]
        public bool IsPlayingByChannel(int channelValue)
        {
            // Returns false both for an invalid channel value and for an unready channel.
            return ExecuteWithChannel(channelValue, nameof(IsPlayingByChannel), IsPlaying, false);
        }

        /// <summary>
        /// 检查当前视频是否已暂停。
        /// </summary>
        [LuaExportWhiteList]
        public bool IsPaused()
        {
            return IsPaused(VideoChannel.Main);
        }

        /// <summary>
        /// 检查当前视频是否已暂停。
        /// </summary>
        public bool IsPaused(VideoChannel channel)
        {
            // A channel without a player reports false.
            return ExecuteIfReady(channel, videoPlayer => videoPlayer.IsPaused, false);
        }

        [LuaExportWhiteList]
        public bool IsPausedByChannel(int channelValue)
        {
            // Returns false for an invalid channel value or an unready channel.
            return ExecuteWithChannel(channelValue, nameof(IsPausedByChannel), IsPaused, false);
        }

        /// <summary>
        /// 跳转到视频的指定时间。
        /// </summary>
        /// <param name="time">要跳转到的时间（秒）。</param>
        [LuaExportWhiteList]
        public void Seek(double time)
        {
            Seek(VideoChannel.Main, time);
        }

        /// <summary>
        /// 跳转到视频的指定时间。
        /// </summary>
        /// <param name="time">要跳转到的时间（秒）。</param>
        public void Seek(VideoChannel channel, double time)
        {
            // The time is passed to the adapter unchanged; clamping to the duration, if any, is
            // left to the adapter.
            ExecuteIfReady(channel, videoPlayer => videoPlayer.Seek(time));
        }

        [LuaExportWhiteList]
        public void SeekByChannel(int channelValue, double time)
        {
            VideoChannel channel;
            // Parses the channel inline instead of through ExecuteWithChannel, but logs the same
            // message format.
            if (!TryGetChannelFromInt(channelValue, out channel))
            {
                Debug.LogError($"[VideoManager] SeekByChannel 失败：非法通道值 '{channelValue}'。");
                return;
            }

            Seek(channel, time);
        }

        /// <summary>
        /// 设置视频的播放速率。
        /// </summary>
        /// <param name="rate">播放速率（例如，1.0为正常速度，2.0为两倍速）。</param>
        [LuaExportWhiteList]
        public void SetSpeedRate(float rate)
        {
            SetSpeedRate(VideoChannel.Main, rate);
        }

        /// <summary>
        /// 设置视频的播放速率。
        /// </summary>
        /// <param name="rate">播放速率（例如，1.0为正常速度，2.0为两倍速）。</param>
        public void SetSpeedRate(VideoChannel channel, float rate)
        {
            // The rate is passed through without range checks, so any value, including 0 or a
            // negative one, reaches the adapter.
            ExecuteIfReady(channel, videoPlayer => videoPlayer.SetSpeedRate(rate));
        }

        [LuaExportWhiteList]
        public void SetSpeedRateByChannel(int channelValue, float rate)
        {
            VideoChannel channel;
            // Same inline parse as in SeekByChannel, with this method's name in the error.
            if (!TryGetChannelFromInt(channelValue, out channel))
            {
                Debug.LogError($"[VideoManager] SetSpeedRateByChannel 失败：非法通道值 '{channelValue}'。");
                return;
            }

            SetSpeedRate(channel, rate);
        }

        /// <summary>
        /// 获取当前视频的总时长（秒）。
        /// </summary>
        [LuaExportWhiteList]
        public double GetDuration()
        {
            return GetDuration(VideoChannel.Main);
        }

        /// <summary>
        /// 获取当前视频的总时长（秒）。
        /// </summary>
        public double GetDuration(VideoChannel channel)
        {
            // Reports 0 for an unready channel, which callers cannot tell apart from a video of
            // zero length.
            return ExecuteIfReady(channel, videoPlayer => videoPlayer.GetDurationBySecond(), 0d);
        }

        [LuaExportWhiteList]
        public double GetDurationByChannel(int channelValue)
        {
            // Returns 0 for an invalid channel value.
            return ExecuteWithChannel(channelValue, nameof(GetDurationByChannel), GetDuration, 0d);
        }

        #endregion


        // ==================== 网络下载接口 ====================

        /// <summary>
        /// 请求从 CDN 下载指定名称的文件。
        /// </summary>
        /// <param name="fileName">要从 CDN 请求的视频文件名（不含版本号）。</param>
        /// <param name="expectedMD5">【关键】从服务器版本信息中获取的期望 MD5 值。</param>
        /// <param name="onDownloadSuccess">保留参数，当前不会被调用。</param>
        /// <param name="onDownloadFailed">下载结束时的回调 (提供文件本地路径)。</param>
        [LuaExportWhiteList]
        public void ReqDownCdnFiles(string fileName, string expectedMD5, Action<int> onDownloadSuccess,
            Action<string> onDownloadFailed)
        {
            // Every request is placed under "Videos/", so a fileName of "intro.mp4" is requested
            // as "Videos/intro.mp4".
            fileName = "Videos/" + fileName; // 确保文件名有正确的路径前缀
            Debug.Log($"[VideoManager] ReqDownCdnFiles 已被调用，请求下载文件: {fileName}。");
            // The end callback is passed in the failure slot, and the success slot is null, so
            // onDownloadSuccess is never invoked. A file whose MD5 differs from the expected one
            // ends as a failed download (empty path).
            Action<string> onDownloadEnd = onDownloadFailed;
            // With a null or empty expected MD5 the caller's callback is passed through unwrapped
            // and no hash check is made here.
            if (!string.IsNullOrEmpty(expectedMD5))
            {
                onDownloadEnd = path =>
                {
                    // CalculateMD5 returns lowercase hex and the comparison ignores case, so an
                    // expected value in uppercase still matches; a missing file hashes to null and
                    // is rejected as well.
                    if (!string.IsNullOrEmpty(path) && !string.Equals(CalculateMD5(path), expectedMD5, StringComparison.OrdinalIgnoreCase))
                    {
                        Debug.LogError($"[VideoManager] 文件 '{fileName}' MD5 校验失败。");
                        path = null;
                    }
                    onDownloadFailed?.Invoke(path);
                };
            }
            // The expected MD5 is also given to the loader, alongside the wrapped callback that
            // checks the hash here.
            UT_ResourceLoadManager.Instance.OnLoadCdnFile(fileName, null, onDownloadEnd, expectedMD5);
        }

        /// <summary>
        /// 请求从 CDN 批量下载多个指定名称的文件。
        /// </summary>
        /// <param name="fileNames">要从 CDN 请求的文件名数组（相对于 CDN 根目录）。</param>
        /// <param name="expectedMD5s">对应文件名的期望 MD5 值数组。</param>
        /// <param name="onAllDownloadsComplete">所有下载尝试完成后的总回调（可能包含部分失败）。</param>
        [LuaExportWhiteList]
        public void DownloadMultipleCdnFiles(string[] fileNames, string[] expectedMD5s, Action onAllDownloadsComplete)
        {
            // The batch runs as a coroutine on this object, so it stops if the object is destroyed
            // before the requests are issued.
            StartCoroutine(DownloadMultipleFilesCoroutine(fileNames, expectedMD5s, onAllDownloadsComplete));
        }

        /// <summary>
        /// 批量下载文件协程。
        /// </summary>
        private IEnumerator DownloadMultipleFilesCoroutine(string[] fileNames, string[] expectedMD5s,
            Action onAllDownloadsComplete)
        {
            // Mismatched arrays fail the whole batch before any download starts, yet the
            // completion callback still fires.
            if (fileNames.Length != expectedMD5s.Length)
            {
                Debug.LogError("[VideoManager] DownloadMultipleFiles: 文件名数组和MD5数组长度不匹配。");
                onAllDownloadsComplete?.Invoke();
                yield break;
            }

            // With zero files no download callback ever runs, so an empty batch completes here.
            int totalFilesToProcess = fileNames.Length;
            if (totalFilesToProcess == 0)
            {
                onAllDownloadsComplete?.Invoke();
                yield break;
            }
            // Counts every ended download, whether it succeeded or failed; the batch reports no
            // per-file results.
            int attemptedDownloads = 0; // 记录已尝试下载的文件数量（成功或失败）
            bool allCallbacksCompleted = false;

            Debug.Log(
                $"[VideoManager] DownloadMultipleCdnFiles: 开始下载 {fileNames.Length} 个文件。");
            // All requests are issued in one frame without waiting; completion depends only on how
            // many end callbacks arrive.
            for (int i = 0; i < totalFilesToProcess; i++)
            {
                ReqDownCdnFiles(fileNames[i], expectedMD5s[i],
                    // onDownloadSuccess 回调
                    (pkgVer) => { },
                    // onDownloadFailed 回调
                    (filePath) =>
                    {
                        // Each end callback updates the shared counter while holding a lock on
                        // this object.
                        lock (this) // 线程安全地访问计数器
                        {
                            attemptedDownloads++;
                            // With 3 files the third callback brings the count to 3 and fires
                            // completion; the flag keeps any extra callback from firing it again.
                            if (attemptedDownloads == totalFilesToProcess && !allCallbacksCompleted)
                            {
                                // 确保只在所有下载尝试都完成后触发一次总回调
                                Debug.Log(
                                    $"[VideoManager] DownloadMultipleFiles: 所有 '{totalFilesToProcess}' 个文件下载尝试完成。触发回调。");
                                onAllDownloadsComplete?.Invoke();
                                allCallbacksCompleted = true;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// 计算给定文件的MD5哈希值。
        /// </summary>
        private string CalculateMD5(string filePath)
        {
            // A missing file yields null, which never matches a non-empty expected MD5, so the
            // download is treated as failed.
            if (!File.Exists(filePath))
            {
                Debug.LogWarning($"[VideoManager] MD5计算：文件不存在: {filePath}");
                return null;
            }

            using (MD5 md5 = MD5.Create())
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    byte[] hash = md5.ComputeHash(stream);
                    // BitConverter gives dash-separated uppercase pairs such as "9E-10-7D";
                    // removing the dashes and lowercasing yields 32 hex characters, for example
                    // "9e107d…".
                    return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}
