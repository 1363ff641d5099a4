/*
 * Drives fresnel highlight properties on the materials of every RD_Renderer under the bound
 * GameObject. Each frame, ProcessFrame gathers the materials when the binding changes and
 * snapshots their original values once. It then takes the first TL_BehaviourFresnel input with
 * positive weight and interpolates color, offset and scale from that clip's normalized local time.
 * The result is written at full strength, because the input weight only decides which clip is
 * used. With no active clip, and when the playable is destroyed, the snapshot is written back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
public class TL_MixerFresnel : PlayableBehaviour
{
    public override void OnPlayableDestroy(Playable playable)
    {
        // Puts materials back to their snapshot when the graph is torn down; does nothing if no
        // snapshot was ever taken.
        RestoreOriginalValues();
    }
    public override void ProcessFrame(Playable playable, FrameData info, object
        playerData)
    {
        GameObject ownerTarget = playerData as GameObject;
        if (ownerTarget == null)
        {
            return;
        }

        // A new binding invalidates both the material list and the snapshot, so the arrays are
        // rebuilt to match the new list's indices.
        if (cachedOwnerTarget != ownerTarget)
        {
            cachedOwnerTarget = ownerTarget;
            isOriginalCached = false;
            CollectMaterials(ownerTarget);
        }

        // Must run before ApplyEffect on the first frame, otherwise the snapshot would capture
        // effect values instead of the originals; later calls return at once.
        CacheOriginalValues();

        bool appliedEffect = false;
        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            if (inputWeight <= 0f) continue;

            if (playable.GetInput(i).GetPlayableType() == typeof(TL_BehaviourFresnel))
            {
                Playable inputPlayable = playable.GetInput(i);
                TL_BehaviourFresnel input = ((ScriptPlayable<TL_BehaviourFresnel>)inputPlayable).GetBehaviour();
                if (input != null)
                {
                    double inputDuration = inputPlayable.GetDuration();
                    // Maps local time into 0..1, for example 0.5 s into a 2 s clip gives 0.25.
                    // Near-zero durations give 0 rather than dividing by almost nothing.
                    float normalizedTime = inputDuration > 0.0001
                        ? Mathf.Clamp01((float)(inputPlayable.GetTime() / inputDuration))
                        : 0f;

                    // A null curve means linear progress: with no curves and normalized time 0.25,
                    // the color is a quarter of the way from start to end.
                    float colorProgress = input.m_kColorCurve != null
                        ? input.m_kColorCurve.Evaluate(normalizedTime)
                        : normalizedTime;
                    float offsetProgress = input.m_kOffsetCurve != null
                        ? input.m_kOffsetCurve.Evaluate(normalizedTime)
                        : normalizedTime;
                    float scaleProgress = input.m_kScaleCurve != null
                        ? input.m_kScaleCurve.Evaluate(normalizedTime)
                        : normalizedTime;

                    Color currentColor = Color.Lerp(input.m_kStartColor, input.m_kEndColor, colorProgress);
                    float currentOffset = Mathf.Lerp(input.m_fStartOffset, input.m_fEndOffset, offsetProgress);
                    float currentScale = Mathf.Lerp(input.m_fStartScale, input.m_fEndScale, scaleProgress);

                    ApplyEffect(currentColor, currentOffset, currentScale);
                    appliedEffect = true;
                    // Only the first qualifying input is applied, so during a crossfade the lower
                    // input index wins outright.
                    break;
                }
            }
        }

        if (!appliedEffect)
        {
            // Runs on every frame without an active clip, rewriting the snapshot values each time.
            RestoreOriginalValues();
        }
    }
    private void CollectMaterials(GameObject targetRoot)
    {
        // Includes renderers on inactive children. The list order becomes the array index that
        // CacheOriginalValues and RestoreOriginalValues share.
        normalMaterials = new List<Material>();
        RD_Renderer[] renderers = targetRoot.GetComponentsInChildren<RD_Renderer>(true);
        foreach (RD_Renderer renderer in renderers)
        {
            var materials = renderer.GetMaterials();
            if (materials == null)
            {
                continue;
            }

            normalMaterials.AddRange(materials);
        }
    }

    /// <summary>
    /// 缓存所有子Cell的Material的原始属性值
    /// </summary>
    private void CacheOriginalValues()
    {
        if (isOriginalCached || normalMaterials == null)
            return;

        // Arrays are sized to the whole list, so a material without _Selected keeps default zero
        // entries, which RestoreOriginalValues skips through the same check.
        int cellCount = normalMaterials.Count;
        originalSelectedColors = new Color[cellCount];
        originalFresnelOffsets = new float[cellCount];
        originalFresnelScales = new float[cellCount];
        originalSelectedValues = new int[cellCount];

        // 只缓存一次这些GameObject的Material的原始属性值
        for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
        {
            Material cellMaterial = normalMaterials[cellIndex];
            if (cellMaterial == null)
                continue;

            // 检查材质是否包含所需属性
            if (!cellMaterial.HasProperty(_selectedPropId))
                continue;

            originalSelectedValues[cellIndex] = cellMaterial.GetInt(_selectedPropId);
            originalSelectedColors[cellIndex] = cellMaterial.GetColor(_outColorPropId);
            originalFresnelOffsets[cellIndex] = cellMaterial.GetFloat(_fresnelOffsetPropId);
            originalFresnelScales[cellIndex] = cellMaterial.GetFloat(_fresnelScalePropId);
        }

        isOriginalCached = true;
    }

    /// <summary>
    /// 设置Timeline效果材质属性
    /// </summary>
    private void ApplyEffect(Color color, float offset, float scale)
    {
        if (normalMaterials == null)
        {
            return;
        }

        int successCount = 0;
        for (int noteIndex = 0; noteIndex < normalMaterials.Count; noteIndex++)
        {
            Material noteMaterial = normalMaterials[noteIndex];
            if (noteMaterial == null)
                continue;
            // The _Selected check gates all four writes, the same gate used when caching and
            // restoring, so only snapshotted materials are changed.
            if (noteMaterial.HasProperty(_selectedPropId))
            {
                noteMaterial.SetInt(_selectedPropId, 1);
                noteMaterial.SetColor(_outColorPropId, color);
                noteMaterial.SetFloat(_fresnelOffsetPropId, offset);
                noteMaterial.SetFloat(_fresnelScalePropId, scale);
                successCount++;
            }
        }
    }

    /// <summary>
    /// 恢复所有缓存的原始属性值
    /// </summary>
    private void RestoreOriginalValues()
    {
        if (
            !isOriginalCached ||
            normalMaterials == null
        )
            return;

        for (int cellIndex = 0; cellIndex < normalMaterials.Count; cellIndex++)
        {
            Material cellMaterial = normalMaterials[cellIndex];
            if (cellMaterial == null)
                continue;

            // 检查材质是否包含所需属性
            if (!cellMaterial.HasProperty(_selectedPropId))
                continue;

            cellMaterial.SetInt(_selectedPropId, originalSelectedValues[cellIndex]);
            cellMaterial.SetColor(_outColorPropId, originalSelectedColors[cellIndex]);
            cellMaterial.SetFloat(_fresnelOffsetPropId, originalFresnelOffsets[cellIndex]);
            cellMaterial.SetFloat(_fresnelScalePropId, originalFresnelScales[cellIndex]);
        }
    }
    /// <summary>
    /// Property IDs are resolved once per type, so the per-frame Get and Set calls skip string
    /// lookups.
    /// </summary>
    private static readonly int _outColorPropId = Shader.PropertyToID("_SelectedOutColor");
    private static readonly int _fresnelOffsetPropId = Shader.PropertyToID("_FresnelOffset");
    private static readonly int _fresnelScalePropId = Shader.PropertyToID("_FresnelScale");
    private static readonly int _selectedPropId = Shader.PropertyToID("_Selected");

    private GameObject cachedOwnerTarget;
    private List<Material> normalMaterials;
    private Color[] originalSelectedColors;
    private float[] originalFresnelOffsets;
    private float[] originalFresnelScales;
    private int[] originalSelectedValues;
    private bool isOriginalCached;
}
