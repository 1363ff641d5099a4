/*
 * Adapts the engine's NewResourceManager to the IHappyResManagerImpl interface that ResMgr uses.
 * Resource types map to load types, loads are keyed by the lowercased file name, and each request
 * returns a HappyResHandle whose Loaded flag and callback follow the load. Data-view requests load
 * the asset as a memory-mapped pointer and then build an UnmanagedDataView from its file handle.
 * Static counters tally requests and completions across all instances.
 */
using System.IO;
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

namespace Obf_eA
{
    public class HappyResManagerImpl : IHappyResManagerImpl
    {
        /// <summary>
        /// AssetLoadSuccessCount counts completions reported by the load lambda, and
        /// DataViewLoadedCount counts data-view handles delivered.
        /// </summary>
        public static int AssetLoadRequestCount;
        public static int AssetLoadSuccessCount;
        public static int DataViewRequestCount;
        public static int DataViewLoadedCount;
        /// <summary>
        /// Maps each value to the load type of the same name; any value not listed falls back to
        /// Prefab.
        /// </summary>
        public static HappyEngine.HLAsset.LoadType ToLoadType(EHappyResType type)
        {
            switch (type)
            {
                case EHappyResType.TempAssetData: return HappyEngine.HLAsset.LoadType.TempAssetData;
                case EHappyResType.SceneUnity: return HappyEngine.HLAsset.LoadType.SceneUnity;
                case EHappyResType.SceneProBuilder: return HappyEngine.HLAsset.LoadType.SceneProBuilder;
                case EHappyResType.Prefab: return HappyEngine.HLAsset.LoadType.Prefab;
                case EHappyResType.ProBuilderAsset: return HappyEngine.HLAsset.LoadType.ProBuilderAsset;
                case EHappyResType.TextAsset: return HappyEngine.HLAsset.LoadType.TextAsset;
                case EHappyResType.BehaviorTree: return HappyEngine.HLAsset.LoadType.BehaviorTree;
                case EHappyResType.TimeLine: return HappyEngine.HLAsset.LoadType.TimeLine;
                case EHappyResType.Texture: return HappyEngine.HLAsset.LoadType.Texture;
                case EHappyResType.Material: return HappyEngine.HLAsset.LoadType.Material;
                case EHappyResType.BinaryAsset: return HappyEngine.HLAsset.LoadType.BinaryAsset;
                case EHappyResType.MMapPtrAsset: return HappyEngine.HLAsset.LoadType.MMapPtrAsset;
                case EHappyResType.IMMapPtrAsset: return HappyEngine.HLAsset.LoadType.IMMapPtrAsset;
                case EHappyResType.Placeholder: return HappyEngine.HLAsset.LoadType.Placeholder;
                case EHappyResType.Font: return HappyEngine.HLAsset.LoadType.Font;
                case EHappyResType.Audio: return HappyEngine.HLAsset.LoadType.Audio;
                case EHappyResType.Video: return HappyEngine.HLAsset.LoadType.Video;
                case EHappyResType.VideoStream: return HappyEngine.HLAsset.LoadType.VideoStream;
                case EHappyResType.Shader: return HappyEngine.HLAsset.LoadType.Shader;
                case EHappyResType.HappyAssets: return HappyEngine.HLAsset.LoadType.HappyAssets;
                case EHappyResType.DataView: return HappyEngine.HLAsset.LoadType.DataView;
                case EHappyResType.VFX: return HappyEngine.HLAsset.LoadType.VFX;
                case EHappyResType.CountableUnit: return HappyEngine.HLAsset.LoadType.CountableUnit;
                case EHappyResType.TerrainLayer: return HappyEngine.HLAsset.LoadType.TerrainLayer;
                case EHappyResType.ProBuilderMesh: return HappyEngine.HLAsset.LoadType.ProBuilderMesh;
                case EHappyResType.Animator: return HappyEngine.HLAsset.LoadType.Animator;
                default: return HappyEngine.HLAsset.LoadType.Prefab;
            }
        }
        public IHappyResHandle CreateAssetAsync(string path, System.Action<IHappyResHandle> callback, EHappyResType type)
        {
            // Only a warning is logged. The load still runs on the file-name part alone, so no
            // directory in path reaches the resource manager.
            if (path.Contains("/"))
            {
                Debug.LogWarning("Path my invalid");
            }
            var loadType = ToLoadType(type);
            var newBase = new HappyResHandle(path);
            // Captured by the completion lambda and set only after AsyncLoadAsset returns. So each
            // completion answers the caller once, from either the lambda or the block below, never
            // from both.
            bool answerFromCallback = false;
            AssetLoadRequestCount++; //加载次数 统计
            newBase.HandleId = Singleton<NewResourceManager>.Instance.AsyncLoadAsset(Path.GetFileName(path).ToLower(),
                loadType, (res) =>
                {
                    AssetLoadSuccessCount++; //加载成功次数 统计
                    newBase.Loaded = true;
                    if (answerFromCallback)
                        callback?.Invoke(newBase);
                }).HandleId;
            // A load that completed synchronously inside AsyncLoadAsset is answered here, once the
            // handle id is set; any other load is answered by the lambda when it completes.
            answerFromCallback = !newBase.Loaded && !newBase.IsDone;
            if (!answerFromCallback)
            {
                newBase.Loaded = true;
                callback?.Invoke(newBase);
            }

            return newBase;
        }

        /// <summary>
        /// Ignores type and always loads as TempAssetData. The callback's bool is true when the
        /// completion lambda answers, and false when the handle is already done right after the
        /// call.
        /// </summary>
        public IHappyResHandle CreateAssetAsyncWithFlag(string path, System.Action<IHappyResHandle, bool> callback, EHappyResType type)
        {
            var loadType = HappyEngine.HLAsset.LoadType.TempAssetData;
            var newBase = new HappyResHandle(path);
            newBase.HandleId = Singleton<NewResourceManager>.Instance.AsyncLoadAsset(Path.GetFileName(path).ToLower(), loadType,
                (res) =>
                {
                    newBase.Loaded = true;
                    callback?.Invoke(newBase, true);
                }).HandleId;
            if (newBase.IsDone)
            {
                newBase.Loaded = true;
                callback?.Invoke(newBase, false);
            }

            return newBase;
        }

        /// <summary>
        /// Counts the request, then loads the name as an MMapPtrAsset. When the handle arrives, the
        /// delivered count goes up and FillDataView turns the handle into a view for
        /// dataViewCallBack.
        /// </summary>
        public IHappyResHandle CreateUnmanagedDataViewAsync(string name, System.Action<UnmanagedDataView> dataViewCallBack)
        {
            DataViewRequestCount++;
            return this.CreateAssetAsync(name, (handle) =>
            {
                DataViewLoadedCount++;
                FillDataView(handle, dataViewCallBack);
            }, EHappyResType.MMapPtrAsset);
        }

        /// <summary>
        /// An invalid mapping answers with UnmanagedDataView.NullValue, so callers still get a
        /// callback. Otherwise the view is built from the file handle and size, and that helper
        /// invokes the callback.
        /// </summary>
        public void FillDataView(IHappyResHandle handle, System.Action<UnmanagedDataView> callback)
        {
            MMapPtr mmapPtr = handle.GetMMapPtr();
            if (mmapPtr.IsInvalid)
            {
                callback?.Invoke(UnmanagedDataView.NullValue);
                return;
            }

            FileHandleBufferUtils.CreateUnmanagedDataViewSync(mmapPtr.fileHandlePtr, mmapPtr.size, callback);  //Asset直接用文件缓冲区填充
        }

        /// <summary>
        /// Synchronous counterpart: loads the named file straight into a view through
        /// NewResourceManager. DestroyUnmanagedDataView releases such views through the same
        /// manager.
        /// </summary>
        public UnmanagedDataView CreateUnmanagedDataView(string name)
        {
            return Singleton<NewResourceManager>.Instance.LoadDataViewFromFile(name);
        }

        public void DestroyUnmanagedDataView(ref UnmanagedDataView dataView)
        {
            Singleton<NewResourceManager>.Instance.ReleaseUnmanagedView(ref dataView);
        }

        public IHappyResLoader CreateLoader(string name)
        {
            return new HappyResLoader(name);
        }
    }
}
