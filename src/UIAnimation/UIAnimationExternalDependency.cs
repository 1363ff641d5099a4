using System;
using UnityEngine;

namespace UIAnimation
{
    /// <summary>
    /// The services the UI animation library takes from the game: sound, the UI camera, animation events, Spine
    /// playback, frame-time reports and the effect quality. Each hook is null until the game assigns it
    /// (UIAnimationExtern.InitExternalDependency).
    /// </summary>
    public static class UIAnimationExternalDependency
    {
        public enum EffectQualityLevel { Lowest, Low, Highest }

        public static Action<string, bool> PlaySound;
        public static Action<string> StopSound;
        public static Func<string, float> GetAudioLength;

        public static Func<Camera> GetUICamera;
        public static Action<int, string, GameObject> PostAnimEvent;

        public static Func<GameObject, int, string, float> GetSpineLength;
        public static Action<GameObject, int, bool, string, float, float> SpineSimulate;
        public static Action<GameObject, int, bool, string, float> SpinePlay;
        public static Action<GameObject, int> SpineReset;
        public static Action<GameObject, int> SpineFinish;
        public static Action<GameObject> SpineClear;

        public static Action<float> TimePerFrame;
        public static Action<float> AverageTimePerFrame;
        public static Func<EffectQualityLevel> GetEffectQualityLevel;
    }
}
