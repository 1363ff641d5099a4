using HappyEngine.Base;

/// <summary>
/// The prefab pool; it keeps the graphics asset configuration that the Launcher loads.
/// </summary>
public class UT_PrefabPoolManager : SingletonMonoBehaviour<UT_PrefabPoolManager>
{
    public RD_GfxAssetConfig rdGfxConfig;
}
