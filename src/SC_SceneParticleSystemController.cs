/*
 * Turns the scene's child effects on and off by their distance to a tracked point, checked every
 * 0.1 seconds. The point is static, so every instance follows the one set through SetPoint.
 * Setting it, or enabling the component once it is set, collects the first ParticleSystem under
 * each direct child and starts them all inactive. Separate on and off distances leave a band in
 * which an effect keeps its current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC_SceneParticleSystemController : MonoBehaviour
{
    static Transform m_kPoint;

    List<ParticleSystem> m_kChildren;

    float m_kCurTime;
    
    /// <summary>
    /// Set by Awake, so it refers to the instance that woke last.
    /// </summary>
    public static SC_SceneParticleSystemController Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary> 设置开启，关闭特效的距离, 单位是世界距离 </summary>
    /// <param name="open"> 小于等于该范围, 遍历时开启特效 </param>
    /// <param name="close"> 大于该范围, 遍历时关闭特效 </param>
    public void SetDistance(float open, float close)
    {
        // Squares are kept so Update can compare with sqrMagnitude and skip the square root; the
        // defaults 1600 and 2500 mean 40 and 50 units.
        m_kVisibleRangeSqr = new Vector2(open * open, close * close);
    }

    Vector2 m_kVisibleRangeSqr = new Vector2(1600f, 2500f);

    // 遍历的间隔时间
    const float MaxPassSec = 0.1f;

    public void SetPoint(Transform transform)
    {
        m_kPoint = transform;

        if (transform && this != null)
        {
            InitChild();
        }
    }

    void OnEnable()
    {
        if (m_kPoint == null)
        {
            return;
        }

        InitChild();
    }

    void InitChild()
    {
        // The list is built only once; a filled list is left as it is.
        if (m_kChildren != null && m_kChildren.Count > 0)
        {
            return;
        }

        if (m_kChildren == null)
        {
            m_kChildren = new List<ParticleSystem>(transform.childCount);
        }
        else
        {
            m_kChildren.Clear();
        }

        for (int wplIdx = 0; wplIdx < transform.childCount; wplIdx++)
        {
            Transform child = transform.GetChild(wplIdx);
            // 取特效
            ParticleSystem particle = child.GetComponentInChildren<ParticleSystem>();
            if (particle)
            {
                particle.gameObject.SetActive(false);
                m_kChildren.Add(particle);
            }
        }

        if (m_kChildren.Count == 0)
        {
            // With no effects to manage, only this component is removed, not its GameObject.
            Destroy(this);
        }
    }

    void Update()
    {
        if (m_kPoint == null)
        {
            return;
        }

        m_kCurTime += Time.deltaTime;
        
        if (m_kCurTime < MaxPassSec)
        {
            return;
        }
        // The timer resets to zero rather than subtracting, so any overshoot past 0.1 seconds is
        // dropped.
        m_kCurTime = 0.0f;

        Vector3 tp = m_kPoint.position;

        if (m_kChildren == null)
        {
            return;
        }

        foreach (ParticleSystem particle in m_kChildren)
        {
            if (particle == null)
            {
                continue;
            }

            var powoff = tp - particle.transform.position;
            float hoff = powoff.sqrMagnitude;
            // With the defaults, an effect 45 units away (2025) keeps its state: active ones stop
            // only beyond 50 units, inactive ones start only within 40.
            if (particle.gameObject.activeSelf)
            {
                if (hoff > m_kVisibleRangeSqr.y)
                {
                    particle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    particle.gameObject.SetActive(false);
                }
            }
            else
            {
                if (hoff < m_kVisibleRangeSqr.x)
                {
                    particle.gameObject.SetActive(true);
                    particle.Play(true);
                }
            }
        }

    }
}
