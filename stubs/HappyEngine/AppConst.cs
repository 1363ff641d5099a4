// Stand-in for the in-house engine's application constants (HappyEngine.AppConst): names and folders under the stand-in's data root.
using System.IO;
using UnityEngine;

namespace HappyEngine
{
    public static class AppConst
    {
        public const string EmptySceneName = "Empty";

        // Where downloaded notice files are kept.
        public static string NoticeDataDir => Path.Combine(Application.persistentDataPath, "Notice");
    }
}
