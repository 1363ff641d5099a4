// Stand-in for the in-house engine's downloads (HappyEngine.Runtime.NewRuntimeSystem): dynamic
// resource groups and files from the CDN. There is no CDN here: nothing is downloaded or installed,
// a group download does not start (its error callback says so) and a file request answers the
// copy already downloaded under persistentDataPath, or null.
using System;
using UnityEngine;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public class DynamicResManager : Base.Singleton<DynamicResManager>
    {
        Action<string, float> m_OnError;

        public void RegisterActionCallBack(Action<int> onStart, Action<int, float> onProgress, Action<string> onComplete, Action<string, float> onError, Action<int> onCancel)
        {
            m_OnError = onError;
        }

        // -1: no download started.
        public int StartDownloadDynamicGroup(int groupType, string[] groupNames, bool cacheTime)
        {
            foreach (string name in groupNames ?? Array.Empty<string>())
                m_OnError?.Invoke(name, 0f);
            return -1;
        }

        public int StartDownloadDynamicGroup(int groupType, ushort[] groupIds, bool cacheTime)
        {
            foreach (ushort id in groupIds ?? Array.Empty<ushort>())
                m_OnError?.Invoke(id.ToString(), 0f);
            return -1;
        }

        public bool StopDownloadDynamicRes(int groupType, string[] groupNames) => false;
        public float GetDynamicResProcess(string groupName) => 0f;
        public long GetAllResProcess(string[] groupNames) => 0;
        public long GetAllResTotalSize(string[] groupNames) => 0;
        public bool IsDynamicResGroupInstalled(string[] groupNames) => false;
        public uint GetDynamicResDownloadSize(string groupName) => 0;
    }

    public class DownloadManager : Base.Singleton<DownloadManager>
    {
        public void StartBackgroundDownload() { }
        public void StopBackgroundDownload() { }

        // Bytes the downloads have brought in; nothing is downloaded here.
        public long DownloadedSize => 0;

        // A file downloaded before sits under persistentDataPath by its CDN name, and its path is
        // answered at once; anything else has no CDN to come from and answers null.
        public void ReqDownCdnFiles(string fileName, Action<int> onProgress, Action<string> callback)
        {
            string cached = System.IO.Path.Combine(Application.persistentDataPath, fileName).Replace('\\', '/');
            if (System.IO.File.Exists(cached))
            {
                callback?.Invoke(cached);
                return;
            }
            Debug.LogWarning($"DownloadManager: no CDN to download '{fileName}' from");
            callback?.Invoke(null);
        }
    }
}
