// Stand-in for the in-house engine's application constants (HappyEngine.AppConst): the empty scene's name, the languages the game ships, the language in use (the one last saved, else English), whether assets come from Resources, and the notice folder under the stand-in's data root.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace HappyEngine
{
    public static class AppConst
    {
        public const string EmptySceneName = "Empty";

        // The languages that the game's announcement texts exist in, as lower-case SystemLanguage names.
        public static readonly HashSet<string> SupportLanguage = new HashSet<string>
        {
            "chinesesimplified", "chinesetraditional", "english", "indonesian", "thai", "korean", "vietnamese"
        };

        static string s_DefaultLanguage;

        // The language last saved by the game ("CurrentLanguage"), read on first use.
        public static string DefaultLanguage
        {
            get => s_DefaultLanguage ??= PlayerPrefs.GetString("CurrentLanguage", "english");
            set => s_DefaultLanguage = value;
        }

        // Assets are read through the resource manager's folder, not Unity's Resources.
        public static bool UseResources { get; private set; }

        // Whether Lua is read from local source files rather than packed assets.
        public static bool UseLocalCode { get; private set; }

        // Logging of resource loads.
        public static bool LogResEnable { get; set; }
        public static bool LogLoad { get; set; }

        public static void Init(bool useLocalCode, bool useResources)
        {
            UseLocalCode = useLocalCode;
            UseResources = useResources;
        }

        // Where downloaded notice files are kept.
        public static string NoticeDataDir => Path.Combine(Application.persistentDataPath, "Notice");
    }
}
