/*
 * Plays registered effect prefabs attached to the main camera and reports when each one ends.
 * PlayParticleSystemOnCamera parents the prefab under the camera, starts its first ParticleSystem
 * and stores it, with a skill flag, under the play ID. Update polls those entries each frame,
 * rescales the non-skill ones from the 22 degree, 16:9 art setup to the current camera, and
 * retires stopped ones through OnPlayEnd. StopPlayingParticle clears an effect and runs Update at
 * once so its end is reported in the same call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SC_CameraParticleSystemController : MonoBehaviour
{
    
    // 资源是按照22度视角，16：9的屏幕制作
    private const float m_kImageFOV = 22f;
    private const float m_kImageAspect = 16f/9f;
    
    static SC_CameraParticleSystemController m_kInstance = null;
    /// <summary>
    /// Lazily adds this component to the Camera.main object and remembers that camera; in edit mode
    /// with no main camera it builds a hidden object that is never saved, and in play mode it logs
    /// and returns null.
    /// </summary>
    public static SC_CameraParticleSystemController Instance
    {
        get
        {
            if (m_kInstance == null)
            {
                //如果按照常规路线走，在editor的Start函数之前这里永远不会执行到。 因为那之前场景并没有激活。
                //如果场景上有一个相机，则可以满足需求。
                var cameraMain = Camera.main;
                if (cameraMain == null)
                {
                    if (!Application.isPlaying)
                    {
                        //这里这么写为了不让自动释放挂了的Instance
                        var instanceGo = new GameObject(nameof(SC_CameraParticleSystemController));
                        instanceGo.hideFlags = HideFlags.HideAndDontSave;
                        m_kInstance = instanceGo.AddComponent<SC_CameraParticleSystemController>();
                        return m_kInstance;
                    }
                    Debug.LogError("请在场景里面创建一个主相机 确保有个相机设置了Tag是MainCamera");
                    return null;
                }
                m_kInstance = cameraMain.gameObject.AddComponent<SC_CameraParticleSystemController>();
                m_kInstance.m_kCamera = cameraMain;
            }
            return m_kInstance;
        }
    }
    //现在只有一个主动创建的相机，所以Instance 就简化了很多。 详细的可以通过查看Instance，了解当初怎么处理的。
    Dictionary<int, ParticleSystem> m_kCurPlayPSs = new Dictionary<int, ParticleSystem>(5);
    Camera m_kCamera;
    
    Dictionary<int, bool> m_kIsSkillEffectMap = new Dictionary<int, bool>(5);
    /// <summary>
    /// Receives the play ID when an effect ends, and also straight away when no registered prefab
    /// is found for it.
    /// </summary>
    public System.Action<int> OnPlayEnd;


    
    public void PlayParticleSystemOnCamera(int iPlayID, bool isSkillEffect = false)
    {
        // 获得预制体
        GameObject go = null;
        RD_GFXRegisterData data = HappyEngine.Base.Singleton<RD_GfxManager>.Instance.FindGfxRegisterData(iPlayID);
        if (data!=null)
        {
            go = data.m_kGfx.gameObject;
        }

        // Missing data is treated as an instant finish so the caller's end handling still runs.
        if (go == null)
        {
            OnPlayEnd?.Invoke(iPlayID);
            return;
        }

        var cameraTrans = m_kCamera.transform;
        go.transform.SetParent(cameraTrans);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        ParticleSystem kParticleSystem = go.GetComponentInChildren<ParticleSystem>();
        // 播放特效：是否播放子物体(true)
        kParticleSystem.Play(true);
        // A play ID must not already be in play: Dictionary.Add throws on a duplicate key, and by
        // then the effect is already parented and playing.
        m_kCurPlayPSs.Add(iPlayID, kParticleSystem);
        m_kIsSkillEffectMap.Add(iPlayID, isSkillEffect);
    }
    
    /// <summary> [外界] 手动停止播放某个粒子，并立即清除它和它的粒子子物体。 </summary>
    /// <param name="iPlayID"> 以后使用这个Play播放id来访问。 </param>
    public void StopPlayingParticle(int iPlayID)
    {
        ParticleSystem kParticleSystem;
        bool markUpdateNow = false;
        if (m_kCurPlayPSs.TryGetValue(iPlayID, out kParticleSystem))
        {
            // StopEmittingAndClear removes live particles as well, so the Update called just below
            // can find the system stopped and report it now rather than in a later frame.
            kParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            markUpdateNow = true;
        }

        if (markUpdateNow)
        {
            Update();
        }
    }

    /// <summary>
    /// Buffers finished IDs, because entries can't be removed from m_kCurPlayPSs while the foreach
    /// walks it.
    /// </summary>
    readonly List<int> m_kDonePlaying = new List<int>(5);

    public void Update()
    {
        if (m_kCurPlayPSs.Count == 0)
        {
            return;
        }
        // Frustum高度,来自于屏幕上下边缘  // 粒子特效素材所带的参数与引擎默认计算方式不一致，这里进行修正，不修正的情况是：当屏幕高度大于素材所带的参数时，引擎计算出的结果会小于素材所带的参数
        var kCamera = m_kCamera;
        float kCameraFOV = kCamera.fieldOfView;
        float kFOV = m_kImageFOV;
        float kAspect = m_kImageAspect;
        // Example: a 30 degree camera gives sin 15 / sin 11 = 0.2588 / 0.1908 = 1.356, and a 4:3
        // screen gives 1.333 / 1.778 = 0.75, so the scale becomes (1.017, 1.356, 1); at 22 degrees
        // and 16:9 both factors are 1.
        float fAdapteX = Mathf.Sin(kCameraFOV * 0.5f * Mathf.Deg2Rad) / Mathf.Sin(kFOV * 0.5f * Mathf.Deg2Rad);
        float fAdapteZ = kCamera.aspect / kAspect;

        foreach (var kvp in m_kCurPlayPSs)
        {
            var kParticleSystem = kvp.Value;
            int id = kvp.Key;
            if (kParticleSystem.isStopped)
            {
                // 特效播放完毕的关键判断
                m_kDonePlaying.Add(kvp.Key);
            }
            else
            {
                bool isSkillEffect;
                // IDs without a flag entry, and skill effects, keep their own scale.
                if (m_kIsSkillEffectMap.TryGetValue(id, out isSkillEffect))
                {
                    if (!isSkillEffect)
                    {
                        RD_GFXRegisterData data = HappyEngine.Base.Singleton<RD_GfxManager>.Instance.FindGfxRegisterData(id);
                        if (data != null && data.m_kGfx != null)
                        {
                            data.m_kGfx.gameObject.transform.localScale = new Vector3(fAdapteX * fAdapteZ, fAdapteX, 1);
                        }
                    } 
                }
            }
        }
        if (m_kDonePlaying.Count > 0)
        {
            foreach (var id in m_kDonePlaying)
            {
                m_kCurPlayPSs.Remove(id);
                m_kIsSkillEffectMap.Remove(id); 
                // Each ID is removed before its callback runs, so a handler can play the same ID
                // again without a duplicate-key error.
                OnPlayEnd?.Invoke(id);
            }
            m_kDonePlaying.Clear();
        }
    }
}
