/*
 * Drives the highlight parameters of a wheel shader on a private copy of the attached Graphic's
 * material. A single-segment highlight is chosen either directly by HighlightSegment or from
 * RotationAngle, which maps the angle to a segment. When the segment changes, the old one keeps
 * its intensity and fades out while the new one fades in; Update steps both each frame and pushes
 * them to the material. Separately, SetMultiHighlight keeps up to MaxSegments indices, which are
 * sent as a padded float array. A flow phase advances while any highlight is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 轮盘区域高亮效果 - 支持多区域同时高亮
/// 在 UILoopGraph 或其他轮盘UI上使用，通过设置区域ID来显示发光反馈
/// </summary>
[HotUpdateComponent(XLua.GenFlag.No)]
[RequireComponent(typeof(Graphic))]
public class UIWheelHighlight : MonoBehaviour
{
    // 最大区域数量
    private const int MaxSegments = 10;

    // Shader 属性 ID 缓存
    private static readonly int SegmentCountPropertyId = Shader.PropertyToID("_SegmentCount");
    private static readonly int CurrentSegmentIndexPropertyId = Shader.PropertyToID("_CurrentSegmentIndex");
    private static readonly int PrevSegmentIndexPropertyId = Shader.PropertyToID("_PrevSegmentIndex");
    private static readonly int CurrentHighlightIntensityPropertyId = Shader.PropertyToID("_CurrentHighlightIntensity");
    private static readonly int PrevHighlightIntensityPropertyId = Shader.PropertyToID("_PrevHighlightIntensity");
    private static readonly int FlowPhasePropertyId = Shader.PropertyToID("_FlowPhase");
    private static readonly int FlowSpeedPropertyId = Shader.PropertyToID("_FlowSpeed");
    private static readonly int FlowIntensityPropertyId = Shader.PropertyToID("_FlowIntensity");
    // 多区域高亮属性 ID
    private static readonly int MultiHighlightCountPropertyId = Shader.PropertyToID("_MultiHighlightCount");
    private static readonly int MultiHighlightSegmentsPropertyId = Shader.PropertyToID("_MultiHighlightSegments");

    /// <summary>
    /// The Range attribute limits the inspector to 2–10, matching the SegmentCount setter's clamp
    /// and the MaxSegments size of the multi-highlight buffers.
    /// </summary>
    [SerializeField]
    [Tooltip("区域数量")]
    [Header("轮盘配置")]
    [Range(2, 10)]
    private int m_iSegmentCount = 8;

    /// <summary>
    /// Kept in [0, 360) by the RotationAngle setter; UpdateRotation divides it by the segment angle
    /// to pick the current segment.
    /// </summary>
    [SerializeField]
    [Tooltip("当前旋转角度")]
    [Range(0f, 360f)]
    [Header("调试")]
    private float m_fRotationAngle;

    /// <summary>
    /// UpdateHighlightAnimation turns this into a rate of 1/duration per second, e.g. 0.1 s gives
    /// 10 units/s, so a fade-in from 0 to 1 takes about six frames at 60 fps.
    /// </summary>
    [SerializeField]
    [Tooltip("高亮进入时间(秒)")]
    [Range(0.01f, 1f)]
    [Header("高亮动画")]
    private float m_fHighlightInDuration = 0.1f;

    /// <summary>
    /// Used the same way for the fading segment: the default 0.6 s lowers its intensity from 1 to 0
    /// at about 1.67 units/s.
    /// </summary>
    [SerializeField]
    [Tooltip("高亮离开时间(秒)")]
    [Range(0.1f, 3f)]
    private float m_fHighlightOutDuration = 0.6f;

    private Graphic m_graphic;
    private Material m_runtimeMaterial;

    // 当前高亮区域
    private int m_iCurrentHighlightIndex = -1;
    // 之前高亮区域
    private int m_iPreviousHighlightIndex = -1;

    // 当前高亮值
    private float m_fCurrentHighlightValue = 0f;
    // 之前高亮值
    private float m_fPreviousHighlightValue = 0f;

    // 流动光效相位
    private float m_fFlowPhase = 0f;

    // 多区域高亮列表
    private List<int> m_multiHighlightIndices = new List<int>(MaxSegments);
    // 多区域高亮值缓存数组（用于批量传递给 GPU）
    private readonly float[] m_multiHighlightValues = new float[MaxSegments];

    /// <summary>
    /// 获取当前高亮的区域索引
    /// </summary>
    public int CurrentHighlightIndex => m_iCurrentHighlightIndex;

    /// <summary>
    /// 获取/设置区域数量(2-10)
    /// </summary>
    public int SegmentCount
    {
        get => m_iSegmentCount;
        set
        {
            // The clamp runs first, so 12 becomes 10 and 1 becomes 2, and the division in
            // UpdateRotation never sees zero.
            m_iSegmentCount = Mathf.Clamp(value, 2, MaxSegments);
            UpdateSegmentCount();
            // Recomputing the rotation after a count change can move the current highlight: at
            // 100° the segment is 2 with 8 segments (45° each) but 1 with 4 segments (90° each).
            UpdateRotation();
        }
    }

    /// <summary>
    /// 获取/设置旋转角度
    /// </summary>
    public float RotationAngle
    {
        get => m_fRotationAngle;
        set
        {
            // Mathf.Repeat wraps into [0, 360), so -30 becomes 330 and 360 becomes 0.
            m_fRotationAngle = Mathf.Repeat(value, 360f);
            UpdateRotation();
        }
    }

    /// <summary>
    /// 高亮进入时间(秒)
    /// </summary>
    public float HighlightInDuration
    {
        set => m_fHighlightInDuration = Mathf.Clamp(value, 0.01f, 1f);
        get => m_fHighlightInDuration;
    }

    /// <summary>
    /// 高亮离开时间(秒)
    /// </summary>
    public float HighlightOutDuration
    {
        set => m_fHighlightOutDuration = Mathf.Clamp(value, 0.1f, 3f);
        get => m_fHighlightOutDuration;
    }

    private void Awake()
    {
        m_graphic = GetComponent<Graphic>();
        // A private copy of Graphic.material is made once here and caches the material every later
        // SetFloat writes to; if the graphic's material is swapped afterwards, this component keeps
        // writing to the old one.
        m_runtimeMaterial = new Material(m_graphic.material);
        m_graphic.material = m_runtimeMaterial;

        // Only the segment count is pushed here; highlight parameters are written later, when a
        // highlight is set or animating.
        UpdateSegmentCount();
    }

    private void Update()
    {
        // Animation runs before the flow step, so a previous segment whose fade ends this frame no
        // longer keeps the flow phase moving.
        UpdateHighlightAnimation();
        UpdateFlowEffect();
    }

    private void OnDestroy()
    {
        if (m_runtimeMaterial != null)
        {
            // The copy made in Awake belongs to this component, so it is destroyed here.
            Destroy(m_runtimeMaterial);
            m_runtimeMaterial = null;
        }
    }

    /// <summary>
    /// 设置区域数量
    /// </summary>
    public void SetSegmentCount(int count)
    {
        SegmentCount = count;
    }

    /// <summary>
    /// 设置旋转角度
    /// </summary>
    public void SetRotationAngle(float angle)
    {
        RotationAngle = angle;
    }

    /// <summary>
    /// 高亮指定区域(根据SegmentCount自动计算索引)
    /// </summary>
    public void HighlightSegment(int index)
    {
        int segmentCount = GetSegmentCount();
        // Out-of-range indices, including -1, are ignored without a warning; ClearHighlight is the
        // way to remove the highlight.
        if (index < 0 || index >= segmentCount)
        {
            return;
        }
        
        // 设置之前高亮区域
        m_iPreviousHighlightIndex = m_iCurrentHighlightIndex;
        // 设置当前高亮区域
        m_iCurrentHighlightIndex = index;
        // 高亮值设置为1
        m_fCurrentHighlightValue = 1f;
        // 之前没有高亮值
        m_fPreviousHighlightValue = 0f;
        // The previous intensity is set to 0 and the current to 1, so the switch is immediate with
        // no fade; it is pushed now because the animation step skips values that are already
        // settled.
        UpdateHighlight();
    }

    /// <summary>
    /// 设置多区域高亮(最多10个区域)
    /// [通用接口] 供策划/程序等游戏代码调用
    /// </summary>
    /// <param name="indices">要高亮的区域索引列表，传 null 或空列表清除所有高亮</param>
    public void SetMultiHighlight(List<int> indices)
    {
        // The list is cleared before validation, so a call whose indices are all invalid still
        // removes the old multi-highlight.
        m_multiHighlightIndices.Clear();
        
        if (indices == null || indices.Count == 0)
        {
            // 清除所有高亮
            UpdateMultiHighlight();
            return;
        }
        
        // Indices are checked against the count at call time only; reducing SegmentCount later
        // leaves the stored indices as they are.
        int segmentCount = GetSegmentCount();
        
        // Example with 8 segments: [3, 3, 12, 5] yields [3, 5] with one warning for 12, and the
        // order of first appearance is kept.
        for (int i = 0; i < indices.Count; i++)
        {
            int index = indices[i];
            
            // 检查有效性
            if (index < 0 || index >= segmentCount)
            {
                Debug.LogWarning($"[UIWheelHighlight] 索引越界: {index}, 区域数: {segmentCount}");
                continue;
            }
            
            // 检查是否已存在(避免重复)
            if (!m_multiHighlightIndices.Contains(index))
            {
                m_multiHighlightIndices.Add(index);
            }
            
            // 限制最大数量
            if (m_multiHighlightIndices.Count >= MaxSegments)
            {
                // The cap is reached only with MaxSegments distinct valid indices, since
                // duplicates and out-of-range values are never added.
                break;
            }
        }
        
        UpdateMultiHighlight();
    }

    /// <summary>
    /// 获取当前多区域高亮索引列表
    /// [通用接口] 供策划/程序等游戏代码调用
    /// </summary>
    /// <returns>当前高亮的区域索引列表(副本)</returns>
    public List<int> GetMultiHighlightIndices()
    {
        // Returns a copy, so callers cannot change the internal list without going through
        // SetMultiHighlight.
        return new List<int>(m_multiHighlightIndices);
    }

    /// <summary>
    /// 清除所有高亮
    /// </summary>
    public void ClearHighlight()
    {
        m_iCurrentHighlightIndex = -1;
        m_iPreviousHighlightIndex = -1;
        m_fCurrentHighlightValue = 0f;
        m_fPreviousHighlightValue = 0f;
        m_fFlowPhase = 0f;

        // 清除多区域高亮
        m_multiHighlightIndices.Clear();
        
        // Both the single and the multi parameters are pushed, writing -1 indices, zero
        // intensities and a zero count to the material.
        UpdateHighlight();
        UpdateMultiHighlight();
    }

    /// <summary>
    /// 获取当前区域数量
    /// </summary>
    private int GetSegmentCount()
    {
        return m_iSegmentCount;
    }

    /// <summary>
    /// 将区域数量写入材质
    /// </summary>
    private void UpdateSegmentCount()
    {
        if (m_runtimeMaterial == null)
        {
            return;
        }
        
        m_runtimeMaterial.SetFloat(SegmentCountPropertyId, m_iSegmentCount);
    }

    /// <summary>
    /// 更新旋转角度(将角度转换为区域索引)
    /// </summary>
    private void UpdateRotation()
    {
        // Before Awake the material is null, so a setter only stores its value and the index is
        // not recomputed.
        if (m_runtimeMaterial == null)
        {
            return;
        }

        int segmentCount = GetSegmentCount();
        // With 8 segments each spans 45°, so 100° gives floor(2.22) = segment 2; the clamp below
        // guards the top end.
        float segmentAngle = 360f / segmentCount;

        // 根据旋转角度计算高亮区域索引
        // 角度0度时应该高亮索引0(第一个区域)
        int newHighlightIndex = Mathf.FloorToInt(m_fRotationAngle / segmentAngle);
        
        // 确保索引在有效范围内
        newHighlightIndex = Mathf.Clamp(newHighlightIndex, 0, segmentCount - 1);

        // 如果区域发生变化,触发高亮动画
        if (newHighlightIndex != m_iCurrentHighlightIndex)
        {
            // On a change the old segment keeps its current intensity and fades from there, while
            // the new one starts at 0 and fades in; nothing is written to the material here, the
            // next Update does it.
            m_iPreviousHighlightIndex = m_iCurrentHighlightIndex;
            m_fPreviousHighlightValue = m_fCurrentHighlightValue;
            m_iCurrentHighlightIndex = newHighlightIndex;
            m_fCurrentHighlightValue = 0f;
        }
    }

    /// <summary>
    /// 更新高亮动画
    /// </summary>
    private void UpdateHighlightAnimation()
    {
        if (m_runtimeMaterial == null)
        {
            return;
        }

        bool needUpdate = false;
        float deltaTime = Time.deltaTime;

        // 当前区域高亮过渡
        if (m_iCurrentHighlightIndex >= 0 && m_fCurrentHighlightValue < 1f)
        {
            float highlightSpeed = 1f / m_fHighlightInDuration;
            m_fCurrentHighlightValue = Mathf.MoveTowards(m_fCurrentHighlightValue, 1f, highlightSpeed * deltaTime);
            needUpdate = true;
        }

        // 之前区域高亮淡出
        if (m_iPreviousHighlightIndex >= 0 && m_fPreviousHighlightValue > 0f)
        {
            float fadeSpeed = 1f / m_fHighlightOutDuration;
            m_fPreviousHighlightValue = Mathf.MoveTowards(m_fPreviousHighlightValue, 0f, fadeSpeed * deltaTime);
            needUpdate = true;

            // 淡出完成后清除
            if (m_fPreviousHighlightValue <= 0.001f)
            {
                // The 0.001 threshold ends the fade and frees the previous slot as -1, which also
                // stops it counting as an active highlight for the flow effect.
                m_iPreviousHighlightIndex = -1;
                m_fPreviousHighlightValue = 0f;
            }
        }

        // Material writes happen only on frames where an intensity actually moved.
        if (needUpdate)
        {
            UpdateHighlight();
        }
    }

    /// <summary>
    /// 更新流动光效
    /// </summary>
    private void UpdateFlowEffect()
    {
        if (m_runtimeMaterial == null)
        {
            return;
        }

        // 检查流动强度是否为0
        float flowIntensity = m_runtimeMaterial.GetFloat(FlowIntensityPropertyId);
        // FlowIntensity and FlowSpeed are read from the material itself rather than from this
        // component; a near-zero intensity freezes the phase.
        if (flowIntensity <= 0.001f)
        {
            // 流动强度为0,不更新相位
            return;
        }

        if (m_iCurrentHighlightIndex >= 0 || m_iPreviousHighlightIndex >= 0 || m_multiHighlightIndices.Count > 0)
        {
            float flowSpeed = m_runtimeMaterial.GetFloat(FlowSpeedPropertyId);
            // Example: a speed of 0.5 advances the phase by 0.5 per second, so Repeat wraps it
            // back to 0 every 2 seconds.
            m_fFlowPhase += Time.deltaTime * flowSpeed;
            m_fFlowPhase = Mathf.Repeat(m_fFlowPhase, 1f); // 保持在0-1范围内
            m_runtimeMaterial.SetFloat(FlowPhasePropertyId, m_fFlowPhase);
        }
    }

    /// <summary>
    /// 更新材质参数
    /// </summary>
    private void UpdateHighlight()
    {
        if (m_runtimeMaterial == null)
        {
            return;
        }

        // Indices are sent as floats, with -1 written when no segment is set.
        m_runtimeMaterial.SetFloat(CurrentSegmentIndexPropertyId, (float)m_iCurrentHighlightIndex);
        m_runtimeMaterial.SetFloat(PrevSegmentIndexPropertyId, (float)m_iPreviousHighlightIndex);
        m_runtimeMaterial.SetFloat(CurrentHighlightIntensityPropertyId, m_fCurrentHighlightValue);
        m_runtimeMaterial.SetFloat(PrevHighlightIntensityPropertyId, m_fPreviousHighlightValue);
    }

    /// <summary>
    /// 更新多区域高亮材质参数
    /// </summary>
    private void UpdateMultiHighlight()
    {
        if (m_runtimeMaterial == null)
        {
            return;
        }

        int count = m_multiHighlightIndices.Count;
        
        // 设置多区域高亮数量
        m_runtimeMaterial.SetFloat(MultiHighlightCountPropertyId, (float)count);

        // 将索引列表复制到缓存数组中（超出部分设为-1表示无效）
        for (int i = 0; i < MaxSegments; i++)
        {
            // Unused slots are filled with -1 and the full MaxSegments array is always sent, so
            // the array length passed to the material is the same on every call.
            m_multiHighlightValues[i] = i < count ? (float)m_multiHighlightIndices[i] : -1f;
        }

        // 批量设置数组到材质
        m_runtimeMaterial.SetFloatArray(MultiHighlightSegmentsPropertyId, m_multiHighlightValues);
    }
}
