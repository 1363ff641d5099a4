// Stand-in for UnityEngine.Time: a clock that the engine loop advances by a fixed frame time.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_Time, s_UnscaledTime, s_FixedTime, s_LevelLoadTime;
        static float s_FrameDelta;
        static bool s_InFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => s_InFixedStep ? (float)s_FixedTime : (float)s_Time;
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_FrameDelta * timeScale;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => s_FrameDelta;
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            s_FrameDelta = frameTime;
            s_UnscaledTime += frameTime;
            s_Time += frameTime * timeScale;
        }

        // True while a fixed step is due; the fixed clock follows the frame clock in fixedDeltaTime steps.
        internal static bool NextFixedStep()
        {
            // Unlike Unity, no maximumDeltaTime caps deltaTime or the fixed steps per frame: a 0.1
            // s frame at the default 0.02 runs five steps.
            if (fixedDeltaTime <= 0 || s_FixedTime + fixedDeltaTime > s_Time + 1e-6)
                return false;
            s_FixedTime += fixedDeltaTime;
            s_InFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps() => s_InFixedStep = false;

        internal static void OnLevelLoaded() => s_LevelLoadTime = s_Time;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = s_LevelLoadTime = 0;
            s_FrameDelta = 0;
            frameCount = 0;
            timeScale = 1f;
            s_InFixedStep = false;
        }
    }
}
