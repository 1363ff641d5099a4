// Stand-in for the in-house engine's resource front (HappyEngine.CustomAssetFormat.Resource): ResMgr
// hands requests to the implementation the game installs; ResMgrImpl is the engine's own, which
// loads through NewResourceManager (completing on a later frame).
using System;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;

namespace HappyEngine.CustomAssetFormat.Resource
{
    public enum EHappyResType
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
        Animator
    }

    public interface IHappyResHandle : IDisposable
    {
        MMapPtr GetMMapPtr();
    }

    public interface IHappyResLoader
    {
    }

    public interface IHappyResManagerImpl
    {
        IHappyResHandle CreateAssetAsync(string path, Action<IHappyResHandle> callback, EHappyResType type);
        IHappyResHandle CreateUnmanagedDataViewAsync(string name, Action<UnmanagedDataView> dataViewCallBack);
    }

    public class ResMgr : Singleton<ResMgr>
    {
        IHappyResManagerImpl m_Impl;

        public void Init(IHappyResManagerImpl impl) => m_Impl = impl;

        // The engine's debug overlay of live handles; nothing is drawn here.
        public static void OnGUI() { }

        public IHappyResHandle CreateAssetAsync(string path, Action<IHappyResHandle> callback, EHappyResType type)
            => m_Impl.CreateAssetAsync(path, callback, type);

        public IHappyResHandle CreateUnmanagedDataViewAsync(string name, Action<UnmanagedDataView> dataViewCallBack)
            => m_Impl.CreateUnmanagedDataViewAsync(name, dataViewCallBack);
    }

    public class ResMgrImpl : IHappyResManagerImpl
    {
        sealed class Handle : IHappyResHandle
        {
            public ResHandle Res;
            public MMapPtr GetMMapPtr() => Res.GetMMapPtr();
            public void Dispose() => NewResourceManager.Instance.DisposeHandle(Res.HandleId);
        }

        public IHappyResHandle CreateAssetAsync(string path, Action<IHappyResHandle> callback, EHappyResType type)
        {
            var handle = new Handle();
            handle.Res = NewResourceManager.Instance.AsyncLoadAsset(path, res => callback?.Invoke(handle));
            return handle;
        }

        public IHappyResHandle CreateUnmanagedDataViewAsync(string name, Action<UnmanagedDataView> dataViewCallBack)
            => CreateAssetAsync(name, h => dataViewCallBack?.Invoke(NewResourceManager.Instance.LoadDataViewFromFile(name)), EHappyResType.DataView);
    }
}
