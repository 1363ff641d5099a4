using HappyEngine.Base;

/// <summary>
/// The prefab pool; it keeps the graphics asset configuration that the Launcher loads.
/// </summary>
public class UT_PrefabPoolManager : SingletonMonoBehaviour<UT_PrefabPoolManager>
{
    public RD_GfxAssetConfig rdGfxConfig;

    /// <summary>
    /// Gives back an object the pool loaded under an id (UT_ResourceLoadManager's pool loads): the
    /// load is released and its object destroyed. The type names the pool it came from.
    /// </summary>
    public void DeallocByID(int iType, long iID, bool bDestroy = false)
    {
        UT_ResourceLoadManager.Instance.UnLoadUObjectByID(iID);
    }
}

/// <summary>
/// The prefab pools by type, as DeallocByID takes them.
/// </summary>
public static class SD_PoolObjectType
{
    public const int ANIM_VIRTUAL_CAMERA = 5;
}
