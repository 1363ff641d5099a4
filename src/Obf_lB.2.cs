/// <summary>
/// Names shared by the timeline mixers.
/// </summary>
public static class Obf_lB
{
    // Name of the virtual camera that the timeline's effect mixer drives; the first commit does
    // not hold the original text, so it is named after TL_MixerUtils.GetMainVirtualCamera.
    public const string Obf_tt = "MainVirtualCamera";
}
