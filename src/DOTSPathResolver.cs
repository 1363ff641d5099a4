/// <summary>
/// Whether models are resolved to their DOTS-animated paths; set from LA_Utils.EnableDots at start
/// and by GameMain.SetDOTSEnable.
/// </summary>
public static class DOTSPathResolver
{
    public static bool EnableDOTS;
}
