/// <summary>
/// The kinds of render handle that RD_RenderSetting hands out and takes back.
/// </summary>
public enum RenderType
{
    Live2DRender,
}
