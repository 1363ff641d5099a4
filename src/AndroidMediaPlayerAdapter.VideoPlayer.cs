using System;

/// <summary>
/// The adapter as a VideoManager channel's player (IxdeVio.Base.IVideoPlayer, not the older
/// global one): the libvlc players are made by the display target calls, so CreatePlayer has
/// nothing to make.
/// </summary>
public partial class AndroidMediaPlayerAdapter : IxdeVio.Base.IVideoPlayer
{
    void IxdeVio.Base.IVideoPlayer.CreatePlayer() { }

    void IxdeVio.Base.IVideoPlayer.BindCallbacks(Action onStarted, Action onFinished) { SetCompatCallbacks(onStarted, onFinished); }

    void IxdeVio.Base.IVideoPlayer.Open(string path, bool autoPlay, bool loop, PlayerPathType pathType) { OpenMedia(path, autoPlay, loop, pathType); }

    /// <summary>A paused media goes on from where it stopped; anything else plays from the start.</summary>
    void IxdeVio.Base.IVideoPlayer.Play()
    {
        if (!IsPaused())
        {
            PlayMedia();
        }
        else if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.Resume();
        }
        else
        {
            Android_Player?.Resume();
        }
    }

    void IxdeVio.Base.IVideoPlayer.Pause() { PauseMedia(); }

    void IxdeVio.Base.IVideoPlayer.Stop() { StopMedia(); }

    void IxdeVio.Base.IVideoPlayer.Close() { ReleaseMediaResources(); }

    void IxdeVio.Base.IVideoPlayer.SetSpeedRate(float rate)
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            Mesh_Player?.SetRate(rate);
        }
        else
        {
            Android_Player?.SetRate(rate);
        }
    }

    double IxdeVio.Base.IVideoPlayer.GetDurationBySecond()
    {
        if (m_eDisplayMode == DisplayMode.Mesh)
        {
            return Mesh_Player?.GetDurationBySecond() ?? 0.0;
        }
        return Android_Player?.GetDurationBySecond() ?? 0.0;
    }

    bool IxdeVio.Base.IVideoPlayer.IsPlaying => IsPlaying();

    bool IxdeVio.Base.IVideoPlayer.IsPaused => IsPaused();
}
