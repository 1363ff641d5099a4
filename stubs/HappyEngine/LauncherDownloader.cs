// Stand-in for the in-house launcher's patch download (HappyEngine.Runtime.NewRuntimeSystem:
// LauncherDownloader, LauncherPatchPipeline, CdnUrlManager, AbortPipelineErrorCode): there is no CDN
// here, so nothing is downloaded and a patch run ends at once, reporting that no patch service is
// available.
using System;
using UnityEngine;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public enum AbortPipelineErrorCode
    {
        None,
        NoPatchService
    }

    public class LauncherDownloader : Base.Singleton<LauncherDownloader>
    {
        public void Update() { }

        public void OnApplicationQuit() { }
    }

    public class LauncherPatchPipeline
    {
        public MonoBehaviour CoroutineProxy { get; set; }

        public void Start(Action<bool, AbortPipelineErrorCode> onFinished)
        {
            onFinished?.Invoke(false, AbortPipelineErrorCode.NoPatchService);
        }
    }

    // Who asks the CDN: the ids go into the download addresses.
    public class CdnUrlManager : Base.Singleton<CdnUrlManager>
    {
        public string UserId { get; private set; }
        public string DeviceId { get; private set; }

        public void SetUserId(string userId) => UserId = userId;

        public void SetDeviceId(string deviceId) => DeviceId = deviceId;

        // No CDN is configured here.
        public string[] GetCdnUrls() => new string[0];
    }
}
