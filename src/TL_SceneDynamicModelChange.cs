/*
 * Lets runtime-chosen models and effects play in a timeline owned by the PlayableDirector on this
 * object. Awake gets the director and runs Init. Init maps each configured slot to an unbound
 * AnimationTrack, TL_TrackFresnel or ActivationTrack with a matching name, and requests each
 * effect prefab from RD_Utils.AllocGfx, whose callback parents the ready instance, inactive, under
 * its slot. BindModelForTrack unloads the slot's previous model, binds the new one to the track
 * and parents it under the slot; UnloadModelAtSlot clears the binding and detaches the model
 * without destroying it. Slot indices are shared by m_kSlotBindings, _trackBindings and
 * _runtimeInstances.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// 动画时间轴工程下放置此脚本（场景工程中的时间轴，如果使用了部件需要手动添加此脚本）
/// 脚本用于动态修改时间轴中的playable
/// </summary>
public class TL_SceneDynamicModelChange : MonoBehaviour
{
    /// <summary>动态模型挂载点</summary>
    [Serializable]
    public struct DynamicSlotBinding
    {
        /// <summary>
        /// Matched by exact name against the director's output tracks in Init.
        /// </summary>
        public string kTrackName;
        public Transform kSlot;

        //npc表ID
        public int iNpcConfigId;
    }

    /// <summary>GFX 挂载点与特效预制件</summary>
    [Serializable]
    public struct GfxSlotBinding
    {
        public Transform kSlot;
        /// <summary>
        /// Each prefab gets its own handle and instance at [slot][prefab index].
        /// </summary>
        public GameObject[] kGfxPrefabs;
    }

    [SerializeField]
    private DynamicSlotBinding[] m_kSlotBindings;

    [SerializeField]
    private GfxSlotBinding[] m_kGfxSlotBindings;

    [SerializeField]
    private LayerMask m_kHideLayerMask;
    public int TransModelLayerMask =>m_kHideLayerMask.value;
    private PlayableDirector _director;
    /// <summary>
    /// 动态模型同步track
    /// </summary>
    private TrackAsset[] _trackBindings;
    /// <summary>
    /// Model currently bound per slot; null when the slot is empty.
    /// </summary>
    private GameObject[] _runtimeInstances;

    /// <summary>
    /// gfx句柄ID，长度为<see cref="m_kGfxSlotBindings"/>
    /// </summary>
    private long[][] _gfxSlotIds;
    /// <summary>实例化之后的GFX</summary>
    private RD_Gfx[][] _gfxInstanceIds;

    /// <summary>名称索引的预构建字典，避免 Find 时 O(n) 搜索</summary>
    private Dictionary<string, int> _preBuiltTrackIndexByName;

    private void Awake()
    {
        // May be null; Init then finds no timeline, and binding calls return false.
        _director = transform.GetComponent<PlayableDirector>();
        Init();
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // _slotBindings 已先赋值（含 kSlot 挂载点），索引与 Track 匹配
        int slotCount = m_kSlotBindings != null ? m_kSlotBindings.Length : 0;
        // Sized before the timeline check, so unload calls stay in range even without a timeline.
        _runtimeInstances = new GameObject[slotCount];

        // PlayableAsset 可能为 null
        var timeline = _director != null ? _director.playableAsset as TimelineAsset : null;
        if (timeline == null)
        {
            // With no timeline, index-based binding finds no track and fails, and the name lookup
            // is not rebuilt.
            _trackBindings = System.Array.Empty<TrackAsset>();
            InitGfxSlotBindings();
            return;
        }

        // 预构建 trackName → TrackAsset 索引字典
        var trackAssetByName = new Dictionary<string, TrackAsset>();
        foreach (var output in timeline.GetOutputTracks())
        {
            // Only these three track types qualify, and only when the director has no binding for
            // them yet and the name is non-empty; with duplicate names, the last track in output
            // order wins.
            if (output is AnimationTrack || output is TL_TrackFresnel
                || output is ActivationTrack)
            {
                if (_director.GetGenericBinding(output) == null
                    && !string.IsNullOrEmpty(output.name))
                {
                    trackAssetByName[output.name] = output;
                }
            }
        }

        _trackBindings = new TrackAsset[slotCount];
        _preBuiltTrackIndexByName = new Dictionary<string, int>();
        // Slots with an empty or unmatched name keep a null track. If two slots share a track
        // name, both get that track, but the name lookup maps to the later slot.
        for(int iSlotIndex = 0; iSlotIndex < slotCount; iSlotIndex++)
        {            
            string trackName = m_kSlotBindings[iSlotIndex].kTrackName;
            if (!string.IsNullOrEmpty(trackName) && trackAssetByName.TryGetValue(trackName, out var cachedTrack))
            {
                _trackBindings[iSlotIndex] = cachedTrack;
                _preBuiltTrackIndexByName[trackName] = iSlotIndex;
            }
        }

        InitGfxSlotBindings();
        
    }

    /// <summary>
    /// 绑定track数量
    /// </summary>
    public int TrackCount => _trackBindings != null ? _trackBindings.Length : 0;

    /// <summary>
    /// 获取模型绑定的slot
    /// </summary>
    public Transform GetSlotTransform(int slotIndex)
    {
        return m_kSlotBindings[slotIndex].kSlot;
    }

    public Vector3 GetDynamicModelPos(int slotIndex)
    {
        if (!IsValidSlot(slotIndex))
            return Vector3.zero;
        return m_kSlotBindings[slotIndex].kSlot.position;
    }

    public Quaternion GetDynamicModelRotate(int slotIndex)
    {
        if (!IsValidSlot(slotIndex))
            return Quaternion.identity;
        return m_kSlotBindings[slotIndex].kSlot.rotation;
    }

    /// <summary>
    /// 将动态模型绑定到指定 slot 对应的 AnimationTrack / TL_TrackFresnel / ActivationTrack 上。
    /// AnimationTrack 绑定模型子层级中的第一个 Animator；TL_TrackFresnel 与 ActivationTrack 绑定模型的第一个子物体。
    /// 绑定前先卸掉该下标原有模型，绑定后模型置于该 slot 下（localPosition/Rotation 归零）。
    /// </summary>
    /// <param name="slotIndex">m_kSlotBindings 的下标</param>
    /// <returns>绑定是否成功</returns>
    public bool BindModelForTrack(int slotIndex, GameObject model)
    {
        if (_trackBindings == null || slotIndex < 0 || slotIndex >= _trackBindings.Length) return false;
        if (model == null || _director == null) return false;

        // The old model is unbound and detached, not destroyed, even if this bind then fails.
        UnloadModelAtSlot(slotIndex);

        if (_trackBindings[slotIndex] is TL_TrackFresnel  ||  _trackBindings[slotIndex] is ActivationTrack)
        {
            // 虚化/激活 track 绑定到第一个子物体上
            GameObject fresnelRoot = model.transform.childCount > 0
                ? model.transform.GetChild(0).gameObject
                : null;
            _director.SetGenericBinding(_trackBindings[slotIndex], fresnelRoot);
        }
        else
        {
            // Searches the model itself and its descendants; the first Animator found is used.
            Animator animator = model.GetComponentInChildren<Animator>();
            if (animator == null)
            {
                Debug.LogError($"[TL_SceneDynamicModelChange] no Animator on model at slot {slotIndex}");
                return false;
            }

            _director.SetGenericBinding(_trackBindings[slotIndex], animator);
        }

        if (m_kSlotBindings != null && slotIndex < m_kSlotBindings.Length
            && m_kSlotBindings[slotIndex].kSlot != null)
        {
            // worldPositionStays is false, and the local pose is then zeroed so the model sits
            // exactly on the slot.
            model.transform.SetParent(GetSlotTransform(slotIndex), false);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
        }

        if (_runtimeInstances != null && slotIndex < _runtimeInstances.Length)
        {
            _runtimeInstances[slotIndex] = model;
        }

        return true;
    }

    /// <summary>
    /// 按 TrackName 直接绑定，省去 slot 索引
    /// </summary>
    public bool BindModelForTrack(string trackName, GameObject model)
    {
        if (_preBuiltTrackIndexByName == null) return false;
        // Only names that Init matched to a track are found.
        if (!_preBuiltTrackIndexByName.TryGetValue(trackName, out int slotIndex)) return false;
        return BindModelForTrack(slotIndex, model);
    }

    /// <summary>
    /// 卸掉指定 slot 上的模型并解除 Track 绑定；模型实例留给调用方释放
    /// </summary>
    public void UnloadModelAtSlot(int slotIndex)
    {
        if (_runtimeInstances == null || slotIndex < 0 || slotIndex >= _runtimeInstances.Length) return;

        // An empty slot returns without touching the binding.
        if (_runtimeInstances[slotIndex] != null)
        {
            if (_director != null && _trackBindings != null
                && slotIndex < _trackBindings.Length && _trackBindings[slotIndex] != null)
            {
                _director.SetGenericBinding(_trackBindings[slotIndex], null);
            }

            // Detached to the scene root; the caller keeps ownership and must destroy or reuse it.
            _runtimeInstances[slotIndex].transform.SetParent(null);
            _runtimeInstances[slotIndex] = null;
        }
    }

    public void UnloadAllModelSlot()
    {
        // 先解除 binding 再释放实例，避免 Director 残留引用指向 Inactive 对象
        if (_runtimeInstances != null)
        {
            for (int iIndex = 0; iIndex < _runtimeInstances.Length; iIndex++)
            {
                UnloadModelAtSlot(iIndex);
            }
        }

        // Effect slots are released after every model slot.
        ReleaseAllGfxSlotBindings();
    }

    // 释放 GFX 槽位
    private void ReleaseAllGfxSlotBindings()
    {
        if (_gfxSlotIds != null)
        {
            for (int iGfxTypeIndex = 0; iGfxTypeIndex < _gfxSlotIds.Length; iGfxTypeIndex++)
            {
                if (_gfxSlotIds[iGfxTypeIndex] == null) continue;
                for (int iGfxClipIndex = 0; iGfxClipIndex < _gfxSlotIds[iGfxTypeIndex].Length; iGfxClipIndex++)
                {
                    ReleaseGfxSlotBindingClip(iGfxTypeIndex, iGfxClipIndex);
                }
            }
        }
    }

    /// <summary>
    /// 预分配动态 GFX 槽位句柄（RD_Utils.AllocGfx），并在 GFX 就绪后直连 SetParent 到 kSlot。
    /// </summary>
    private void InitGfxSlotBindings()
    {
        int gfxSlotCount = m_kGfxSlotBindings != null ? m_kGfxSlotBindings.Length : 0;
        //释放上一次初始化分配的句柄与实例
        ReleaseAllGfxSlotBindings();
        _gfxSlotIds = new long[gfxSlotCount][];
        _gfxInstanceIds = new RD_Gfx[gfxSlotCount][];
        //画质等级供gfx使用
        int gfxLv = (int)Singleton<RD_GfxManager>.Instance.m_eGfxLevel;
        for (int gfxTypeIndex = 0; gfxTypeIndex < gfxSlotCount; gfxTypeIndex++)
        {
            GfxSlotBinding slotBind = m_kGfxSlotBindings[gfxTypeIndex];
            int clipCount = slotBind.kGfxPrefabs != null ? slotBind.kGfxPrefabs.Length : 0;   
            _gfxSlotIds[gfxTypeIndex] = new long[clipCount];
            _gfxInstanceIds[gfxTypeIndex] = new RD_Gfx[clipCount];
            for (int gfxClipIndex = 0; gfxClipIndex < clipCount; gfxClipIndex++)
            {
                // -1 marks a clip with no handle; the release code treats any pending id of 0 or
                // below as nothing to free.
                _gfxSlotIds[gfxTypeIndex][gfxClipIndex] = -1;
                _gfxInstanceIds[gfxTypeIndex][gfxClipIndex] = null;
            }

            for (int gfxClipIndex = 0; gfxClipIndex < clipCount; gfxClipIndex++)
            {
                GameObject gfxPrefab = slotBind.kGfxPrefabs[gfxClipIndex];
                // A null prefab leaves its entry at -1 with no request made.
                if (gfxPrefab == null) continue;

                //释放旧的实例化预制件与句柄
                ReleaseGfxSlotBindingClip(gfxTypeIndex, gfxClipIndex);
                //分配新的句柄并为新句柄赋值实例化回调Action
                string gfxAssetName = gfxPrefab.name.ToLower() + ".prefab";   
                // Per-iteration copies, so each callback refers to its own slot and prefab rather
                // than the loop's final indices.
                var captureGfxSlot = gfxTypeIndex;//gfx类别 slot索引
                var captureGfxClip = gfxClipIndex;//gfx类别 clip索引

                // The returned id is stored so the callback, which may run later, can tell whether
                // this request is still current.
                _gfxSlotIds[gfxTypeIndex][gfxClipIndex] = RD_Utils.AllocGfx(
                   gfxAssetName, (gfxInstance, id) =>
                   {
                       if (gfxInstance == null)
                           return;
                       // Bails out if the arrays were replaced by a smaller set, or if the id at
                       // this position changed because the clip was released or reallocated in the
                       // meantime.
                       if (_gfxSlotIds == null || captureGfxSlot >= _gfxSlotIds.Length || _gfxSlotIds[captureGfxSlot] == null
                           || captureGfxClip >= _gfxSlotIds[captureGfxSlot].Length)
                           return;
                       // 异步期间若换到其他 id（已被释放），跳过
                       if (_gfxSlotIds[captureGfxSlot][captureGfxClip] != id)
                           return;
                       Transform dynSlotTransform = m_kGfxSlotBindings[captureGfxSlot].kSlot;
                       gfxInstance.transform.SetParent(dynSlotTransform, false);
                       gfxInstance.transform.localPosition = Vector3.zero;
                       gfxInstance.transform.localRotation = Quaternion.identity;
                       // Parked inactive under the slot; nothing shown here activates it.
                       gfxInstance.Active(false);
                       _gfxInstanceIds[captureGfxSlot][captureGfxClip] = gfxInstance;
                   },gfxLv);
            }
        }
    }
    /// <summary>
    /// 逐个clip的gfx释放
    /// </summary>
    private void ReleaseGfxSlotBindingClip(int gfxTypeIndex, int gfxClipIndex)
    {
        // Out-of-range indices are ignored.
        if (_gfxSlotIds == null || gfxTypeIndex < 0 || gfxTypeIndex >= _gfxSlotIds.Length
            || _gfxSlotIds[gfxTypeIndex] == null
            || gfxClipIndex < 0 || gfxClipIndex >= _gfxSlotIds[gfxTypeIndex].Length)
        {
            return;
        }
        // A ready instance is unregistered through its own handle id; a request that is still
        // pending is freed by its allocation id instead.
        if (_gfxInstanceIds[gfxTypeIndex][gfxClipIndex]!=null)
        {
            RD_Gfx gfxComponent = _gfxInstanceIds[gfxTypeIndex][gfxClipIndex];
            // 通过handleID注销gfx
            if (gfxComponent.gfxHandleId > 0)
            {
                Singleton<RD_GfxManager>.Instance.UnRegisterGfx(gfxComponent.gfxHandleId);
            }
            _gfxInstanceIds[gfxTypeIndex][gfxClipIndex] = null;
            _gfxSlotIds[gfxTypeIndex][gfxClipIndex] = -1;

        }
        else
        {
            long slotId = _gfxSlotIds[gfxTypeIndex][gfxClipIndex];
            if (slotId > 0)
            {
                RD_RenderSetting.DeallocByID.Invoke(4, slotId, false);
            }
            _gfxSlotIds[gfxTypeIndex][gfxClipIndex] = -1;
        }
    }

    private bool IsValidSlot(int slotIndex)
    {
        // Checks against m_kSlotBindings rather than _trackBindings, so slots without a matched
        // track still report their transform.
        if (m_kSlotBindings == null) return false;
        return slotIndex >= 0 && slotIndex < m_kSlotBindings.Length;
    }
}
