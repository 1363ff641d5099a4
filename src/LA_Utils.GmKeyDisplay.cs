using HappyEngine.Runtime.NewRuntimeSystem;

public partial class LA_Utils
{
    /// <summary>
    /// GM language-key display: on in builds with GM tools ("use_gm"), read each time.
    /// </summary>
    public static bool GM_KeyDisplayEnable
    {
        get { return LauncherConfig.GetBuildConfig<bool>("use_gm", false); }
    }
}
