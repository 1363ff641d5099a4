using System;
using UnityEngine;

namespace IxdeVio.Base
{
    /// <summary>
    /// The player a VideoManager channel drives; the start and finish callbacks bound here are the
    /// channel's.
    /// </summary>
    public interface IVideoPlayer
    {
        void CreatePlayer();
        void BindCallbacks(Action onStarted, Action onFinished);
        void SetDisplayTarget(Transform target);
        void SetDisplayTargetToMesh(Transform target);
        void Open(string path, bool autoPlay, bool loop, PlayerPathType pathType);
        void Play();
        void Pause();
        void Stop();
        void Close();
        void Seek(double timeInSeconds);
        void SetSpeedRate(float rate);
        double GetDurationBySecond();
        bool IsPlaying { get; }
        bool IsPaused { get; }
    }
}
