/*
 * Drives the create/select role scene for Lua: it plays a timeline and fires a callback once the
 * timeline time reaches its duration, and routes video on the main channel. It also fades out the
 * role models under selectRoleNodeGameObject that are not in focus. BeginRoleSelectFocusFade
 * records the materials of each child, Update lowers their alpha over the hold time, and
 * TryApplyRoleSelectChildFadeFor3C8OpenWhenVideoHeadBeforeSlotFade picks up materials that
 * appeared later. ResetRoleSelectFocusFade restores full alpha. Alpha goes into _BaseColor.a for
 * the UberFx particle shader and into the _Alpha float for other shaders, scaled from a
 * per-material default alpha.
 */
using System;
using System.Collections.Generic;
using HappyEngine;
using HappyEngine.Base;
using IxdeVio.Base;
using UnityEngine;
using UnityEngine.Playables;
using XLua;

[LuaCallCSharp]
[LuaWhiteList]
[ExecuteInEditMode]
public class LC_CreateOrSelectRoleManager : MonoBehaviour
{
    public GameObject selectRoleNodeGameObject;
    private bool isWaitTimeLineEnd;
    private double maxWaitTime;
    private Action mCallBack;
    private PlayableDirector _mPlayableDirector;
    /// <summary>
    /// There is one bucket per child of selectRoleNodeGameObject, indexed by child position;
    /// inactive children get empty buckets so the indices stay aligned.
    /// </summary>
    private readonly List<List<MaterialFadeInfo>> _mAllMaterialFadeInfos = new List<List<MaterialFadeInfo>>();
    /// <summary>
    /// The cache keeps the first base alpha read from each material, so materials collected again
    /// after fading don't record the already faded value as their default.
    /// </summary>
    private readonly Dictionary<Material, float> _mDefaultAlphaCache = new Dictionary<Material, float>();
    private int _mTargetIndex;
    private float _mHoldRemain;
    private float _mFadeDuration;
    private static readonly int AlphaId = Shader.PropertyToID("_Alpha");
    private static readonly int BaseColorId = Shader.PropertyToID("_BaseColor");
    /// <summary>特效 UberFx 粒子着色器名称。</summary>
    private const string kUberFxParticleShaderName = "HappyEngine/UberFx/Particle";

    private bool _mIsUberFxParticleShader(Material rMat)
    {
        return rMat != null && rMat.shader != null && rMat.shader.name == kUberFxParticleShaderName;
    }

    /// <summary>
    /// Non-UberFx materials use a default of 1, so the multiplier becomes their _Alpha directly; a
    /// stored alpha of 0 or below is treated as 1, otherwise fading could never raise it.
    /// </summary>
    private float _mGetUberFxColorAlpha(Material rMat, bool bIsUberFx)
    {
        if (!bIsUberFx)
            return 1f;
        if (_mDefaultAlphaCache.TryGetValue(rMat, out var fCached))
            return fCached;
        var fAlpha = rMat.GetColor(BaseColorId).a;
        if (fAlpha <= 0f)
            fAlpha = 1f;
        _mDefaultAlphaCache[rMat] = fAlpha;
        return fAlpha;
    }

    private MaterialFadeInfo _mCreateMaterialFadeInfo(Material rMat)
    {
        var bIsUberFx = _mIsUberFxParticleShader(rMat);
        return new MaterialFadeInfo
        {
            Material = rMat,
            _mIsUberFx = bIsUberFx,
            _mDefaultAlpha = _mGetUberFxColorAlpha(rMat, bIsUberFx)
        };
    }

    /// <summary>
    /// The written alpha is the default times the multiplier; for example, a default of 0.8 with a
    /// multiplier of 0.25 gives 0.2.
    /// </summary>
    private void _mApplyMaterialAlpha(MaterialFadeInfo rInfo, float fMul)
    {
        if (rInfo.Material == null)
            return;
        var fAlpha = rInfo._mDefaultAlpha * fMul;
        if (rInfo._mIsUberFx)
        {
            var color = rInfo.Material.GetColor(BaseColorId);
            color.a = fAlpha;
            rInfo.Material.SetColor(BaseColorId, color);
        }
        else
        {
            rInfo.Material.SetFloat(AlphaId, fAlpha);
        }
    }

    private bool _mMaterialAlreadyCollected(List<MaterialFadeInfo> rList, Material rMat)
    {
        for (int i = 0; i < rList.Count; ++i)
        {
            if (rList[i].Material == rMat)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Reading Renderer.materials gives the renderer its own material instances, so only this
    /// role's copies change. With bDedup set, materials already in the bucket are skipped by
    /// reference.
    /// </summary>
    private void _mCollectRendererMaterials(Renderer rRen, List<MaterialFadeInfo> rInfos, bool bDedup)
    {
        if (rRen == null)
            return;
        foreach (var rMat in rRen.materials)
        {
            if (rMat == null)
                continue;
            if (bDedup && _mMaterialAlreadyCollected(rInfos, rMat))
                continue;
            rInfos.Add(_mCreateMaterialFadeInfo(rMat));
        }
    }

    /// <summary>
    /// Builds a fresh record for each material and applies a multiplier of 1, restoring the default
    /// alpha without adding anything to a bucket.
    /// </summary>
    private void _mRestoreAllMaterialsToOpaque(Renderer rRen)
    {
        if (rRen == null)
            return;
        foreach (var rMat in rRen.materials)
        {
            if (rMat == null)
                continue;
            _mApplyMaterialAlpha(_mCreateMaterialFadeInfo(rMat), 1f);
        }
    }

    private struct MaterialFadeInfo
    {
        public Material Material;
        public bool _mIsUberFx;
        public float _mDefaultAlpha;
    }

    /// <summary>
    /// Activates the object and rewinds the first PlayableDirector in its children, calling Play
    /// only when playOnAwake is off. With no director found, the callback is not stored and never
    /// fires.
    /// </summary>
    [LuaExportWhiteList]
    public void PlayTimeline(GameObject rGameObject, System.Action rCallback)
    {
        if (rGameObject == null)
        {
            Debug.LogError("PlayTimeline GameObject Null");
            return;
        }

        if (rGameObject.activeSelf == false)
            rGameObject.SetActive(true);
        
        _mPlayableDirector = rGameObject.GetComponentInChildren<PlayableDirector>();
        isWaitTimeLineEnd = false;
        if (_mPlayableDirector != null)
        {
            _mPlayableDirector.time = 0;
            if (_mPlayableDirector.playOnAwake == false)
                _mPlayableDirector.Play();
            // Update compares the director's time against this recorded duration to decide when to
            // fire the callback.
            maxWaitTime = _mPlayableDirector.duration;
            mCallBack = rCallback;
            isWaitTimeLineEnd = true;
        }
    }

    /// <summary>
    /// Returns 0 when the object or its PlayableDirector is missing.
    /// </summary>
    [LuaExportWhiteList]
    public float GetTimelineLength(GameObject rGameObject)
    {
        if (rGameObject != null)
        {
            PlayableDirector rPlayableDirector = rGameObject.GetComponentInChildren<PlayableDirector>();
            if (rPlayableDirector != null)
            {
                return (float)rPlayableDirector.duration;
            }
        }

        return 0f;
    }

    [LuaExportWhiteList]
    public void PlayVideo(GameObject rTargetDisplay)
    {
        if (rTargetDisplay == null)
        {
            Debug.LogError("PlayVideo Target Display Null");
            return;
        }

        VideoManager.Instance.SetDisplayTargetToMeshByChannel((int)VideoChannel.Main, rTargetDisplay.transform);
    }

    [LuaExportWhiteList]
    public void PlayVideoExtend(string video, string audio, System.Action startCallback = null, System.Action endCallback = null)
    {
        VideoManager.Instance.Play(VideoChannel.Main, video, audio, startCallback, endCallback, false, true);
    }

    [LuaExportWhiteList]
    public void StopVideo()
    {
        VideoManager.Instance.StopVideo(VideoChannel.Main);
    }

    /// <summary>
    /// iTargetIndex is 1-based, so a value of 2 keeps child 1 opaque. The hold time becomes both
    /// the fade duration and the remaining time. Buckets are cleared before the null check, so with
    /// no node, Update has nothing to fade.
    /// </summary>
    [LuaExportWhiteList]
    public void BeginRoleSelectFocusFade(int iTargetIndex, float fHoldSeconds)
    {
        _mTargetIndex = iTargetIndex;
        _mFadeDuration = fHoldSeconds;
        _mHoldRemain = fHoldSeconds;
        _mAllMaterialFadeInfos.Clear();

        if (selectRoleNodeGameObject == null)
            return;

        var iRoleCount = selectRoleNodeGameObject.transform.childCount;
        for (int i = 0; i < iRoleCount; ++i)
        {
            // The bucket is added before the active check so that bucket i always matches child i.
            var rBucket = new List<MaterialFadeInfo>();
            _mAllMaterialFadeInfos.Add(rBucket);
            var rRoleRoot = selectRoleNodeGameObject.transform.GetChild(i);
            if (rRoleRoot == null || !rRoleRoot.gameObject.activeSelf)
                continue;

            var rRens = rRoleRoot.GetComponentsInChildren<Renderer>();
            for (int j = 0; j < rRens.Length; ++j)
            {
                _mCollectRendererMaterials(rRens[j], rBucket, false);
            }
        }
    }

    /// <summary>
    /// Forces every material under the target back to its default alpha without recording it in any
    /// bucket.
    /// </summary>
    [LuaExportWhiteList]
    public void PreviewRoleSelectRoleEffect(GameObject rRoleEffectTarget)
    {
        if (rRoleEffectTarget == null)
            return;

        var rRens = rRoleEffectTarget.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rRens.Length; ++i)
        {
            _mRestoreAllMaterialsToOpaque(rRens[i]);
        }
    }

    /// <summary>
    /// Zeroing both timers stops Update's fade and turns off fading in the Try method; the buckets
    /// are kept, so later collection still skips materials already recorded.
    /// </summary>
    [LuaExportWhiteList]
    public void ResetRoleSelectFocusFade()
    {
        _mHoldRemain = 0f;
        _mFadeDuration = 0f;

        for (int a = 0; a < _mAllMaterialFadeInfos.Count; ++a)
        {
            var rBucket = _mAllMaterialFadeInfos[a];
            for (int i = 0; i < rBucket.Count; ++i)
            {
                _mApplyMaterialAlpha(rBucket[i], 1f);
            }
        }
    }

    /// <summary>
    /// Collects materials that appeared since Begin, skipping ones already recorded. Only these new
    /// ones are set to the current fade, and only for children other than the focus while a
    /// duration is set. Once the hold has run out, the negative remaining time clamps to 0, so new
    /// materials match the already hidden ones.
    /// </summary>
    [LuaExportWhiteList]
    public void TryApplyRoleSelectChildFadeFor3C8OpenWhenVideoHeadBeforeSlotFade()
    {
        if (selectRoleNodeGameObject == null)
            return;

        bool bHoldLocked = _mFadeDuration > 0f;
        float fFade = bHoldLocked
            ? Mathf.Clamp01(_mHoldRemain / _mFadeDuration)
            : 1f;
        var iFocus = _mTargetIndex - 1;
        var iChildCount = selectRoleNodeGameObject.transform.childCount;

        for (int i = 0; i < iChildCount; ++i)
        {
            // Children added after Begin have no bucket, so the loop stops at the bucket count.
            if (i >= _mAllMaterialFadeInfos.Count)
                break;

            var rRoleRoot = selectRoleNodeGameObject.transform.GetChild(i);
            if (rRoleRoot == null || !rRoleRoot.gameObject.activeSelf)
                continue;

            var bIsSelected = i == iFocus;
            var rBucket = _mAllMaterialFadeInfos[i];
            var rRens = rRoleRoot.GetComponentsInChildren<Renderer>();

            for (int j = 0; j < rRens.Length; ++j)
            {
                var rRen = rRens[j];
                if (rRen == null)
                    continue;

                var iCountBefore = rBucket.Count;
                _mCollectRendererMaterials(rRen, rBucket, true);

                if (bHoldLocked && !bIsSelected)
                {
                    for (int k = iCountBefore; k < rBucket.Count; ++k)
                    {
                        _mApplyMaterialAlpha(rBucket[k], fFade);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the director and the main-channel video and drops all collected materials and cached
    /// alphas.
    /// </summary>
    private void OnDestroy()
    {
        if (_mPlayableDirector != null)
        {
            _mPlayableDirector.Stop();
            _mPlayableDirector = null;
        }

        StopVideo();
        _mHoldRemain = 0f;
        _mFadeDuration = 0f;
        _mAllMaterialFadeInfos.Clear();
        _mDefaultAlphaCache.Clear();
    }

    private void Update()
    {
        // The callback fires once when the director time reaches the recorded duration and is then
        // cleared.
        if (isWaitTimeLineEnd && _mPlayableDirector.time >= maxWaitTime && mCallBack != null)
        {
            mCallBack();
            mCallBack = null;
            isWaitTimeLineEnd = false;
        }

        // The multiplier is the remaining time over the duration; for example, with a duration of
        // 2 and 0.5 left, it is 0.25. The frame on which the time drops to 0 or below writes 0,
        // and the branch then stops, so non-focus roles stay hidden until a reset.
        if (_mHoldRemain > 0f)
        {
            _mHoldRemain -= Time.deltaTime;
            var fFade = _mFadeDuration > 0f ? Mathf.Clamp01(_mHoldRemain / _mFadeDuration) : 0f;
            var iFocus = _mTargetIndex - 1;

            for (int i = 0; i < _mAllMaterialFadeInfos.Count; ++i)
            {
                // Only the focus child is skipped; a target index of 0 or out of range leaves
                // every child fading.
                if (i == iFocus)
                    continue;

                var rBucket = _mAllMaterialFadeInfos[i];
                for (int j = 0; j < rBucket.Count; ++j)
                {
                    _mApplyMaterialAlpha(rBucket[j], fFade);
                }
            }
        }
    }
}
