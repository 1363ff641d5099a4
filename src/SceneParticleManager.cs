/*
 * Keeps the particle systems of loaded streaming sectors switched on only near a target transform.
 * Sector load and unload events, or direct calls, only queue arrays into pending lists. Tick
 * merges these into the managed set every frame. Once RefreshInterval has passed with a target
 * set, it compares each system's squared distance with an on threshold and an off threshold. The
 * target is static, so every instance shares it.
 */
using HappyEngine.Base;
using HappyEngine.WorldStream.WorldStreamTool.Refactor;
using System.Collections.Generic;
using UnityEngine;

public class SceneParticleManager:Singleton<SceneParticleManager>
{
    private static Transform s_kTarget;
    private HashSet<ParticleSystem> m_kParticles;
    /// <summary>
    /// The pending lists are created on first use. m_kParticles itself changes only in
    /// FlushPending, never while RefreshVisibility enumerates it.
    /// </summary>
    private List<ParticleSystem> m_kPendingAdd = null;
    private List<ParticleSystem> m_kPendingRemove = null;
    private float m_fTimer = 0;
    private const float
        RefreshInterval = 0.1f;//刷新时间，以秒为单位
    /// <summary>
    /// x is the squared switch-on distance and y the squared switch-off distance, so the defaults
    /// act as 40 and 50 units. Between the two a system keeps its current state; one at 45 units
    /// stays on if on and off if off.
    /// </summary>
    private static Vector2 s_kDistanceSqr = new Vector2(1600, 2500);// 新建为显示，销毁为关闭
    public HashSet<ParticleSystem> GetParticles()
    {
        return m_kParticles;
    }
    public void SetTarget(Transform a)
    {
        s_kTarget = a;
    }

    public override bool Init()
    {
        // Subscribed here and removed in Uninit, so sector streaming feeds this manager only
        // between the two calls.
        LevelStreamingSector.OnSectorParticleSystemLoad += OnSectorParticleLoad;
        LevelStreamingSector.OnSectorParticleSystemUnload += OnSectorParticleUnload;
        // 初始化
        return base.Init();
    }

    public override void Uninit()
    {
        base.Uninit();
        LevelStreamingSector.OnSectorParticleSystemLoad -= OnSectorParticleLoad;
        LevelStreamingSector.OnSectorParticleSystemUnload -= OnSectorParticleUnload;
    }

    /// <summary>
    /// 设置触发距离
    /// </summary>
    /// <param name="a">开灯距离</param>
    /// <param name="b">关灯距离</param>
    public void SetTriggerDistance(float a, float b)
    {
        // Squared so RefreshVisibility can compare with sqrMagnitude without a square root;
        // SetTriggerDistance(30, 45) stores (900, 2025).
        s_kDistanceSqr = new Vector2(a * a, b * b);
    }

    /// <summary>
    /// 添加到粒子管理 列表
    /// </summary>
    private void OnSectorParticleLoad(ParticleSystem[] a)
    {
        AddParticles(a);
    }
    /// <summary>
    /// 清除粒子管理 列表
    /// </summary>
    private void OnSectorParticleUnload(ParticleSystem[] a)
    {
        RemoveParticles(a);
    }

    /// <summary>
    /// 从子流关片区加载
    /// </summary>
    public void AddParticles(ParticleSystem[] a)
    {
        if (m_kPendingAdd == null)
        {
            m_kPendingAdd = new List<ParticleSystem>();
        }
        m_kPendingAdd.AddRange(a);
    }
    /// <summary>
    /// 从子流关片区卸载
    /// </summary>
    public void RemoveParticles(ParticleSystem[] a)
    {
        if (m_kPendingRemove == null)
        {
            m_kPendingRemove = new List<ParticleSystem>();
        }
        m_kPendingRemove.AddRange(a);
    }

    public void Tick()
    {
        // Pending changes are merged every frame, even with no target or before the interval has
        // passed.
        if (s_kTarget == null)
        {
            FlushPending();
            return;
        }
        m_fTimer += Time.deltaTime;
        if (m_fTimer < RefreshInterval)
        {
            FlushPending();
            return;
        }
        // The timer restarts at zero rather than carrying over the excess, so checks run at most
        // once per interval.
        m_fTimer = 0;
        FlushPending();
        RefreshVisibility();
    }

    private void FlushPending()
    {
        // Additions are merged before removals, so a system both loaded and unloaded since the
        // last flush ends up out of the set. Duplicate additions collapse in the HashSet.
        if (m_kPendingAdd != null && m_kPendingAdd.Count > 0)
        {
            if (m_kParticles == null)
            {
                m_kParticles = new HashSet<ParticleSystem>();
            }
            for (int i = 0; i < m_kPendingAdd.Count; i++)
            {
                m_kParticles.Add(m_kPendingAdd[i]);
            }
            m_kPendingAdd.Clear();
        }
        if (m_kPendingRemove != null && m_kPendingRemove.Count > 0)
        {
            for (int i = 0; i < m_kPendingRemove.Count; i++)
            {
                if (m_kParticles != null)
                {
                    m_kParticles.Remove(m_kPendingRemove[i]);
                }
            }
            m_kPendingRemove.Clear();
        }
    }

    private void RefreshVisibility()
    {
        Vector3 a = s_kTarget.position;
        if (m_kParticles != null && m_kParticles.Count > 0)
        {
            foreach (var b in m_kParticles)
            {
                // Unity's implicit bool is false for destroyed systems, which may still sit in the
                // set.
                if (!b)
                {
                    continue;
                }
                var c = (a - b.transform.position).sqrMagnitude;
                if (b.gameObject.activeSelf)
                {
                    if (c > s_kDistanceSqr.y)
                    {
                        // Clearing live particles means a reactivated system starts empty and is
                        // restarted by Play.
                        b.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                        b.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (c < s_kDistanceSqr.x)
                    {
                        b.gameObject.SetActive(true);
                        b.Play();
                    }
                }
            }
        }
    }
}
