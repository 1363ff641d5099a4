namespace valrilix.libvlc
{
    /// <summary>
    /// The calls the media adapter makes besides those above: stop, release, rate and length.
    /// </summary>
    public partial class MediaPlayerMesh
    {
        /// <summary>Stops the media; Update then sees Stopped and raises the stop event once.</summary>
        public void Stop()
        {
            if (m_Playback != null)
            {
                m_Playback.Stop();
            }
        }

        /// <summary>Frees the libvlc player; the next Play builds a new one.</summary>
        public void Release()
        {
            if (m_Playback != null)
            {
                m_Playback.Dispose();
                m_Playback = null;
            }
            m_VidioState = Core.libvlc_state_t.libvlc_NothingSpecial;
            m_LastState = Core.libvlc_state_t.libvlc_NothingSpecial;
        }

        public void SetRate(float rate)
        {
            if (m_Playback != null)
            {
                m_Playback.SetRate(rate);
            }
        }

        /// <summary>The media's length in seconds, 0 while unknown.</summary>
        public double GetDurationBySecond()
        {
            long ms = m_Playback != null ? m_Playback.GetLength() : -1;
            return ms > 0 ? ms / 1000.0 : 0;
        }
    }
}
