/*
 * Lazily resolves and creates two local directories and caches each in a static field after first
 * access. One is a persistent folder two levels above Unity's streaming assets path, and the other
 * is a Logs folder beside it. The class also holds a fixed map from region key to splash logo
 * asset path.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class LocalPathConfig
{
    private static string s_PersistentPath;
    private static string s_LogPath = null;
    public static string PersistentPath
    {
        get
        {
            if (string.IsNullOrEmpty(s_PersistentPath))
            {
                // Path.Combine keeps the .. segments. For example, X/Data/StreamingAssets gives
                // X/Data/StreamingAssets/../../persistent, which resolves to X/persistent.
                s_PersistentPath = Path.Combine(UnityEngine.Application.streamingAssetsPath, "..", "..", "persistent");
                if (!Directory.Exists(s_PersistentPath))
                {
                    Directory.CreateDirectory(s_PersistentPath);
                }
            }
            return s_PersistentPath;
        }
    }
	public static string LogPath
	{
		get
		{
            if (string.IsNullOrEmpty(s_LogPath))
            {
                // Reading PersistentPath first also creates the persistent folder, so Logs ends up
                // as its sibling.
                s_LogPath = Path.Combine(PersistentPath, "..", "Logs");
                if (Directory.Exists(s_LogPath) == false)
                {
                    Directory.CreateDirectory(s_LogPath);
                }
            }
			return s_LogPath;
		}
	}

    /// <summary>
    /// Keys cn and global select an editor asset path for the splash logo.
    /// </summary>
    public static readonly Dictionary<string, string> SplashLogoPaths = new Dictionary<string, string>
    {
        { "cn", "Assets/Editor/Resources/ArtRes/Data/BasicResources/SplashLogo/splash_logo_cn.png" },
        { "global", "Assets/Editor/Resources/ArtRes/Data/BasicResources/SplashLogo/splash_logo_global.png" }
    };
}
