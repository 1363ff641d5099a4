/*
 * Plays a media URL through a VLCPlayback and shows its frames on this object's MeshRenderer.
 * Awake gives the renderer its own material and can start playback. The first Play creates the
 * playback and texture, and later calls reuse that playback. Each Update copies the newest frame
 * buffer into the texture, then polls the player state to raise OnPlayEvent and OnStopEvent, or to
 * restart when looping. The flags m_HasPlayed and m_HasStopFired are shared by Play, the state
 * polling and EmitStopEventOnce, so each event fires once per start or stop.
 */
using UnityEngine;
using valrilix.libvlc.Core;

namespace valrilix.libvlc
{
    /// <summary>
    /// 挂在有 MeshRenderer 的 GameObject 上，视频解码后将每帧贴到 Mesh 的主贴图上。
    /// 播放来源：本地文件路径或 http(s) 网络地址。
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public partial class MediaPlayerMesh : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("媒体URL地址")]
        private string m_Url;
        /// <summary>
        /// Read only when the playback is first created; later Play calls reuse it, so changing
        /// width or height afterwards resizes nothing. Zero falls back to 1280 here and 720 for the
        /// height.
        /// </summary>
        [SerializeField]
        [Tooltip("输出分辨率宽度，<=0 使用默认值")]
        [Min(0f)]
        private int m_Width = 1280;
        [SerializeField]
        [Tooltip("输出分辨率高度，<=0 使用默认值")]
        [Min(0f)]
        private int m_Height = 720;
        [SerializeField]
        [Tooltip("启动时自动播放")]
        private bool m_PlayOnAwake = false;
        [SerializeField]
        [Tooltip("是否循环播放")]
        private bool m_Loop = false;
        [SerializeField]
        [Tooltip("是否静音")]
        private bool m_Mute = true;

        /// <summary>
        /// Sized to the output resolution as RGB24, 3 bytes per pixel, so at 1280×720 each buffer
        /// must hold 2,764,800 bytes for LoadRawTextureData.
        /// </summary>
        private Texture2D m_Texture;
        private VLCPlayback m_Playback;
        private MeshRenderer m_MeshRenderer;
        private Material m_Material;
        /// <summary>
        /// State polled this frame; m_LastState holds the previous frame's value so only changes
        /// are handled.
        /// </summary>
        private libvlc_state_t m_VidioState = libvlc_state_t.libvlc_NothingSpecial;
        private libvlc_state_t m_LastState = libvlc_state_t.libvlc_NothingSpecial;
        /// <summary>
        /// Blocks repeat play events until a stop or a new Play clears it.
        /// </summary>
        private bool m_HasPlayed = false;
        private bool m_HasStopFired = false;

        public UnityEngine.Events.UnityEvent OnPlayEvent = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent OnStopEvent = new UnityEngine.Events.UnityEvent();

        public libvlc_state_t VidioState
        {
            get { return m_VidioState; }
        }

        /// <summary>当前是否正在播放（Playing）</summary>
        public bool IsPlaying
        {
            get { return m_Playback != null && m_Playback.IsPlaying(); }
        }

        private void Awake()
        {
            m_MeshRenderer = GetComponent<MeshRenderer>();
            if (m_MeshRenderer != null)
            {
                if (m_MeshRenderer.sharedMaterial != null)
                {
                    // Copying the shared material keeps the texture and UV flip from reaching
                    // other renderers that share it; the copy is destroyed in OnDestroy.
                    m_Material = new Material(m_MeshRenderer.sharedMaterial);
                }
                else
                {
                    // With no material assigned, an unlit textured shader is tried first, then
                    // Standard.
                    Shader shader = Shader.Find("Unlit/Texture");
                    if (shader == null)
                    {
                        shader = Shader.Find("Standard");
                    }
                    m_Material = new Material(shader);
                }
                m_MeshRenderer.material = m_Material;
            }
            if (m_PlayOnAwake && !string.IsNullOrEmpty(m_Url))
            {
                Play();
            }
        }

        private void Update()
        {
            UpdateVideoTexture();
            UpdateMediaStates();
        }

        public void SetLoop(bool loop)
        {
            m_Loop = loop;
        }

        /// <summary>设置播放地址（本地路径或 http(s) 网络地址）</summary>
        public void SetSource(string url, bool playNow = false)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            m_Url = url;
            if (playNow)
            {
                Play();
            }
        }

        /// <summary>使用当前 Url 开始或重新播放</summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(m_Url))
            {
                return;
            }
            // Clearing the flags lets a restart raise OnPlayEvent and OnStopEvent again.
            ResetMediaState();

            if (m_Playback == null)
            {
                // The first call passes m_Url to the VLCPlayback constructor instead of calling
                // Play on it.
                EnsurePlaybackAndTexture();
                return;
            }

            m_Playback.Play(m_Url);
        }

        /// <summary>暂停</summary>
        public void Pause()
        {
            if (m_Playback != null)
            {
                m_Playback.Pause();
            }
        }

        /// <summary>恢复继续播放</summary>
        public void Resume()
        {
            if (m_Playback != null)
            {
                m_Playback.Resume();
            }
        }

        /// <summary>跳转到毫秒位置</summary>
        public void Seek(long timeMs)
        {
            if (m_Playback != null)
            {
                m_Playback.Seek(timeMs);
            }
        }

        /// <summary>设置音量</summary>
        public void SetVolume(float volume)
        {
            if (m_Playback != null)
            {
                m_Playback.SetVolume(volume);
            }
        }

        /// <summary>当前播放进度（秒）</summary>
        public double GetTime()
        {
            if (m_Playback == null)
            {
                return 0;
            }
            // The player reports milliseconds, so 1500 becomes 1.5 seconds.
            return m_Playback.GetTime() / 1000.0;
        }

        private void EnsurePlaybackAndTexture()
        {
            RecreateTextureIfNeeded();
            // Same fallback as RecreateTextureIfNeeded, so the decode size and texture size match.
            int w = m_Width > 0 ? m_Width : 1280;
            int h = m_Height > 0 ? m_Height : 720;
            m_Playback = new VLCPlayback(w, h, m_Url, m_Mute);
        }

        private void RecreateTextureIfNeeded()
        {
            // 输出分辨率
            int w = m_Width > 0 ? m_Width : 1280;
            int h = m_Height > 0 ? m_Height : 720;
            // A texture of the right size is kept; only a size change destroys and rebuilds it.
            if (m_Texture != null && m_Texture.width == w && m_Texture.height == h)
            {
                return;
            }
            if (m_Texture != null)
            {
                Destroy(m_Texture);
            }
            m_Texture = new Texture2D(w, h, TextureFormat.RGB24, false, false);
            m_Texture.wrapMode = TextureWrapMode.Clamp;
            m_Texture.filterMode = FilterMode.Bilinear;
            // 确保主纹理已绑定；VLC 回调的数据上下翻转，用 scale/offset 显示为正常朝向
            if (m_Material != null)
            {
                m_Material.mainTexture = m_Texture;
                // A scale of -1 with an offset of 1 maps v to 1 - v, so v = 0 samples the top row
                // and the image shows upright.
                m_Material.mainTextureScale = new Vector2(1f, -1f);
                m_Material.mainTextureOffset = new Vector2(0f, 1f);
            }
        }

        private void UpdateVideoTexture()
        {
            if (m_Playback == null || m_Texture == null)
            {
                return;
            }
            byte[] rgbaData;
            // Frames are uploaded only when the playback hands back a non-empty buffer; otherwise
            // the last frame stays on screen.
            if (m_Playback.GetRgbaBuffer(out rgbaData) && rgbaData != null && rgbaData.Length > 0)
            {
                m_Texture.LoadRawTextureData(rgbaData);
                // No mipmaps are rebuilt, matching a texture created without them.
                m_Texture.Apply(false);
            }
        }

        private void UpdateMediaStates()
        {
            if (m_Playback == null)
            {
                return;
            }

            m_VidioState = m_Playback.RawState;
            if (m_VidioState == m_LastState)
            {
                return;
            }

            // A move to Playing from Paused is a resume and fires nothing; m_HasPlayed keeps later
            // changes from firing again until a stop or reset.
            if (m_VidioState == libvlc_state_t.libvlc_Playing && m_LastState != libvlc_state_t.libvlc_Playing && m_LastState != libvlc_state_t.libvlc_Paused && !m_HasPlayed)
            {
                OnPlayEvent?.Invoke();
                m_HasPlayed = true;
                m_HasStopFired = false;
            }

            if (m_VidioState == libvlc_state_t.libvlc_Ended)
            {
                if (m_Loop)
                {
                    // Both states return to NothingSpecial so the next Playing counts as a fresh
                    // start and raises OnPlayEvent again. The return skips the m_LastState update
                    // below.
                    ResetMediaState();
                    m_VidioState = libvlc_state_t.libvlc_NothingSpecial;
                    m_LastState = libvlc_state_t.libvlc_NothingSpecial;
                    m_Playback.Play(m_Url);
                    return;
                }

                EmitStopEventOnce();
            }
            else if (m_VidioState == libvlc_state_t.libvlc_Stopped || m_VidioState == libvlc_state_t.libvlc_Error)
            {
                // Stopped and Error both end playback for listeners, the same as an Ended without
                // looping.
                EmitStopEventOnce();
            }

            m_LastState = m_VidioState;
        }

        private void ResetMediaState()
        {
            m_HasPlayed = false;
            m_HasStopFired = false;
        }

        private void EmitStopEventOnce()
        {
            if (m_HasStopFired)
            {
                return;
            }

            m_HasStopFired = true;
            // Clearing m_HasPlayed lets a later Playing raise OnPlayEvent again.
            m_HasPlayed = false;
            OnStopEvent?.Invoke();
        }

        private void OnDestroy()
        {
            if (m_Playback != null)
            {
                // The playback is disposed before its texture is destroyed. Clearing the reference
                // makes later Pause, Seek or GetTime calls do nothing.
                m_Playback.Dispose();
                m_Playback = null;
            }
            if (m_Texture != null)
            {
                Destroy(m_Texture);
                m_Texture = null;
            }
            if (m_Material != null)
            {
                Destroy(m_Material);
                m_Material = null;
            }
        }
    }
}
