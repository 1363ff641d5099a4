/*
 * Drives a libvlc playback from a MonoBehaviour. OpenAndPlay stores the URL, and Play either
 * creates a VLCPlayback for it or restarts the existing one. The other controls forward to that
 * playback when one exists and do nothing otherwise. Each frame, Update compares the playback's
 * raw state with the last one seen and turns the changes into OnPlayEvent and OnStopEvent.
 * Release, which also runs on destroy, disposes the playback and clears the field.
 */
using UnityEngine;
using valrilix.libvlc.Core;

namespace valrilix.libvlc
{
    /// <summary>
    /// The libvlc player that shows its picture in the Android view over the game. It plays through
    /// the same VLCPlayback as MediaPlayerMesh; its picture belongs to that view, so no frame is
    /// read here. Play and stop events fire once each, as MediaPlayerMesh's do.
    /// </summary>
    public class MediaPlayerAndroid : MonoBehaviour
    {
        /// <summary>
        /// Width and Height are used only as the first two VLCPlayback constructor arguments.
        /// </summary>
        private const int Width = 1280;
        private const int Height = 720;
        private VLCPlayback m_Playback;
        private string m_Url;
        /// <summary>
        /// This is the state Update saw last; Play resets it, so the next Playing fires OnPlayEvent
        /// again.
        /// </summary>
        private libvlc_state_t m_LastState = libvlc_state_t.libvlc_NothingSpecial;

        public UnityEngine.Events.UnityEvent OnPlayEvent = new UnityEngine.Events.UnityEvent();
        public UnityEngine.Events.UnityEvent OnStopEvent = new UnityEngine.Events.UnityEvent();

        public libvlc_state_t State
        {
            get { return m_Playback != null ? m_Playback.RawState : libvlc_state_t.libvlc_NothingSpecial; }
        }

        public bool IsPlaying
        {
            get { return m_Playback != null && m_Playback.IsPlaying(); }
        }

        public void OpenAndPlay(string url, bool autoPlay)
        {
            m_Url = url;
            if (autoPlay)
            {
                Play();
            }
        }

        public void Play()
        {
            if (string.IsNullOrEmpty(m_Url))
            {
                return;
            }
            m_LastState = libvlc_state_t.libvlc_NothingSpecial;
            if (m_Playback == null)
            {
                // The first Play creates the playback with the URL; later calls reuse it and only
                // hand it the URL.
                m_Playback = new VLCPlayback(Width, Height, m_Url, false);
            }
            else
            {
                m_Playback.Play(m_Url);
            }
        }

        public void Pause() { m_Playback?.Pause(); }

        public void Resume() { m_Playback?.Resume(); }

        public void Stop() { m_Playback?.Stop(); }

        public void Seek(long timeMs) { m_Playback?.Seek(timeMs); }

        public void SetMute(float value) { m_Playback?.SetVolume(value); }

        public void SetRate(float rate) { m_Playback?.SetRate(rate); }

        public double GetTimeInSeconds()
        {
            // GetTime is in milliseconds, so 12500 gives 12.5 seconds; with no playback the result
            // is 0.
            return m_Playback != null ? m_Playback.GetTime() / 1000.0 : 0;
        }

        public double GetDurationBySecond()
        {
            long ms = m_Playback != null ? m_Playback.GetLength() : -1;
            // A length of 0 or below, or no playback at all, gives 0 seconds instead of a negative
            // value.
            return ms > 0 ? ms / 1000.0 : 0;
        }

        public void Release()
        {
            m_Playback?.Dispose();
            // With the field cleared, State reports NothingSpecial, Update returns early, and the
            // next Play builds a new VLCPlayback.
            m_Playback = null;
        }

        private void Update()
        {
            libvlc_state_t state = State;
            if (m_Playback == null || state == m_LastState)
            {
                return;
            }
            // Playing right after Paused is a resume and fires nothing; Playing after any other
            // state fires OnPlayEvent.
            if (state == libvlc_state_t.libvlc_Playing && m_LastState != libvlc_state_t.libvlc_Paused)
            {
                OnPlayEvent.Invoke();
            }
            else if (state == libvlc_state_t.libvlc_Ended || state == libvlc_state_t.libvlc_Error ||
                     (state == libvlc_state_t.libvlc_Stopped && m_LastState != libvlc_state_t.libvlc_Ended))
            {
                // This runs on Ended, on Error, or on Stopped not preceded by Ended, so an end
                // followed by a stop fires one event, not two.
                OnStopEvent.Invoke();
            }
            m_LastState = state;
        }

        private void OnDestroy()
        {
            Release();
        }
    }
}
