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

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
