using UnityEngine;

/// <summary>
/// A native media player behind one display target: a Transform holding the player's view
/// (SetDisplayTarget) or a mesh that shows its frames (SetDisplayTargetToMesh).
/// </summary>
public interface IMediaPlayerAdapter
{
    void SetDisplayTarget(Transform target);
    void SetDisplayTargetToMesh(Transform target);
    void OpenMedia(string sourcePath, bool autoPlay, bool loopPlayback, PlayerPathType pathType);
    void PlayMedia();
    void StopMedia();
    void PauseMedia();
    void ReleaseResources();
    void Seek(double timeInSeconds);
    void SetMuted(float value);
    bool IsPlaying();
    bool IsPaused();
    double GetTimeInSeconds();
}
