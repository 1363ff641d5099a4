using HappyEngine.Runtime.NewRuntimeSystem;

/// <summary>
/// The game's answer to the launcher's version questions: the local resource version that
/// LC_VersionManager read.
/// </summary>
public class GameVersion : IGameVersion
{
    public string LocalVersion()
    {
        return LC_VersionManager.Instance.LocalVersion;
    }
}
