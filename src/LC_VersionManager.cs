using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

/// <summary>
/// The version of the resources on this device, read once at start from the build configuration
/// ("res_version"; "0" when the build names none).
/// </summary>
public class LC_VersionManager : Singleton<LC_VersionManager>
{
    public string LocalVersion { get; private set; } = string.Empty;

    public override bool Init()
    {
        LocalVersion = LauncherConfig.GetBuildConfig("res_version", "0");
        Debug.Log($"LC_VersionManager: local resource version {LocalVersion}");
        return true;
    }
}
