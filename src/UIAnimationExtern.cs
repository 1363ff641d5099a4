/*
 * Binds the UI animation framework's external hooks to this game's services. Sound goes to
 * AudioManager, animation events to a Lua dispatcher, frame timings to the SDK reporter, and Spine
 * control to SkeletonGraphic components. InitExternalDependency assigns the hooks once, and the
 * framework then calls the static methods here. The Spine methods share two caches keyed by
 * GameObject: one for the SkeletonGraphic and one for the TrackEntry of each track. Play and
 * Simulate fill the track cache; Reset, Finish and a non-looping overrun drop one track, and
 * SpineClearExtend drops a whole object. A quality level derived from the driver detail level
 * picks the frame rate and the static image mode.
 */
using System;
using System.Collections.Generic;
using Fenlevo.HappyFramework.Runtime;
using UnityEngine;
using HappyEngine;
using HappyEngine.Base;
using HLQS;
using Script.CSharp.SDK;
using Spine.Unity;
using UIAnimation;

// ============================================================
// UI动效框架依赖注入实现模块
// 功能：封装音效、Spine骨骼动画、事件系统三大依赖服务的适配器实现
// 设计模式：依赖注入(DI) + 静态工厂 + 防御式编程
// 初始化：必须在游戏启动时调用InitExternalDependency()完成注入
// ============================================================
public static class UIAnimationExtern
{
        /// <summary>
        /// Makes InitExternalDependency idempotent: later calls return before any hook is
        /// reassigned.
        /// </summary>
        private static bool _hasInit = false;
        
        public static void InitExternalDependency()
        {
                if (_hasInit)
                {
                        return;
                }
                _hasInit = true;
                
                UIAnimationExternalDependency.PlaySound = PlaySoundImpl;
                UIAnimationExternalDependency.StopSound = StopSoundImpl;
                UIAnimationExternalDependency.GetAudioLength = GetAudioLengthImpl;
                
                UIAnimationExternalDependency.GetUICamera = GetUICameraFunc;
                UIAnimationExternalDependency.PostAnimEvent = PostAnimEventFunc;
                
                // All Spine hooks go through GetSkeleton, so they share the same component and
                // track caches.
                UIAnimationExternalDependency.GetSpineLength = GetAnimationLengthImplSpine;
                UIAnimationExternalDependency.SpineSimulate = SpineSimulateExtend;
                UIAnimationExternalDependency.SpinePlay = SpinePlayExtend;
                UIAnimationExternalDependency.SpineReset = SpineResetExtend;
                UIAnimationExternalDependency.SpineFinish = SpineFinishExtend;
                UIAnimationExternalDependency.SpineClear = SpineClearExtend;

                UIAnimationExternalDependency.TimePerFrame = OnTimePerFrame;
                UIAnimationExternalDependency.AverageTimePerFrame = OnAverageTimePerFrame;
                UIAnimationExternalDependency.GetEffectQualityLevel = GetEffectQualityLevel;

            }

            public static void UpdatePerformance()
            {
                PerformanceMonitor.UpdatePerformance();
            }

    #region UIAnimationExternalDependency Implementations

    /// <summary>
    /// 播放音效 - 外部依赖实现
    /// 功能：通过AudioManager播放UI音效事件
    /// </summary>
    public static void PlaySoundImpl(string name, bool looping = true)
    {
        if (looping)
        {
                AudioManager.Instance.PostEvent(name);
        }
        else
        {
                AudioManager.Instance.PostEvent(name);
        }
    }
    
    /// <summary>
    /// 停止音效 - 外部依赖实现
    /// 功能：通过AudioManager停止当前正在播放的音效事件
    /// </summary>
    public static void StopSoundImpl(string name)
    {
        AudioManager.Instance.StopEvent(name);
    }
    
    /// <summary>
    /// 获取音频长度 - 外部依赖实现
    /// 功能：查询指定音频资源的播放时长（未完成）
    /// </summary>
    public static float GetAudioLengthImpl(string name)
    {
        return 1.0f;
    }
    
    /// <summary>
    /// 获取UI专用相机 - 外部依赖实现
    /// 功能：统一获取UI专属渲染相机，UI动效必须基于此相机
    /// </summary>
    public static Camera GetUICameraFunc()
    {
        // Camera.main is the fallback when m_kUICamera is null.
        return LC_WorldManager.Instance.m_kUICamera ?? Camera.main;
    }
    
    /// <summary>
    /// 派发动效事件 - 外部依赖实现
    /// 功能：给Lua层抛出动效关键事件，用于Lua回调联动
    /// </summary>
    public static void PostAnimEventFunc(int rate, string anim, GameObject idFlag)
    {
        // 动效事件执行过程中避免回调引起的性能监控干扰
        bool isProfiling=PerformanceMonitor.IsProfiling();
        // The flag and the section name are both read before EndProfiling, so the same section can
        // be restarted after the Lua call.
        string currentProName=PerformanceMonitor.GetPerformanceName();
        if (isProfiling)
        {
            PerformanceMonitor.EndProfiling();
        }
        // Nothing is dispatched when the Lua manager or its environment is missing. rate is always
        // passed, the object's instance id only when idFlag is given, and the anim name is not
        // passed on.
        if (LA_LuaManager.Instance?.GetLuaEnv() != null)
        {
            if (idFlag != null)
            {
                LA_LuaManager.Instance.DoLuaFunc("LC_Event", "_DispatchEvent", true, false, rate, idFlag.GetInstanceID());
            }
            else
            {
                LA_LuaManager.Instance.DoLuaFunc("LC_Event", "_DispatchEvent", true, false, rate);
            }
        }
        if (isProfiling)
        {
            PerformanceMonitor.StartProfiling(currentProName);
        }
    }

    /// <summary>
    /// 异步加载特效预制体
    /// 功能：按预制体名从对象池分配实例，加载完成后回调实例与ID
    /// </summary>
    public static void AllocEffectAsync(GameObject prefab, Action<GameObject, long> onLoaded = null, Transform parent = null)
    {
        // The pool is asked for the lowercased prefab name plus .prefab, so FX_Hit becomes
        // fx_hit.prefab. The same 4 is passed to DeallocEffect, so the two calls must stay in
        // step.
        string resName = prefab.name.ToLower() + ".prefab";
        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.AllocAsyncToID(4, resName, id =>
        {
            // If the id resolves to no object, an error is logged and onLoaded is not called.
            UnityEngine.Object loaded = UT_ResourceLoadManager.Instance.GetIDObject(id);
            if (loaded == null)
            {
                GS_Debug.LogError("特效资源加载失败：" + resName);
                return;
            }
            onLoaded?.Invoke((GameObject)loaded, id);
        }, parent, true);
    }

    /// <summary>
    /// 回收特效实例
    /// </summary>
    public static void DeallocEffect(long id)
    {
        // Returns without doing anything when the pool manager instance is missing.
        if (SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance == null)
        {
            return;
        }
        SingletonMonoBehaviour<UT_PrefabPoolManager>.Instance.DeallocByID(4, id, true);
    }
    
    #endregion

    #region Spine Skeleton Animation Impl

    /// <summary>
    /// GameObject → SkeletonGraphic 缓存
    /// key   : 骨骼节点 GameObject
    /// value : 对应的 SkeletonGraphic 组件
    /// 用途  : 用于高性能时间轴动画, 避免重复 GetComponent
    /// </summary>
    static readonly Dictionary<GameObject, SkeletonGraphic> _skeletonCache =
            new Dictionary<GameObject, SkeletonGraphic>();

    /// <summary>
    /// GameObject + trackIndex → TrackEntry 缓存
    /// key1  : 骨骼节点 GameObject
    /// key2  : animation trackIndex（0~N）
    /// value : 当前 Animation 播放状态对象 TrackEntry
    ///
    /// 重点:
    /// - 相同动画可以复用 animation Entry
    /// - 直接改 TrackTime 驱动时间轴动画
    /// - 不需要再 Play / Restart
    /// </summary>
    static readonly Dictionary<GameObject, Dictionary<int, Spine.TrackEntry>> _trackEntryCache =
            new Dictionary<GameObject, Dictionary<int, Spine.TrackEntry>>();

    /// <summary>
    /// 获取缓存的 SkeletonGraphic
    /// - 安全防空
    /// - 缓存 GetComponent, 高性能
    /// </summary>
    static SkeletonGraphic GetSkeleton(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        
        // A missing component is cached as null too. Later calls for that object then return null
        // without looking again, until SpineClearExtend removes it.
        if (!_skeletonCache.TryGetValue(go, out var skeleton))
        {
            skeleton = go.GetComponent<SkeletonGraphic>();
            _skeletonCache[go] = skeleton;
        }

        return skeleton;
    }

    /// <summary>
    /// 获取缓存的 TrackEntry
    /// - 同一个 go + trackIndex + 动画名 -> 直接复用
    /// - 这是时间轴动画高性能的核心
    /// </summary>
    static Spine.TrackEntry GetTrackEntry(GameObject go, int trackIndex,string anim = null)
    {
        // A cached entry counts only while its Animation is non-null. When anim is given, a
        // different animation name also yields null, so callers rebuild the track.
        if (_trackEntryCache.TryGetValue(go, out var dict) && dict.TryGetValue(trackIndex, out var entry) && entry.Animation != null)
        {
            if (anim != null && entry.Animation.Name != anim)
            {
                return null; // 动画名不匹配，返回null强制重新播放
            }
            return entry;
        }

        return null;
    }

    static void RemoveTrackEntry(GameObject go, int trackIndex)
    {
        // Only the one track is removed; the object's inner dictionary stays even when it becomes
        // empty.
        if (_trackEntryCache.TryGetValue(go, out var dict))
        {
            dict.Remove(trackIndex);
        }
    }

    
    /// <summary>
    /// 获取动画真实播放时长（秒）
    /// - 动效系统求 DelayTime 必须用真实 Animation.Duration
    /// - 不依赖 rate、不依赖手写时间
    /// - 兼容 Time Scale 动画
    /// </summary>
    public static float GetAnimationLengthImplSpine(GameObject skeletonObject, int trackIndex, string name)
    {
        // Returns 0 for a missing component or an unknown name. The duration comes from the
        // skeleton data, not from a playing entry.
        var skeleton = GetSkeleton(skeletonObject);
        if (skeleton == null)
        {
            return 0;
        }

        var anim = skeleton.SkeletonData.FindAnimation(name);
        return anim != null ? anim.Duration : 0;
    }
    
    /// <summary>
    /// 骨骼暂停/恢复（完全安全实现）
    /// 关键规避：
    /// 1. 直接改 freeze = true；动画戛然而止
    /// 2. 不动 TrackEntry；不跳帧
    /// 3. 支持在遍历动画中暂停，不报错
    /// </summary>
    public static void SkeletonAnimationSimulateImpl(GameObject skeletonObject, bool isStop)
    {
            var skeleton = GetSkeleton(skeletonObject);
            if (skeleton == null)
            { 
                    return;
            }

            // freeze is set only in play mode, so outside it the call changes nothing.
            if (Application.isPlaying)
            {
                    skeleton.freeze = isStop;
            }
    }

    /// <summary>
    /// 暂停/恢复/定格 全业务统一实现
    /// 动画节点复用：同一go + 同一trackIndex + 同一动画，反复调用只赋值TrackTime，不添加新动画节点
    /// 动画名变更：初次/动画名变更会调用SetAnimation重建节点，复用逻辑通用
    /// </summary>
    /// <param name="skeletonObject">骨骼所在GameObject</param>
    /// <param name="trackIndex">Spine轨道索引（0~N）</param>
    /// <param name="loop">动画是否循环：循环时超出总时长的时间按总时长取余，否则停在最后一帧</param>
    /// <param name="anim">要播放的Spine动画名</param>
    /// <param name="delay">新建动画节点时的混合时长</param>
    /// <param name="time">当前播放时间轴位置（秒），小于0时不处理</param>
    public static void SpineSimulateExtend(GameObject skeletonObject, int trackIndex, bool loop, 
            string anim, float delay, float time)
    {
            var skeleton = GetSkeleton(skeletonObject);
            if (skeleton == null)
            {
                    return;
            }

            // Negative times are ignored before anything is looked up or changed.
            if (time < 0f)
            {
                    return;
            }

            var animationState = skeleton.AnimationState;
            var animation = skeleton.SkeletonData.FindAnimation(anim);
            if (animation == null)
            {
                    return;
            }

            // Looked up before the overrun check, so that a finished non-looping animation can pin
            // an existing entry.
            var trackEntry = GetTrackEntry(skeletonObject, trackIndex, anim);
            // A time equal to Duration is not an overrun. A looping animation wraps, so duration 2
            // and time 5 gives 1. A non-looping one with no cached entry returns without creating
            // an entry.
            if (time > animation.Duration)
            {
                    if (loop)
                    {
                            time %= animation.Duration;
                    }
                    else
                    {
                            // 非循环动画超出总时长：定格在最后一帧并释放 track
                            if (trackEntry != null)
                            {
                                    // The last frame is posed and drawn before the track is
                                    // cleared, so the skeleton keeps that pose. Dropping the cache
                                    // entry makes the next call start a new entry.
                                    trackEntry.TrackTime = animation.Duration;
                                    skeleton.Update(0f);
                                    skeleton.LateUpdate();
                                    animationState.ClearTrack(trackIndex);
                                    RemoveTrackEntry(skeletonObject, trackIndex);
                            }
                            return;
                    }
            }

            // A fresh entry replaces whatever the track held. MixDuration is set only here, so a
            // reused entry keeps the mix it was created with.
            if (trackEntry == null || trackEntry.Animation == null || trackEntry.Animation.Name != anim)
            {
                    animationState.ClearTrack(trackIndex);
                    trackEntry = skeleton.AnimationState.SetAnimation(trackIndex, anim, loop);
                    
                    // 缓存 TrackEntry
                    if (!_trackEntryCache.ContainsKey(skeletonObject))
                    {
                            _trackEntryCache[skeletonObject] = new Dictionary<int, Spine.TrackEntry>();
                    }
                    _trackEntryCache[skeletonObject][trackIndex] = trackEntry;
                    
                    trackEntry.MixDuration = delay;
            }

            // Update(0) applies the new TrackTime without advancing time, and LateUpdate redraws
            // the result in the same call.
            trackEntry.TrackTime = time;
            skeleton.Update(0f);
            skeleton.LateUpdate();
    }

    /// <summary>
    /// 播放 Spine 动画，缓存 TrackEntry 并应用性能等级
    /// </summary>
    /// <param name="skeletonObject">骨骼所在GameObject</param>
    /// <param name="trackIndex">Spine轨道索引（0~N）</param>
    /// <param name="loop">动画是否循环</param>
    /// <param name="anim">要播放的Spine动画名</param>
    /// <param name="delay">动画混合时长</param>
    public static void SpinePlayExtend(GameObject skeletonObject, int trackIndex, bool loop, 
            string anim, float delay)
    {
            var skeleton = GetSkeleton(skeletonObject);
            if (skeleton == null)
            {
                    GS_Debug.LogError($"SpinePlay: skeleton is null");
                    return;
            }

            if (skeleton.AnimationState == null)
            {
                    GS_Debug.LogError($"SpinePlay: AnimationState is null");
                    return;
            }

            // 性能等级
            var effectLevel = UIAnimationExternalDependency.GetEffectQualityLevel();
            
            // The quality level was read just above and is applied after the new animation is set.
            // An invalid skeleton is initialized with overwrite first, so SetAnimation has state
            // to work on.
            if (!skeleton.IsValid)
            {
                    skeleton.Initialize(true);
            }

            // SetAnimation always starts a new entry, replacing the cached one for this track even
            // when the name is the same.
            var trackEntry = skeleton.AnimationState.SetAnimation(trackIndex, anim, loop);
            
            // 缓存 TrackEntry
            if (!_trackEntryCache.ContainsKey(skeletonObject))
            {
                    _trackEntryCache[skeletonObject] = new Dictionary<int, Spine.TrackEntry>();
            }
            _trackEntryCache[skeletonObject][trackIndex] = trackEntry;
            
            trackEntry.MixDuration = delay;
            
            ApplySkeletonQuality(skeleton, effectLevel);
    }
    
    public static void OnTimePerFrame(float time)
    {
            // The input is divided by 1000 before reporting, so 16 is reported as 0.016.
            MetaSDKUtil.ReportCommonData(
                    1, // 单位：数值类型(英文/枚举/数字等等)
                    "动效单帧耗时",
                    time / 1000f    // 上报需要秒为单位
            );
    }

    /// <summary>
    /// 重置动效（回到第一帧）
    /// 完全安全：直接改 TrackTime，策划看到的就是指定帧
    /// </summary>
    public static void SpineResetExtend(GameObject skeletonObject, int trackIndex)
    {
            var skeleton = GetSkeleton(skeletonObject);
            if (skeleton == null)
            {
                    GS_Debug.LogError($"SpinePlay: skeleton is null");
                    return;
            }

            if (skeleton.AnimationState == null)
            {
                    GS_Debug.LogError($"SpinePlay: AnimationState is null");
                    return;
            }
            
            // At Lowest the track and its cached entry are left untouched, and only the static
            // first image is shown.
            if (UIAnimationExternalDependency.GetEffectQualityLevel() == UIAnimationExternalDependency.EffectQualityLevel.Lowest)
            {
                    // 效果非常低的模式下，直接显示图集的第一帧
                    skeleton.SetImageDisplayMode(true, SkeletonGraphic.AnimationFrameState.First);
                    return;
            }
            
            // 不再判断 IsValid，_Unit 就算不显示，里面也是有骨骼的
            var trackEntry  = GetTrackEntry(skeletonObject, trackIndex);
            
            // Without a cached entry, the track is still purged at its current time.
            if (trackEntry != null)
            {
                    trackEntry.TrackTime = 0;
            }
            PurgeSkeleton(skeleton, trackIndex);
    }

    /// <summary>
    /// 定格动画（停在最后一帧）
    /// 完全安全：直接改 TrackTime，策划看到的就是指定帧
    /// </summary>
    public static void SpineFinishExtend(GameObject skeletonObject, int trackIndex)
    {
            var skeleton = GetSkeleton(skeletonObject);
            if (skeleton == null)
            {
                    GS_Debug.LogError($"SpinePlay: skeleton is null");
                    return;
            }

            if (skeleton.AnimationState == null)
            {
                    GS_Debug.LogError($"SpinePlay: AnimationState is null");
                    return;
            }

            if (UIAnimationExternalDependency.GetEffectQualityLevel() == UIAnimationExternalDependency.EffectQualityLevel.Lowest)
            {
                    // 效果非常低的模式下，直接显示图集的最后一帧
                    skeleton.SetImageDisplayMode(true, SkeletonGraphic.AnimationFrameState.Last);
                    return;
            }

            var trackEntry  = GetTrackEntry(skeletonObject, trackIndex);
            if (trackEntry != null)
            {
                    // Uses AnimationEnd, the end point of this entry, rather than the animation's
                    // Duration.
                    trackEntry.TrackTime = trackEntry.AnimationEnd;
            }
            PurgeSkeleton(skeleton, trackIndex);
    }

    /// <summary>
    /// The pose at the current TrackTime is applied and drawn first, then the track is cleared and
    /// the state applied to the skeleton again. The cache slot is removed last.
    /// </summary>
    static void PurgeSkeleton(SkeletonGraphic skeleton,int trackIndex)
    {
            // 释放 track，防止动画引擎覆盖
            // ClearTrack会强制关闭动画，导致丢失动画结束状态
            
            skeleton.Update(0f);
            skeleton.LateUpdate();
            skeleton.AnimationState.ClearTrack(trackIndex);
            skeleton.AnimationState.Apply(skeleton.Skeleton);
            RemoveTrackEntry(skeleton.gameObject, trackIndex);
    }

    /// <summary>
    /// 清除骨骼缓存
    /// </summary>
    public static void SpineClearExtend(GameObject skeletonObject)
    {
            if (skeletonObject == null)
            {
                    Debug.LogError("[UIAnimationExtend] SpineClear: skeletonObject is null, check UIAnimTrigger_Skeleton config");
                    return;
            }
            // Both caches drop the object, so the next call fetches the component again. The Spine
            // tracks themselves are not cleared here.
            _skeletonCache.Remove(skeletonObject);
            _trackEntryCache.Remove(skeletonObject);    // 清除动画节点缓存
    }
    
    public static void OnAverageTimePerFrame(float time)
    {
            MetaSDKUtil.ReportCommonData(
                    1, // 单位：数值类型(英文/枚举/数字等等)
                    "动效平均耗时",
                    time / 1000f    // 单位：动效不区分时间单位（秒），上报需要秒为单位
            );
    }
    
    /// <summary>
    /// 应用骨骼性能等级
    /// - frameRate: 限制动画帧率(0=不限制)
    /// - showFirstFrame: 是否显示首帧
    /// </summary>
    static void ApplySkeletonQuality(SkeletonGraphic skeleton, UIAnimationExternalDependency.EffectQualityLevel level)
    {
            // Lowest shows the static last-frame image without a frame cap. Low animates capped at
            // 15 frames, and Highest animates uncapped.
            switch (level)
            {
                    case UIAnimationExternalDependency.EffectQualityLevel.Lowest:
                            skeleton.SetPerformanceFrameRate(0f);
                            skeleton.SetImageDisplayMode(true, SkeletonGraphic.AnimationFrameState.Last);
                            break;

                    case UIAnimationExternalDependency.EffectQualityLevel.Low:
                            skeleton.SetPerformanceFrameRate(15f);
                            skeleton.SetImageDisplayMode(false, SkeletonGraphic.AnimationFrameState.Last);
                            break;

                    case UIAnimationExternalDependency.EffectQualityLevel.Highest:
                            skeleton.SetPerformanceFrameRate(0f);    
                            skeleton.SetImageDisplayMode(false, SkeletonGraphic.AnimationFrameState.Last);
                            break;
            }
    }
    
    static UIAnimationExternalDependency.EffectQualityLevel GetEffectQualityLevel()
    {
            var level = QS_QualitySystem.Instance.GetDriverDetialLevel();
            // Detail levels 0 and 1 map to Lowest and 2 to Low. Every other value, including
            // negatives, maps to Highest.
            var currentLevel = level switch
            {
                    0 => UIAnimationExternalDependency.EffectQualityLevel.Lowest,
                    1 => UIAnimationExternalDependency.EffectQualityLevel.Lowest,
                    2 => UIAnimationExternalDependency.EffectQualityLevel.Low,
                    _ => UIAnimationExternalDependency.EffectQualityLevel.Highest,
            };
            return currentLevel;
    }

    #endregion
}
