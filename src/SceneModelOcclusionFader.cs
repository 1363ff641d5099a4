/*
 * Fades the scene models that stand between the main camera and the focused player.
 * SceneStaticModelManager drives it through Tick after Attach has set the camera, the render
 * controller and the target. Every CheckInterval seconds it collects the SceneModelBinding owners
 * of colliders that a ray from the camera toward the target hits, or that overlap the camera
 * point. It adds any forced models, then starts or reverses a pooled FadeState for each model.
 * Every frame it moves each alpha toward the fade floor or back to one and writes it through
 * property blocks; when alpha reaches zero, it hides the model through the manager's Occlusion
 * flag.
 */
using System.Collections.Generic;

using HappyEngine;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// 跟Render有关
/// </summary>
public class SceneModelOcclusionFader : Singleton<SceneModelOcclusionFader>
{
    /// <summary>
    /// Each check considers only the first ten ray hits and the first five overlaps, because the
    /// NonAlloc calls fill at most the array length.
    /// </summary>
    private RaycastHit[] m_kRaycastHits = new RaycastHit[10];
    private Collider[] m_kOverlapColliders = new Collider[5];

    /// <summary>
    /// Models faded regardless of line of sight. They are added through AddForcedModel and merged
    /// into the occluders at each check.
    /// </summary>
    private HashSet<SceneModelBinding> m_kForcedModels = new HashSet<SceneModelBinding>();
    private HashSet<SceneModelBinding> m_kOccludingModels = new HashSet<SceneModelBinding>();

    /// <summary>
    /// Shared scratch list for deferred removals, since entries cannot be removed while a
    /// collection is being iterated. RemoveKeys and RemoveItems empty it after each use.
    /// </summary>
    private List<SceneModelBinding> m_kRemoveList = new List<SceneModelBinding>();
    private Dictionary<SceneModelBinding, FadeState> m_kFadingModels = new Dictionary<SceneModelBinding, FadeState>();

    /// <summary>
    /// Remembers that fading ran, so ResetAll runs once when the controller turns model fade off,
    /// rather than on every frame.
    /// </summary>
    private bool m_bFadeActive = false;

    private float m_fLastCheckTime = 0;

    public Transform m_kTarget = null;
    public SceneStaticModelManager m_kModelManager = null;
    public RD_RenderEffectController m_kRenderController = null;

    public Camera m_kCamera;

    public static int OccludeLayerMask = LayerMask.GetMask("SceneObject");
    /// <summary>
    /// Occluder scans run at most once per interval, while alpha still updates every frame.
    /// </summary>
    public static float CheckInterval = 0.1f;
    private static readonly float TargetRadius = 1f;
    public static Vector3 TargetOffset = new Vector3(0, 2, 0);

    public override bool Init()
    {
        m_kModelManager = Singleton<SceneStaticModelManager>.Instance;
        return base.Init();
    }

    private void CheckOcclusion()
    {
        CollectOccluders();
        UpdateFadingModels();
    }

    public void Tick()
    {
        // Tick does nothing before Attach sets the controller or after Detach clears it.
        if (m_kRenderController == null)
        {
            return;
        }

        if (m_kRenderController.enableModelFade)
        {
            CleanUpDestroyed();

            if (Time.time - m_fLastCheckTime > CheckInterval)
            {
                CheckOcclusion();
                m_fLastCheckTime = Time.time;
            }

            UpdateFadeValues();

            m_bFadeActive = true;
        }
        else
        {
            if (m_bFadeActive)
            {
                ResetAll();
                m_bFadeActive = false;
            }
        }
    }

    private void CollectOccluders()
    {
        // When occlusion checks are turned off, the set is left as it was, so the previous
        // occluders stay faded along with the forced models.
        if (!m_kRenderController.enableCheckOcclude)
        {
            return;
        }

        m_kOccludingModels.Clear();

        if (null != m_kTarget)
        {
            Vector3 a = m_kCamera.transform.position;

            Vector3 b = GetTargetPosition(m_kTarget) - a;
            // Worked case: a camera 11 units from the aim point gives a ray 10 units long.
            float c = b.magnitude - TargetRadius;  // 减去被目标半径

            int d, e;
            {
                d = Physics.RaycastNonAlloc(a, b, m_kRaycastHits, c,
                OccludeLayerMask);
                for (int f = 0; f < d; ++f)
                {
                    Vector3 g = m_kRaycastHits[f].point;
                    Transform h = m_kRaycastHits[f].transform;
                    // Keeps only hit points strictly nearer than the shortened distance.
                    if ((g - a).magnitude < c)
                    {
                        var i = FindBinding(h);
                        if(i != null)
                        {
                            m_kOccludingModels.Add(i);
                        }
                    }
                }
            }

            {
                // A tiny sphere at the camera catches colliders the camera sits inside, which a
                // ray starting inside a collider does not report.
                e = Physics.OverlapSphereNonAlloc(a, 0.01f, m_kOverlapColliders,
                OccludeLayerMask);
                for (int f = 0; f < e; ++f)
                {
                    var h = FindBinding(m_kOverlapColliders[f].transform);
                    if (h != null)
                    {
                        m_kOccludingModels.Add(h);
                    }
                }
            }
        }
    }

    private static Vector3 GetTargetPosition(Transform a)
    {
        // Aims at the body node found below the target if there is one; otherwise it aims at the
        // target raised by TargetOffset.
        Transform b = a.FindChildRecursive(RD_VisibleBase.DBody);
        if (b)
        {
            return b.position;
        }

        return a.position + TargetOffset;
    }

    private static SceneModelBinding FindBinding(Transform a)
    {
        if (null == a)
        {
            return null;
        }

        SceneModelBinding b = null;
        // Walks up the parents until one carries a SceneModelBinding. TryGetComponent leaves b
        // null on failure, so walking past the root returns null.
        for (var c = a; null != c &&
            !c.TryGetComponent(out b); c = c.parent)
        {
        }
        return b;
    }

    // 处理需要淡出渐显的物体的情况
    private void CleanUpDestroyed()
    {
        // Clean up
        foreach (var f in m_kFadingModels)
        {
            // Unity's overloaded equality reports destroyed bindings as null. They are collected
            // first and removed after the loop.
            if (f.Key == null)
            {
                m_kRemoveList.Add(f.Key);
            }
        }
        RemoveKeys(m_kFadingModels, m_kRemoveList);

        foreach (var a in m_kOccludingModels)
        {
            if (a == null)
            {
                m_kRemoveList.Add(a);
            }
        }
        RemoveItems(m_kOccludingModels, m_kRemoveList);

        foreach (var b in m_kForcedModels)
        {
            if (b == null)
            {
                m_kRemoveList.Add(b);
            }
        }
        RemoveItems(m_kForcedModels, m_kRemoveList);
    }

    // 处理需要淡出渐显的物体的情况
    private void UpdateFadingModels()
    {
        // Forced models count as occluders at every check, even when the ray did not hit them.
        foreach (var a in m_kForcedModels)
        {
            if (a != null)
            {
                m_kOccludingModels.Add(a);
            }
        }

        foreach (var p in m_kFadingModels)
        {
            var b = p.Key;
            var c = p.Value;

            // A model that no longer occludes starts restoring; it stays tracked until its alpha
            // climbs back to one.
            if (!m_kOccludingModels.Contains(b))
            {
                c.IsRestoring = true;
            }

            // Fully restored states drop the keyword, return to the pool and leave the dictionary.
            if (c.IsRestoring && c.Alpha >= 1)
            {
                c.SetKeyword(false);

                FadeState.Release(c);

                m_kRemoveList.Add(b);
            }
        }
        RemoveKeys(m_kFadingModels, m_kRemoveList);

        foreach (var d in m_kOccludingModels)
        {
            if (d == null)
            {
                continue;
            }
            if (!d.m_bEnableOcclusionFade)
            {
                continue;
            }

            // A model that occludes again reverses its restore from its current alpha rather than
            // starting over.
            if (m_kFadingModels.ContainsKey(d))
            {
                m_kFadingModels[d].IsRestoring = false;
            }
            else
            {
                var e = FadeState.Get();
                // Renderers are gathered once, when fading starts; a model with none is not
                // tracked at all.
                d.transform.GetComponentsInChildren(e.Renderers);

                if (e.Renderers.Count == 0)
                {
                    FadeState.Release(e);
                    continue;
                }

                e.SetKeyword(true);
                m_kFadingModels.Add(d, e);
            }
        }
    }

    private void UpdateFadeValues()
    {
        foreach (var g in m_kFadingModels)
        {
            var a = g.Key;
            var b = g.Value;

            float d = b.Alpha;
            if (!b.IsRestoring)
            {
                // The fade floor is the global intensity unless the model asks for its own.
                var c = m_kRenderController.occludeFadeIntansity;
                if (a.m_bCustomFade)
                {
                    c = a.m_fFadeIntansity;
                }
                // Worked case: alpha 1, speed 2, frame time 0.1 and floor 0.3 give 0.8, 0.6 and
                // 0.4, then 0.3, where alpha holds.
                b.Alpha = Mathf.Max(c, b.Alpha - Time.deltaTime *
                    m_kRenderController.occludeFadeSpeed);
            }
            else
            {
                b.Alpha = Mathf.Min(1.0f, b.Alpha +
                    Time.deltaTime * m_kRenderController.occludeFadeSpeed);
            }

            // Only a changed alpha touches the manager or the renderers.
            if (!Mathf.Approximately(d, b.Alpha))
            {
                // At zero the model is hidden through the Occlusion flag rather than drawn
                // transparent, so a floor of 0 ends with its renderers disabled.
                if (b.Alpha <= 0.0f)
                {
                    m_kModelManager.SetModelVisible(a.Uid, false,
                        SceneStaticModelManager.enum_EnableFlag.Occlusion);
                }
                else
                {
                    m_kModelManager.SetModelVisible(a.Uid, true,
                        SceneStaticModelManager.enum_EnableFlag.Occlusion);
                    b.ApplyAlpha();
                }
            }
        }
    }

    public void AddForcedModel(Transform a)
    {
        // Any transform under the model works, since FindBinding walks up to the owning binding.
        var b = FindBinding(a);
        if(b != null)
        {
            m_kForcedModels.Add(b);
        }
    }

    public void RemoveForcedModel(Transform a)
    {
        var b = FindBinding(a);
        if (b != null)
        {
            m_kForcedModels.Remove(b);
        }
    }

    /// <summary>
    /// Restores full alpha and clears the keyword on every tracked model before the states go back
    /// to the pool; a model that had faded to zero is shown again.
    /// </summary>
    private void ResetAll()
    {
        foreach (var a in m_kFadingModels)
        {
            var b = a.Value;
            if (a.Key != null && m_kModelManager != null)
            {
                m_kModelManager.SetModelVisible(a.Key.Uid, true,
                    SceneStaticModelManager.enum_EnableFlag.Occlusion);
            }
            b.SetKeyword(false);
            b.Alpha = 1.0f;
            b.ApplyAlpha();
            FadeState.Release(b);
        }
        m_kFadingModels.Clear();
    }

    public void Attach()
    {
        // Tick stays idle until this sets the render controller.
        m_kCamera = LC_WorldManager.Instance.m_kMainCamera;

        m_kRenderController = RD_RenderEffectController.Instance;
        m_kTarget = LC_WorldManager.Instance.GetPlayerInFocus();
    }

    public void Detach()
    {
        m_kCamera = null;

        m_kRenderController = null;
        m_kTarget = null;

        // With the controller cleared, Tick returns at once, so this call is what restores faded
        // models after detaching.
        ResetAll();
    }

    private static void RemoveKeys<T>(Dictionary<SceneModelBinding, T> a, List<SceneModelBinding> b)
    {
        for (int c = 0, d = b.Count; c < d; ++c)
        {
            a.Remove(b[c]);
        }
        b.Clear();
    }

    private static void RemoveItems(HashSet<SceneModelBinding> a, List<SceneModelBinding> b)
    {
        for (int c = 0, d = b.Count; c < d; ++c)
        {
            a.Remove(b[c]);
        }
        b.Clear();
    }

    /// <summary>
    /// Per-model fade record pooled through a static stack. Get reuses released states, and Release
    /// resets them to alpha 1, not restoring, with an empty renderer list.
    /// </summary>
    private class FadeState
    {
        private static readonly Stack<FadeState> s_kPool =
            new Stack<FadeState>();
        /// <summary>
        /// Every state shares one block. Each renderer's existing block is read before the fade
        /// value is set, so its other properties are kept.
        /// </summary>
        private static readonly MaterialPropertyBlock s_kPropertyBlock =
            new MaterialPropertyBlock();
        private static int s_iFadeIntensityId =
            RD_RenderEffectController.GlobalShaderKeyWords.
                OccludeFadeHalfIntansity;
        private static readonly string FadeKeyword =
            "_OCCLUDE_FADEHALF_ON";

        public List<Renderer> Renderers;
        public bool IsRestoring;
        public float Alpha;

        public FadeState()
        {
            Renderers = new List<Renderer>(8);

            IsRestoring = false;
            Alpha = 1.0f;
        }

        public static FadeState Get()
        {
            if (s_kPool.Count <= 0)
            {
                return new FadeState();
            }
            return s_kPool.Pop();
        }

        public static void Release(FadeState a)
        {
            a.IsRestoring = false;
            a.Alpha = 1.0f;

            a.Renderers?.Clear();

            s_kPool.Push(a);
        }

        public void SetKeyword(bool a)
        {
            foreach (var b in Renderers)
            {
                // GPU-skinned renderers change their shared material, which affects every renderer
                // using it. Other renderers go through .material, which gives the renderer its own
                // instance.
                Material c = b.GetComponent<GPUSkinningPlayerMono>() !=
                    null ? b.sharedMaterial : b.material;
                if (a)
                {
                    c.EnableKeyword(FadeKeyword);
                }
                else
                {
                    c.DisableKeyword(FadeKeyword);
                }
            }
        }

        public void ApplyAlpha()
        {
            foreach (var a in Renderers)
            {
                a.GetPropertyBlock(s_kPropertyBlock);
                s_kPropertyBlock.SetFloat(s_iFadeIntensityId, Alpha);
                a.SetPropertyBlock(s_kPropertyBlock);
            }
        }
    }
}
