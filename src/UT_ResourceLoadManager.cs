/*
 * Wraps the engine's resource, dynamic-resource and download managers in a lazily created
 * singleton whose loading, query, download and file calls are exposed to Lua. Asynchronous loads
 * take one of two callback routes. Pool loads call a callback registered in _CallbackReg directly
 * when the load completes. Other loads have Callback_ push the handle id onto a static queue, and
 * RunProcessObjectCallBack later drains that queue in bounded batches, looking up the callback for
 * each id in one of two dictionaries. The handle id returned by each load keys those dictionaries,
 * later asset lookups and release, where UnLoadUObjectByID drops pending callbacks before
 * disposing the handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using Script.CSharp.SDK;
using UnityEngine.SceneManagement;
using UnityEngine;
using Exception = System.Exception;
using Object = UnityEngine.Object;

[LuaWhiteList]
public class UT_ResourceLoadManager: IResourceLoad
{
    private static UT_ResourceLoadManager _Instance;

    [LuaExportWhiteList]
    public static UT_ResourceLoadManager Instance
    {
        get
        {
            // Created on first access. Every static and instance method below reaches loaded
            // objects through this one instance.
            if (_Instance == null)
            {
                _Instance = new UT_ResourceLoadManager();
            }

            return _Instance;   
        }
    }
    //------------------加载无回调接口
    #region 加载无回调接口
    
    private static int ONE_FRAME_CALLBACK_COUNT = 40;
    /// <summary>
    /// Only RunProcessObjectCallBack takes this lock, around the whole drain and dispatch.
    /// </summary>
    private static readonly object _LockObject = new object();
    /// <summary>
    /// Ids of finished loads, filled by Callback_ in completion order and consumed by
    /// RunProcessObjectCallBack.
    /// </summary>
    private static readonly Queue<long> _ObjectReceiveQueue = new Queue<long>();
    /// <summary>
    /// Callbacks that receive the loaded object, keyed by handle id. Each entry is removed when its
    /// id is dispatched or unloaded.
    /// </summary>
    private static Dictionary<long, Action<UnityEngine.Object>> ObjectIdReceiveDict = new Dictionary<long, Action<UnityEngine.Object>> (24);  //<ID to UObjct>
    
    /// <summary>
    /// Callbacks that receive only the handle id. They are consulted only when the id has no entry
    /// in ObjectIdReceiveDict.
    /// </summary>
    private static Dictionary<long, Action<long>> IntReceiveDict = new Dictionary<long, Action<long>>(24); //<ID to Call Back ID> for register
    /// <summary>
    /// Dispatches at most ONE_FRAME_CALLBACK_COUNT queued ids per call; with 100 queued and a count
    /// of 40, three calls handle 40, 40 and 20. A count of zero or less dispatches nothing. An id
    /// with no entry in either dictionary, for example after UnLoadUObjectByID, is dequeued and
    /// dropped. A null registered action has its entry removed without any call.
    /// </summary>
    public static void RunProcessObjectCallBack()
    {
        lock(_LockObject)
        {
            if(_ObjectReceiveQueue.Count > 0)
            {
                for(int i = 0; i < ONE_FRAME_CALLBACK_COUNT; i++)
                {
                    if (_ObjectReceiveQueue.Count==0)
                    {
                        return;                        
                    }
                    long assetId = _ObjectReceiveQueue.Dequeue();

                    if (ObjectIdReceiveDict.Remove(assetId,out Action<UnityEngine.Object> action))
                    {
                        // The object is looked up at dispatch time, so it is null if the handle
                        // was disposed or its asset is not a UnityEngine.Object.
                        UnityEngine.Object obj = Instance.GetIDObject(assetId);
                        if (action!=null)
                        {
                            action(obj);    
                        }
                    }
                    else if (IntReceiveDict.Remove(assetId, out Action<long> action2))
                    {                        
                        if (action2!=null)
                        {
                            action2(assetId);
                        }
                    }
                }
            }
        }      
    }

    /// <summary>
    /// Forgets any pending callback for the id in all three registries, so a later completion or
    /// dequeue finds nothing to call. Absent keys are skipped.
    /// </summary>
    private void RemoteCallBackRegister(long objId)
    {
        if (ObjectIdReceiveDict.ContainsKey(objId))
        {
            ObjectIdReceiveDict.Remove(objId);
        }

        if (IntReceiveDict.ContainsKey(objId))
        {
            IntReceiveDict.Remove(objId);
        }

        if (_CallbackReg.ContainsKey(objId))
        {
            _CallbackReg.Remove(objId);
        }
    }

    //------------------------------------------------------------------
    //加载场景资源
    //------------------------------------------------------------------
    public IEnumerator LoadSceneResAsync(string sceneName, int sceneMode, Action<float> state, Action<object> callback)
    {
        // Coroutine form: it yields once per iteration, reporting the handle's progress until the
        // completion lambda sets done. It then stops without yielding further.
        GS_Debug.LogFormat(LogType.Log, true, "{0} LoadSceneResAsync Start ", sceneName);        
        bool done = false;
        // Loads under LoadGroupTag.Scene. The completion reports progress 1, hands the raw handle
        // to the callback and nulls it, so a second completion would not call it again.
        var handle = NewResourceManager.Instance.AsyncLoadAsset(sceneName, (t) =>
        {
            state?.Invoke(1);
            callback?.Invoke(t);
            callback = null;
            done = true; 
            GS_Debug.LogFormat(LogType.Log, true, "{0} LoadSceneAsync End ", sceneName);            
        } , LoadGroupTag.Scene);
        while (!done)
        {
            state?.Invoke(handle.GetProgress());
            yield return 1;
        }
    }
    
    public void LoadEmptyScene() => SceneManager.LoadScene(AppConst.EmptySceneName, LoadSceneMode.Additive);
    //------------------------
    [LuaExportWhiteList]
    public long LoadSceneResAsync(string sceneName, int sceneMode, Action<float> state, Action<long, bool> callback)
    {
        GS_Debug.LogFormat(LogType.Log, true, "{0} LoadSceneResAsync Start ", sceneName);        
        var resHandle =  NewResourceManager.Instance.AsyncLoadAsset(sceneName + ".unity", (t) =>
        {
            state?.Invoke(1);
            callback?.Invoke(t.HandleId, t.IsError);
            callback = null;
            GS_Debug.LogFormat(LogType.Log, true, "{0} LoadSceneAsync End ", sceneName);
        });
        return resHandle.HandleId;
    }
    
    //---------------------------------------------------------
    
    private Dictionary<long, Action<long>> _CallbackReg = new Dictionary<long, Action<long>>(128);
    
    /// <summary>
    /// Completion for pool loads. It calls the registered callback with the handle id and then
    /// removes the entry, or logs an error if no entry exists for that id.
    /// </summary>
    private void _AsyncLoadAssetIntCallback(ResHandle resHandle)
    {
        long resourceId = resHandle.HandleId;
        if (_CallbackReg.TryGetValue(resourceId, out var callback))
        {
            if (callback != null)
            {
                callback(resourceId);
            }
            _CallbackReg.Remove(resourceId);
        }
        else
        {
            Debug.LogError($"_AsyncLoadAssetIntCallback:{resourceId}, asset:{resHandle.AssetPath}, callback not found in m_kUObjcetIDCallBacks");
        }
    }
    
    
    /// <summary>
    /// Completion for queued loads. It only records the id, and RunProcessObjectCallBack does the
    /// actual dispatch.
    /// </summary>
    private void Callback_(ResHandle resHandle)
    {
        long resourceId = resHandle.HandleId;
        _ObjectReceiveQueue.Enqueue(resourceId);
    }
    
    // string 版本
    private long BaseLoadUObject(string resName, int assetType)
    {
        var handle = NewResourceManager.Instance.AsyncLoadAsset(resName, (LoadType)assetType, Callback_);
        return handle.HandleId;
    }

    private long BaseLoadUObject(string resName, int assetType, LoadGroupTag groupTag)
    {
        var handle = NewResourceManager.Instance.AsyncLoadAsset(resName, (LoadType)assetType, Callback_, groupTag);
        return handle.HandleId;
    }

    #endregion

    #region 加载加载指定Callback 接口
    
    /// <summary>
    /// Bypasses the queue, so the callback runs inside the load completion. DefaultActiveValue is
    /// set on the handle after the load call returns.
    /// </summary>
    public long PoolLoadUObjectAsync(string assetName, Action<long> callBack,bool defaultActiveValue = true)
    {
        var resHandler = NewResourceManager.Instance.AsyncLoadAsset(assetName, LoadType.Prefab,_AsyncLoadAssetIntCallback);  
        resHandler.DefaultActiveValue = defaultActiveValue;
        var resourceId = resHandler.HandleId;
        
        // If the id is already registered, the earlier callback is kept and this one is dropped.
        // The error is logged only for ids above zero, so ids of zero or less fail silently.
        if (!_CallbackReg.TryAdd(resourceId, callBack))
        {
            if (resourceId > 0)
            {
                GS_Debug.LogExternal(LogType.Error, $"PoolLoadUObjectAsync {assetName} id is already in map {resourceId}");   
            }
        }
        return resourceId;
    }

    /// <summary>
    /// 异步加载UObject
    /// </summary>
    /// <param name="assetName">相对路径，例如"Assets/Resource/concept/SampleScene.unity"</param>
    /// <param name="callback"></param>
    /// <returns>返回resourceID</returns>
    public long LoadUObjectAsync(string assetName, Action<UnityEngine.Object> callback)
    { 
        // Always loads as LoadType.Prefab, and the callback receives the object through the queued
        // dispatch.
        return BaseLoadUObject(assetName, (int)LoadType.Prefab, callback);
    }
    
    /// <summary>
    /// The indexer overwrites any callback already stored under the same id, so only the latest
    /// registration is called.
    /// </summary>
    public long BaseLoadUObject(string resName, int assetType , Action<UnityEngine.Object> callback)
    {
        long id = BaseLoadUObject(resName, assetType);
        ObjectIdReceiveDict[id] = callback;
        return id;
    }
    #endregion
    

    /// <summary>
    /// 这个回调只会在一帧里执行一定数量 40个
    /// 如果超过一定数量，会排队等下一帧开始执行。 全部加入队列里等待执行
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="callback"></param>
    [LuaExportWhiteList]
    public long LoadUObjectToID(string assetName, Action<long> callback)
    {
        // The callback receives only the id. The asset can then be fetched with GetIDObject or
        // GetDataObjById.
        return LoadUObjectToID(assetName, (int)LoadType.Prefab, callback);
    }

    [LuaExportWhiteList]
    public long LoadUObjectToID(string assetName, int type, Action<long> callback)
    {
        long id = BaseLoadUObject(assetName, type);
        IntReceiveDict[id] = callback;
        return id;
    }
    [LuaExportWhiteList]
    public long LoadUObjectToID(string assetName, Action<long> callback, LoadGroupTag groupTag)
    {
        long id = BaseLoadUObject(assetName,(int)LoadType.Prefab, groupTag);
        IntReceiveDict[id] = callback;
        return id;
    }
    
    /// <summary>
    /// Neither queued nor registered, so RemoteCallBackRegister cannot cancel it. The callback runs
    /// on completion with null when the asset is not a UnityEngine.Object.
    /// </summary>
    public long BaseLoadUObjectToID(string assetName,LoadType type,Action<UnityEngine.Object> callback,LoadGroupTag tag)
    {
        Action<ResHandle> onFinished = (handle) =>
        {
            UnityEngine.Object asset = handle.Asset as UnityEngine.Object;
            callback?.Invoke(asset);
       };
       return NewResourceManager.Instance.AsyncLoadAsset(assetName, type, onFinished, tag).HandleId;
    }
    
    //------------------------------------------------------------------
    /// <summary>
    /// 加载加密的user/data数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    [LuaExportWhiteList]
    public byte[] LoadUserData(string name)
    {
        return NewResourceManager.Instance.LoadByteFromFile(name);
    }

    /// <summary>
    ///  预加载AssetBundle
    /// </summary>
    /// <param name="assetBundleName"></param>
    [LuaExportWhiteList]
    public void PreLoadAssets(List<string> assetBundleName)
    {
        NewResourceManager.Instance.PreLoadAssets(assetBundleName);        
    }

    /// <summary>
    /// 卸载AssetBundle
    /// </summary>
    /// <param name="assetBundleName"></param>
    [LuaExportWhiteList]
    public void UnPreLoadAssets(List<string> assetBundleName)
    {
        NewResourceManager.Instance.UnLoadAssets(assetBundleName);        
    }

    // download cb
    private Action<string> _onCompleteCallbackAction;
    
    [LuaExportWhiteList]
    public void RegisterResProgessConotification(
        Action<int> onStartAction,
        Action<int,float> onPoregress,
        Action<string> onComplete,
        Action<string,float> onError,
        Action<int> onCancel)
    {
        // Both delegates are appended on every call, so repeated registrations accumulate. Each
        // completion then invokes onComplete and the report once per registration so far.
        _onCompleteCallbackAction += onComplete;
        _onCompleteCallbackAction += Instance_onCompleteCallback;

        // The whole accumulated delegate is passed, not just this call's additions.
        DynamicResManager.Instance.RegisterActionCallBack(onStartAction, onPoregress, _onCompleteCallbackAction, onError, onCancel);
    }
    /// <summary>
    /// 统一完成回调
    /// </summary>
    /// <param name="groupName"></param>
    private void Instance_onCompleteCallback(string groupName)
    {
        // Sends a fixed key-value event carrying the completed group name.
        MetaSDKUtil.ReportKVEvent(1, "client_down_zip", 100206, "zipname", groupName);
    }


    /// <summary>
    /// 取消下载
    /// </summary>
    /// <param name="groupType"></param>
    /// <param name="groupNames"></param>
    [LuaExportWhiteList]
    public bool StopDownloadDynamicRes(int groupType, string[] groupNames)
    {
        return DynamicResManager.Instance.StopDownloadDynamicRes(groupType, groupNames);
    }

    /// <summary>
    ///  获取下载进度条 单文件
    /// </summary>
    /// <param name="groupName"></param>
    /// <returns></returns>
    [LuaExportWhiteList]
    public float GetDynamicResProcess(string groupName)
    {
        return DynamicResManager.Instance.GetDynamicResProcess(groupName);
    }

    //组获取下载进度条
    [LuaExportWhiteList]
    public long GetAllResProcess(string[] groupNames)
    {
        return DynamicResManager.Instance.GetAllResProcess(groupNames);
    }

    //组所有文件总大小
    [LuaExportWhiteList]
    public long GetAllResTotalSize(string[] groupNames)
    {
        return DynamicResManager.Instance.GetAllResTotalSize(groupNames);
    }

    [LuaExportWhiteList]
    public int StartDownloadDynamicGroup(int groupType, string[] groupNames, bool cacheTime)
    {
        return DynamicResManager.Instance.StartDownloadDynamicGroup(groupType,groupNames,cacheTime);
    }

    [LuaExportWhiteList]
    public int StartDownloadDynamicGroup(int groupType, ushort[] groupIDs, bool cacheTime)
    {
        return DynamicResManager.Instance.StartDownloadDynamicGroup(groupType,groupIDs,cacheTime);
    }

    [LuaExportWhiteList]
    public  void StartBackgroundDownload()
    {
        DownloadManager.Instance.StartBackgroundDownload();
    }
    
    [LuaExportWhiteList]
    public  void StopBackgroundDownload()
    {
        DownloadManager.Instance.StopBackgroundDownload();
    }

    [LuaExportWhiteList]
    public bool IsDynamicResGroupInstalled(string[] groupNames)
    {
        return DynamicResManager.Instance.IsDynamicResGroupInstalled(groupNames);
    }

    [LuaExportWhiteList]
    public uint GetDynamicResDownloadSize(string groupName)
    {
        return DynamicResManager.Instance.GetDynamicResDownloadSize(groupName);
    }
    
    
    [LuaExportWhiteList]
    public void OnLoadCdnFile(string fileName, Action<int> onProgress, Action<string> callback, string md5 = null )
    {
        DownloadManager.Instance.ReqDownCdnFiles(fileName, onProgress, callback);
    }

    [LuaExportWhiteList]
    public void OnLoadCdnFileToPath(string fileName, string savePath, Action<int> onProgress, Action<string> callback, string md5 = null)
    {
        // md5 is not passed on; the downloaded file is copied to savePath, whose path the callback
        // then gets.
        DownloadManager.Instance.ReqDownCdnFiles(fileName, onProgress, path =>
        {
            // A null path is passed through to the callback unchanged. Only a real path is copied,
            // replacing any existing file at savePath.
            if (path != null)
            {
                System.IO.File.Copy(path, savePath, true);
                path = savePath;
            }
            callback?.Invoke(path);
        });
    }
    
    
    
    
    [LuaExportWhiteList]
    public string LoadLuaText(string filePath, string name)
    {
        return NewResourceManager.Instance.LoadStringFromFile(filePath);
    }

    #region 文件打开关闭接口

    /// <summary>
    /// Opens the file with false as the second argument and returns the full info. The handle
    /// should later be released with one of the CloseFile overloads.
    /// </summary>
    public FilePtrInfo OpenFilePtr(string path)
    {
        return NewResourceManager.Instance.OpenFile(path, false);
    }
    
    /// <summary>
    /// Same open as OpenFilePtr, but only the raw pointer is kept.
    /// </summary>
    public IntPtr OpenFile(string path)
    {
        return NewResourceManager.Instance.OpenFile(path, false).FilePtr;

    }
    

    public void CloseFile(string path)
    {
        NewResourceManager.Instance.CloseFile(path);
    }

    [LuaExportWhiteList]
    public void CloseFile(IntPtr filePtr)
    {
        NewResourceManager.Instance.CloseFile(filePtr);
    }
    #endregion

    [LuaExportWhiteList]
    public ResHandle GetHandle(long id)
    {
        return NewResourceManager.Instance.GetHandle(id);
    }
    
    
    [LuaExportWhiteList]
    public UnityEngine.Object GetIDObject(long id)
    {
        // Ids of zero or less return null without asking the manager.
        if (id <= 0)
        {
            return null;
        }
        var handle = NewResourceManager.Instance.GetHandle(id);
        if (handle == null)
        {
            return null;
        }
        // A missing handle or a non-UnityEngine.Object asset both give null.
        var asset = handle.Asset as UnityEngine.Object;
        return asset;
    }
    
    [LuaExportWhiteList]
    public object GetDataObjById(long id)
    {
        if (id <= 0)
        {
            return null;
        }
        var handle = NewResourceManager.Instance.GetHandle(id);
        if (handle == null)
        {
            return null;
        }
        return handle.Asset;
    }

    public T GetIDObjectByType<T>(long id) where T : UnityEngine.Object
    {
        // There is no id guard here, and the typed lookup is left to ResHandle.GetAsset.
        var handle = NewResourceManager.Instance.GetHandle(id);
        if (handle != null)
        {
            return handle.GetAsset<T>();
        }

        return null;
    }
    
    
    //------------------ UnLoadUObject ------------------------------
    [LuaExportWhiteList]
    public void UnLoadUObjectByID(long id)
    {
        // Does nothing before the manager is initialised, so neither the callbacks nor the handle
        // are touched.
        if (!NewResourceManager.Instance.IsInited)
        {
            return;
        }
        // Callbacks are cleared before disposal so that a load still in the queue is dropped
        // instead of being delivered after release.
        RemoteCallBackRegister(id);
        ReleaseAsset(id);
    }
    
    [LuaExportWhiteList]
    public void ReleaseAsset(long handlerId)
    {
        // Disposes the handle directly and leaves any registered callback in place.
        NewResourceManager.Instance.DisposeHandle(handlerId);
    }
    
    [LuaExportWhiteList]
    public void SetDelayUnloadEnabled(bool val)
    {
    }

    [LuaExportWhiteList]
    public void SetIdleTime(int time)
    {
    }
    
    [LuaExportWhiteList]
    public void SetDontDestroyIdleTime(int time)
    {
    }

    /// <summary>
    /// 单帧回调执行数量
    /// </summary>
    /// <param name="count"></param>
    [LuaExportWhiteList]
    public void SetOneFrameCallbackCount(int count)
    {
        // Static, so the new limit applies to every later RunProcessObjectCallBack call.
        ONE_FRAME_CALLBACK_COUNT = count;
    }
    
    
    
    /// <summary>
    /// 文件是否在本地
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    [LuaExportWhiteList]
    public bool IsFileExist(string fileName)
    {
        // Forwards to LauncherUtils for the local-existence check. IsAssetValid below forwards the
        // same way.
        return LauncherUtils.IsAssetExistInLocal(fileName);
    }

    [LuaExportWhiteList]
    public bool IsAssetValid(string fileName)
    {
        return LauncherUtils.IsAssetValid(fileName);
    }

    /// <summary>
    /// Bytes downloaded so far.
    /// </summary>
    public long GetDownSize()
    {
        // Reads the download manager's running byte counter.
        return DownloadManager.Instance.DownloadedSize;
    }

    /// <summary>
    /// 端内置包总Size
    /// </summary>
    /// <returns></returns>
    [LuaExportWhiteList]
    public long GetResourcesTotalSize()
    {
        return 0;
    }

    [LuaExportWhiteList]
    public int LoadFileList(string path, int meta, int flag, Action<string, byte[]> action)
    {
        return 0;
    }

    [LuaExportWhiteList]
    public void GetMD5(int type)
    {
    }

    [LuaExportWhiteList]
    public bool ConvertDDSWithCallback(byte[] buffer, out Texture2D texture) => UT_ResourceUtils.TryLoadTexture(buffer, out texture);
    [LuaExportWhiteList]
    public bool ConvertPNGWithCallback(byte[] buffer, out Sprite sprite) => UT_ResourceUtils.TryLoadSprite(buffer, out sprite);
}
