using HappyEngine.CustomAssetFormat.Resource;

/// <summary>
/// The resource implementation WS_WorldStreamProxy installs for world streaming: the engine's own,
/// loading through NewResourceManager.
/// </summary>
public class WS_ResMgrImpl : ResMgrImpl
{
}
