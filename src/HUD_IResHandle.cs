/// <summary>
/// A HUD asset handle as HUD_IResLoader.Load hands it out; HUD_ResHandle is the one kind there is.
/// </summary>
public interface HUD_IResHandle
{
}
