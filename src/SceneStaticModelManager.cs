/*
 * Keeps a registry of scene-placed models keyed by integer uid, filled by binding components as
 * they enable and disable. Visibility is a per-uid bit mask of hide reasons from enum_EnableFlag.
 * Renderers switch off when the first reason is set and back on only once every reason is cleared.
 * The manager also initialises and ticks the occlusion fader, forwards forced-fade requests to it,
 * and keeps one SkyboxForRoll model at the main camera's position on each Tick. Registration and
 * unregistration are reported through OnModelRegistered and OnModelUnregistered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using HappyEngine.Base;
using XLua;

/// <summary>
/// 不会被lua和c#层创建与销毁的模型
/// 其包括了场景里自带的StaticMesh模型，场景里放置的GPUSkinning模型等
/// 而不包括 玩家模型，怪物模型等
/// </summary>
public class SceneStaticModelManager : Singleton<SceneStaticModelManager>
{
    public enum SceneModelType
    {
        /// <summary>
        /// 一般的模型
        /// </summary>
        Normal,

        /// <summary>
        /// 用于天空盒滚动的模型
        /// </summary>
        SkyboxForRoll,
    }

    /// <summary>
    /// Each value is a single bit, so several hide reasons can combine in one mask.
    /// </summary>
    public enum enum_EnableFlag
    {
        LuaLogic = 0x0001,

        Occlusion = 0x0002,
    }

    public System.Action<int> OnModelRegistered;
    public System.Action<int> OnModelUnregistered;
    private SceneModelOcclusionFader m_kOcclusionFader;

    private Dictionary<int, IBindingUid> m_kModels =
        new Dictionary<int, IBindingUid>();

    /// <summary>
    /// Holds only the transform each registered component sits on, not that transform's children.
    /// </summary>
    private HashSet<Transform> m_kModelTransforms = new HashSet<Transform>();

    /// <summary>
    /// A missing entry means mask 0, i.e. no hide reason, so the model is visible.
    /// </summary>
    private Dictionary<int, uint> m_kDisableFlags =
        new Dictionary<int, uint>();

    /// <summary>
    /// 天空盒对应使用的固定Uid
    /// </summary>

    public const int SkyboxUid = 7777777;
    private Transform m_kCameraTr;
    private Transform m_kSkyboxTr;
    private bool m_bSkyboxFollow = false;

    public override bool Init()
    {
        // The fader's Init looks up this manager's singleton as its model manager.
        m_kOcclusionFader = Singleton<SceneModelOcclusionFader>.Instance;
        m_kOcclusionFader.Init();

        return base.Init();
    }

    public bool HasModel(int a)
    {
        return m_kModels.ContainsKey(a);
    }

    public GameObject GetModelObject(int a)
    {
        if (m_kModels.TryGetValue(a, out var b))
        {
            if (b is MonoBehaviour c)
            {
                return c.gameObject;
            }
        }
        return null;
    }

    public void PlayAnimation(int a, string b)
    {
        if (m_kModels.TryGetValue(a, out var c))
        {
            // Only GPU-skinned bindings can play clips. Other registered types are ignored, as are
            // unknown uids.
            if (c is GPUSkinningPlayerMonoWithBinding d)
            {
                d.Player.CrossFade(b, 1.0f);
            }
        }
    }

    public void SetOcclusionFade(int a, bool b)
    {
        if (m_kModels.TryGetValue(a, out var c))
        {
            if (c is MonoBehaviour d)
            {
                if (d.transform == null)
                {
                    return;
                }

                // The fader treats forced models as occluders at every check until they are
                // removed, whether or not they block the view.
                if (b)
                {
                    m_kOcclusionFader.AddForcedModel(d.transform);
                }
                else
                {
                    m_kOcclusionFader.RemoveForcedModel(d.transform);
                }
            }
        }
    }

    public void SetModelVisible(int a, bool b, enum_EnableFlag c)
    {
        // Worked case: from mask 0, hiding for Occlusion gives 2 and disables renderers. Hiding
        // for LuaLogic then gives 3 with no change. Showing for Occlusion leaves 1, still hidden.
        // Showing for LuaLogic returns the mask to 0 and enables the renderers.
        m_kDisableFlags.TryGetValue(a, out var d);
        bool n = d == 0;

        if (b)
        {
            d &= ~(uint)c;
        }
        else
        {
            d |= (uint)c;
        }
        bool e = d == 0;
        m_kDisableFlags[a] = d;

        // Renderers change only when the overall hidden state flips. The mask is stored even for a
        // uid that is not registered yet.
        if (n == e)
        {
            return;
        }

        if (m_kModels.TryGetValue(a, out var g))
        {
            if (g is MonoBehaviour h)
            {
                // GetComponentsInChildren skips inactive children by default, so their renderers
                // keep their current state.
                var i = h.gameObject.GetComponentsInChildren<Renderer>();
                foreach (var j in i)
                {
                    j.enabled = e;
                }
            }
        }
    }

    /// <summary>
    /// 碰撞，实体化
    /// </summary>
    public void SetModelCollider(int a, bool b)
    {
        if (m_kModels.TryGetValue(a, out var c))
        {
            if (c is MonoBehaviour d)
            {
                // Colliders have no flag bookkeeping, so the last call decides their state.
                var e = d.gameObject.GetComponentsInChildren<Collider>();
                foreach (var f in e)
                {
                    f.enabled = b;
                }
            }
        }
    }

    [Hotfix(Flag = HotfixFlagInValue.No)]
    public void RegisterModel(int a, IBindingUid b)
    {
        var c = b as MonoBehaviour;

        // A duplicate uid keeps the first registration. It logs both object names with the active
        // scene, then returns without raising OnModelRegistered.
        if (m_kModels.ContainsKey(a))
        {
            string d, e;
            if (m_kModels[a] is MonoBehaviour f)
            {
                d = f.gameObject.name;
            }
            else
            {
                d = "null";
            }

            if (c != null)
            {
                e = c.gameObject.name;
            }
            else
            {
                e = "null";
            }
            Debug.LogError(string.Format(
                "多个GameObject注册同一个ID:{0} [Scene]{1} [1]{2}, [2]{3}",
                a, UnityEngine.SceneManagement.SceneManager.GetActiveScene().
                name, d, e));
            return;
        }
        else
        {
            m_kModels.Add(a, b);
            if (c)
            {
                m_kModelTransforms.Add(c.transform);
            }

            var g = b as SceneModelBinding;
            // Only one skybox is tracked, and a later SkyboxForRoll registration replaces the
            // earlier reference. The skybox is snapped to the camera here and kept there by Tick.
            if (g != null && g.m_kModelType ==
                SceneModelType.SkyboxForRoll)
            {
                m_kSkyboxTr = c.transform;

                m_kCameraTr = LC_WorldManager.Instance.m_kMainCameraTr;
                m_bSkyboxFollow = true;

                m_kSkyboxTr.position = m_kCameraTr.position;
            }
        }
        OnModelRegistered?.Invoke(a);
    }

    [Hotfix(Flag = HotfixFlagInValue.No)]
    public void UnregisterModel(int a)
    {
        if (m_kModels.TryGetValue(a, out var b))
        {
            if (b is MonoBehaviour c)
            {
                m_kModelTransforms.Remove(c.transform);
            }

            var d = b as SceneModelBinding;
            if (d != null && d.m_kModelType ==
                SceneModelType.SkyboxForRoll)
            {
                m_kSkyboxTr = null;
                m_kCameraTr = null;
                m_bSkyboxFollow = false;
            }
        }

        // Removal and the event happen even for an unknown uid. Dropping the mask means a
        // re-registered model starts with no hide reasons recorded.
        m_kModels.Remove(a);
        m_kDisableFlags.Remove(a);

        OnModelUnregistered?.Invoke(a);
    }

    /// <summary>
    /// lua层模块析构时，清理管理
    /// </summary>
    public void NotifyAllRegistered()
    {
        if (OnModelRegistered != null)
        {
            // Replays the registered event once for each uid currently in the registry.
            foreach (var a in m_kModels)
            {
                OnModelRegistered(a.Key);
            }
        }
    }

    /// <summary>
    /// 是否为已注册模型的节点
    /// </summary>
    public bool IsModelTransform(Transform a)
    {
        // Matches only the exact transform of a registered component; children do not match here.
        return m_kModelTransforms.Contains(a);
    }

    public void Tick()
    {
        // The fader ticks before the skybox follows the camera.
        if (m_kOcclusionFader != null)
        {
            m_kOcclusionFader.Tick();
        }

        if (m_bSkyboxFollow)
        {
            m_kSkyboxTr.position = m_kCameraTr.position;
        }
    }

    public void AttachFader()
    {
        if (m_kOcclusionFader != null)
        {
            m_kOcclusionFader.Attach();
        }
    }

    public void DetachFader()
    {
        if (m_kOcclusionFader != null)
        {
            m_kOcclusionFader.Detach();
        }
    }
}
