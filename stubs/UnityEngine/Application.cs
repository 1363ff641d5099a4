// Stand-in for UnityEngine.Application: folders under a root that the GAME_DATA_ROOT setting names
// (a folder in the temp directory when unset), the platform this runs on, and the quit, low-memory,
// log and before-render events.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        public delegate void LowMemoryCallback();
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LowMemoryCallback lowMemory;
        public static event LogCallback logMessageReceived;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        // Raised each frame after LateUpdate, where rendering would begin.
        public static event Events.UnityAction onBeforeRender;

        static string Root => Environment.GetEnvironmentVariable("GAME_DATA_ROOT") is string root && root.Length > 0
            ? root : Path.Combine(Path.GetTempPath(), "game-client");

        public static string dataPath => Path.Combine(Root, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath => Path.Combine(Root, "Persistent");
        public static string temporaryCachePath => Path.Combine(Root, "Cache");

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isEditor => false;

        // The player's version; there are no player settings here, so it is the settings' default.
        public static string version => "1.0";

        // A machine with a working network interface counts as on a local network.
        public static NetworkReachability internetReachability => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        // How much of each frame background loads may take; nothing loads in the background here.
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // The frame rate asked for; the loop's frames take a fixed time whatever it is.
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // The loop quits after the current frame unless a wantsToQuit handler says no.
        public static void Quit() => EngineLoop.s_QuitRequested = true;

        // Ends the process at once, as a crash would; nothing is saved and no handler runs.
        public static void ForceCrash(int mode) => Environment.FailFast("Application.ForceCrash(" + mode + ")");

        internal static bool AllowQuit()
        {
            if (wantsToQuit != null)
                foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
                    if (!handler())
                        return false;
            return true;
        }

        internal static void RaiseQuitting() => quitting?.Invoke();
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
        internal static void RaiseBeforeRender() => onBeforeRender?.Invoke();
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
