using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The prefab pool; it keeps the graphics asset configuration that the Launcher loads.
/// An object is loaded through CoreSetting.m_kResourceLoader and known by its resource id. A released object waits, inactive
/// under CoreSetting.m_kPoolNode, until the same prefab is asked for again; then it is handed out under its old id.
/// </summary>
public class UT_PrefabPoolManager : SingletonMonoBehaviour<UT_PrefabPoolManager>
{
    public enum PrefabType { }

    public RD_GfxAssetConfig rdGfxConfig;

    public enum PoolState
    {
        Loading,
        LoadingReleased, // released before its load completed: it goes to the pool once loaded
        Waiting,         // handed out from the pool, called back by the next UpdateLogic
        InUse,
        Pooled
    }

    public class PoolItem
    {
        public string m_kName;
        public PoolState m_eState;
        public Action<long> m_kCallback;
        public Transform m_kParent;
        public bool m_bWorldPositionStays;
    }

    // The released objects' ids by prefab name, first released first handed out again.
    public Dictionary<string, Queue<long>> m_kPooledGameObjectMap = new Dictionary<string, Queue<long>>();
    // Every object of the pool, loading, in use or released, by id.
    public Dictionary<long, PoolItem> m_kAllGameObjects = new Dictionary<long, PoolItem>();
    private readonly Queue<long> m_kWaitingIds = new Queue<long>();

    /// <summary>
    /// Returns the object's id at once; the callback gets it once the object is there: after its load, or at the next
    /// UpdateLogic when a released one is handed out again.
    /// </summary>
    public long AllocAsyncToID(int poolType, string name, Action<long> callback)
    {
        if (m_kPooledGameObjectMap.TryGetValue(name, out var pooled))
        {
            while (pooled.Count > 0)
            {
                long id = pooled.Dequeue();
                var item = m_kAllGameObjects[id];
                // An object destroyed while it waited in the pool is dropped.
                if (!(CoreSetting.m_kResourceLoader.GetIDObject(id) as GameObject))
                {
                    Drop(id);
                    continue;
                }
                item.m_eState = PoolState.Waiting;
                item.m_kCallback = callback;
                m_kWaitingIds.Enqueue(id);
                return id;
            }
        }
        long newId = CoreSetting.m_kResourceLoader.PoolLoadUObjectAsync(name, OnLoaded);
        m_kAllGameObjects[newId] = new PoolItem { m_kName = name, m_eState = PoolState.Loading, m_kCallback = callback };
        return newId;
    }

    /// <summary>
    /// As above, and the object is put under parent (keeping its world position when worldPositionStays) when it is
    /// handed out.
    /// </summary>
    public long AllocAsyncToID(int poolType, string name, Action<long> callback, Transform parent, bool worldPositionStays)
    {
        long id = AllocAsyncToID(poolType, name, callback);
        if (m_kAllGameObjects.TryGetValue(id, out var item))
        {
            item.m_kParent = parent;
            item.m_bWorldPositionStays = worldPositionStays;
        }
        return id;
    }

    public long AllocAsyncToGameObj(int poolType, string name)
    {
        return AllocAsyncToID(poolType, name, null);
    }

    private void OnLoaded(long id)
    {
        if (!m_kAllGameObjects.TryGetValue(id, out var item))
            return;
        if (item.m_eState == PoolState.LoadingReleased)
        {
            Release(id, item);
            return;
        }
        item.m_eState = PoolState.InUse;
        Call(id, item);
    }

    /// <summary>
    /// Gives the object back to the pool, or with bDestroy unloads it. An id the pool does not hold, or one already given
    /// back, is ignored; a failed load (no object) is unloaded rather than kept.
    /// </summary>
    public void DeallocByID(int poolType, long id, bool bDestroy = false)
    {
        if (!m_kAllGameObjects.TryGetValue(id, out var item))
            return;
        item.m_kCallback = null;
        item.m_kParent = null;
        if (bDestroy && item.m_eState != PoolState.Loading)
        {
            Drop(id);
            return;
        }
        if (item.m_eState == PoolState.Loading)
            item.m_eState = PoolState.LoadingReleased;
        else if (item.m_eState == PoolState.Waiting || item.m_eState == PoolState.InUse)
            Release(id, item);
    }

    private void Release(long id, PoolItem item)
    {
        var go = CoreSetting.m_kResourceLoader.GetIDObject(id) as GameObject;
        if (go == null)
        {
            Drop(id);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(CoreSetting.m_kPoolNode);
        item.m_eState = PoolState.Pooled;
        if (!m_kPooledGameObjectMap.TryGetValue(item.m_kName, out var pooled))
            m_kPooledGameObjectMap[item.m_kName] = pooled = new Queue<long>();
        pooled.Enqueue(id);
    }

    private void Drop(long id)
    {
        m_kAllGameObjects.Remove(id);
        CoreSetting.m_kResourceLoader.ReleaseAsset(id);
    }

    private static void Call(long id, PoolItem item)
    {
        var callback = item.m_kCallback;
        item.m_kCallback = null;
        if (item.m_kParent != null && CoreSetting.m_kResourceLoader.GetIDObject(id) is GameObject go)
            go.transform.SetParent(item.m_kParent, item.m_bWorldPositionStays);
        item.m_kParent = null;
        callback?.Invoke(id);
    }

    /// <summary>
    /// Hands out the objects taken from the pool since the last call: each comes back to the top level, active, and its
    /// callback runs.
    /// </summary>
    public void UpdateLogic()
    {
        for (int count = m_kWaitingIds.Count; count > 0; count--)
        {
            long id = m_kWaitingIds.Dequeue();
            if (!m_kAllGameObjects.TryGetValue(id, out var item) || item.m_eState != PoolState.Waiting)
                continue;
            var go = CoreSetting.m_kResourceLoader.GetIDObject(id) as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null);
                go.SetActive(true);
            }
            item.m_eState = PoolState.InUse;
            Call(id, item);
        }
    }

    /// <summary>
    /// Unloads every object waiting in the pool; objects in use stay. With bCollect the freed memory is collected at once.
    /// </summary>
    public void ClearPoolGameObject(bool bCollect)
    {
        foreach (var pooled in m_kPooledGameObjectMap.Values)
            foreach (long id in pooled)
                Drop(id);
        m_kPooledGameObjectMap.Clear();
        if (bCollect)
            GC.Collect();
    }

    /// <summary>
    /// At the end of the program every object the pool holds is unloaded and the pool is emptied.
    /// </summary>
    public void UnInit()
    {
        foreach (long id in new List<long>(m_kAllGameObjects.Keys))
            Drop(id);
        m_kPooledGameObjectMap.Clear();
        m_kWaitingIds.Clear();
    }
}

/// <summary>
/// The prefab pools by type, as DeallocByID takes them.
/// </summary>
public static class SD_PoolObjectType
{
    public const int ANIM_VIRTUAL_CAMERA = 5;
}
