/// <summary>
/// Loads assets for the HUD and map meshes by name and releases them through the handle Load gave.
/// </summary>
public interface HUD_IResLoader
{
    HUD_IResHandle Load(string dataLocation, System.Action<UnityEngine.Object> callback);
    void UnLoad(HUD_IResHandle handle);
}
