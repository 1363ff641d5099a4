using HappyEngine.Base;

/// <summary>
/// The effects (RD_Gfx) of the scene; Init is called once the resource loader and the pool root are set.
/// </summary>
public class RD_GfxManager : Singleton<RD_GfxManager>
{
}
