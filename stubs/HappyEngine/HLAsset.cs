// Stand-in for the in-house asset layer's load options (HappyEngine.HLAsset): the kind of load a
// caller asks for and the group it is counted in. The values follow the order in which the game's
// own resource enum maps onto them (HappyResManagerImpl.ToLoadType), then the two it does not map.
namespace HappyEngine.HLAsset
{
    public enum LoadType
    {
        TempAssetData,
        SceneUnity,
        SceneProBuilder,
        Prefab,
        ProBuilderAsset,
        TextAsset,
        BehaviorTree,
        TimeLine,
        Texture,
        Material,
        BinaryAsset,
        MMapPtrAsset,
        IMMapPtrAsset,
        Placeholder,
        Font,
        Audio,
        Video,
        VideoStream,
        Shader,
        HappyAssets,
        DataView,
        VFX,
        CountableUnit,
        TerrainLayer,
        ProBuilderMesh,
        Animator,
        UI,
        UnityAssetBundle
    }

    public enum LoadGroupTag
    {
        NormalLoad,
        RuntimeDefault,
        Scene
    }
}
