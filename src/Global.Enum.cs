/*
 * Shared contracts: where a media path is resolved from, a video player interface, an initialize
 * and uninitialize pair with a status flag, and a settable index.
 */
using UnityEngine;

public enum PlayerPathType
{
    AbsolutePathOrURL = 0,
    RelativeToStreamingAssetsFolder = 1,
    RelativeToPersistentDataFolder = 2,
    RelativeToResourcesFolder = 3,
}

public interface IVideoPlayer
{
    void AttachTo(Transform transform);
    void DetachFrom(Transform transform);
    /// <summary>
    /// The PlayerPathType argument tells how the path string is to be resolved, as a full path or
    /// URL or relative to one of three folders.
    /// </summary>
    void Open(string path, bool IsMulti, bool isFlip, PlayerPathType type);
    /// <summary>
    /// Prepare takes two callbacks, the first for success and the second for failure.
    /// </summary>
    void Prepare(System.Action action, System.Action failedEvent);
    void Play();
    void Pause();
    void Resume();
    void Stop();
    /// <summary>
    /// Seek takes a double time, while SeekFast takes a float.
    /// </summary>
    void Seek(double time);
    void SeekFast(float time);
    bool IsPlaying();
    bool IsFinished();
    double GetCurrentTime();
    void Close();
}

public interface IInitializable
{
    void Initialize();
    bool IsInitialized { get; }
    void Uninitialize();
}

public interface IIndexable
{
    int Index { get; set; }
}
