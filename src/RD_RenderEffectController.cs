using UnityEngine;

/// <summary>
/// The scene's render-effect settings, set in the inspector of the object that holds it; the
/// occlusion fader reads whether models fade, whether occluders are searched, and how far and how
/// fast they fade.
/// </summary>
public class RD_RenderEffectController : MonoBehaviour
{
    public static RD_RenderEffectController Instance { get; private set; }

    public bool enableModelFade = true;
    public bool enableCheckOcclude = true;
    /// <summary>
    /// The alpha an occluding model fades down to (0 hides it).
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float occludeFadeIntansity = 0.3f;
    /// <summary>
    /// Alpha change per second.
    /// </summary>
    public float occludeFadeSpeed = 2.0f;

    public static class GlobalShaderKeyWords
    {
        public static readonly int OccludeFadeHalfIntansity = Shader.PropertyToID("_OccludeFadeHalfIntansity");
    }

    private void Awake()
    {
        Instance = this;
    }

    // The radial blur asked for last: its centre, strength over time, peak strength and length.
    public Vector3 radialBlurCenter;
    public AnimationCurve radialBlurCurve;
    public float radialBlurStrength;
    public float radialBlurDuration;
    // Post-process areas that triggers have switched on.
    public readonly System.Collections.Generic.HashSet<int> activePostAreas = new System.Collections.Generic.HashSet<int>();

    public void SetRadialBlurParams(Vector3 center, AnimationCurve curve, float strength, float duration)
    {
        radialBlurCenter = center;
        radialBlurCurve = curve;
        radialBlurStrength = strength;
        radialBlurDuration = duration;
    }

    public void SetPostAreaTrigger(int areaId, bool enabled)
    {
        if (enabled)
            activePostAreas.Add(areaId);
        else
            activePostAreas.Remove(areaId);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
