using System;
using System.Runtime.InteropServices;
using VlcPlayer;

namespace valrilix.libvlc
{
    /// <summary>
    /// One libvlc player decoding into memory: every frame comes as RV24 (w*h*3 bytes) through the
    /// video callbacks on libvlc's thread, and GetRgbaBuffer hands the newest one to the caller.
    /// </summary>
    public class VLCPlayback : IDisposable
    {
        private readonly int m_Width;
        private readonly int m_Height;
        private readonly bool m_Mute;
        private readonly byte[] m_Frame;
        private readonly object m_FrameLock = new object();
        private IntPtr m_Instance;
        private IntPtr m_Player;
        private IntPtr m_Picture;
        private bool m_NewFrame;
        // Held here so that the garbage collector keeps them while libvlc can call them.
        private readonly VideoLockCallback m_Lock;
        private readonly VideoUnlockCallback m_Unlock;
        private readonly VideoDisplayCallback m_Display;

        public VLCPlayback(int width, int height, string url, bool mute)
        {
            m_Width = width;
            m_Height = height;
            m_Mute = mute;
            m_Frame = new byte[width * height * 3];
            m_Picture = Marshal.AllocHGlobal(m_Frame.Length);
            string[] args = { "--no-xlib", "--quiet", "--no-video-title-show" };
            m_Instance = LibVlcNative.NewInstance(args.Length, args);
            if (m_Instance == IntPtr.Zero)
            {
                UnityEngine.Debug.LogError("[VLCPlayback] libvlc_new failed");
                return;
            }
            m_Player = LibVlcNative.NewMediaPlayer(m_Instance);
            m_Lock = (IntPtr opaque, ref IntPtr planes) => { planes = m_Picture; return IntPtr.Zero; };
            m_Unlock = (IntPtr opaque, IntPtr picture, ref IntPtr planes) => { };
            m_Display = OnDisplay;
            LibVlcNative.SetVideoCallbacks(m_Player, m_Lock, m_Unlock, m_Display, IntPtr.Zero);
            LibVlcNative.SetVideoFormat(m_Player, "RV24", (uint)width, (uint)height, (uint)width * 3);
            Play(url);
        }

        /// <summary>The player's state; Error when libvlc could not be started.</summary>
        public valrilix.libvlc.Core.libvlc_state_t RawState
        {
            get { return m_Player == IntPtr.Zero ? valrilix.libvlc.Core.libvlc_state_t.libvlc_Error : LibVlcNative.GetPlayerState(m_Player); }
        }

        /// <summary>Opens url (a path, or a location such as file:///… or http://…) and plays it from the start.</summary>
        public void Play(string url)
        {
            if (m_Player == IntPtr.Zero || string.IsNullOrEmpty(url))
                return;
            IntPtr media = url.Contains("://")
                ? LibVlcNative.NewMediaFromLocation(m_Instance, url)
                : LibVlcNative.NewMediaFromPath(m_Instance, url);
            if (media == IntPtr.Zero)
                return;
            if (m_Mute)
                LibVlcNative.AddMediaOption(media, ":no-audio");
            LibVlcNative.SetMedia(m_Player, media);
            // The player holds its own reference to the media.
            LibVlcNative.ReleaseMedia(media);
            LibVlcNative.Play(m_Player);
        }

        public void Pause() { if (m_Player != IntPtr.Zero) LibVlcNative.SetPause(m_Player, 1); }

        public void Resume() { if (m_Player != IntPtr.Zero) LibVlcNative.SetPause(m_Player, 0); }

        public void Stop() { if (m_Player != IntPtr.Zero) LibVlcNative.Stop(m_Player); }

        /// <summary>Milliseconds from the start.</summary>
        public void Seek(long timeMs) { if (m_Player != IntPtr.Zero) LibVlcNative.SetTime(m_Player, timeMs); }

        /// <summary>0 is silent and 1 nominal (libvlc's 100 %).</summary>
        public void SetVolume(float volume) { if (m_Player != IntPtr.Zero) LibVlcNative.SetVolume(m_Player, (int)(volume * 100)); }

        public void SetRate(float rate) { if (m_Player != IntPtr.Zero) LibVlcNative.SetRate(m_Player, rate); }

        /// <summary>Milliseconds played, -1 when nothing plays.</summary>
        public long GetTime() { return m_Player == IntPtr.Zero ? -1 : LibVlcNative.GetTime(m_Player); }

        /// <summary>The media's length in milliseconds, -1 while unknown.</summary>
        public long GetLength() { return m_Player == IntPtr.Zero ? -1 : LibVlcNative.GetLength(m_Player); }

        public bool IsPlaying() { return m_Player != IntPtr.Zero && LibVlcNative.IsPlaying(m_Player); }

        /// <summary>
        /// True with a copy of the newest frame when one came since the last call; false otherwise.
        /// </summary>
        public bool GetRgbaBuffer(out byte[] data)
        {
            lock (m_FrameLock)
            {
                data = m_NewFrame ? (byte[])m_Frame.Clone() : null;
                bool fresh = m_NewFrame;
                m_NewFrame = false;
                return fresh;
            }
        }

        private void OnDisplay(IntPtr opaque, IntPtr picture)
        {
            lock (m_FrameLock)
            {
                Marshal.Copy(m_Picture, m_Frame, 0, m_Frame.Length);
                m_NewFrame = true;
            }
        }

        public void Dispose()
        {
            if (m_Player != IntPtr.Zero)
            {
                // Stop waits for libvlc's threads, so no callback runs after the buffer is freed.
                LibVlcNative.Stop(m_Player);
                LibVlcNative.ReleaseMediaPlayer(m_Player);
                m_Player = IntPtr.Zero;
            }
            if (m_Instance != IntPtr.Zero)
            {
                LibVlcNative.ReleaseInstance(m_Instance);
                m_Instance = IntPtr.Zero;
            }
            if (m_Picture != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_Picture);
                m_Picture = IntPtr.Zero;
            }
        }
    }
}
