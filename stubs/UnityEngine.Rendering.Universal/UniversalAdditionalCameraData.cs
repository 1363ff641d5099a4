// Stand-in for URP's per-camera data and renderer (UniversalAdditionalCameraData with its render type and camera stack, ScriptableRenderer, ScriptableRendererFeature): the renderer lists the features added to it; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public class ScriptableRendererFeature : ScriptableObject
    {
        public bool isActive { get; private set; } = true;

        public void SetActive(bool active) => isActive = active;
    }

    public class ScriptableRenderer
    {
        public List<ScriptableRendererFeature> rendererFeatures { get; } = new List<ScriptableRendererFeature>();
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public ScriptableRenderer scriptableRenderer { get; } = new ScriptableRenderer();
        public CameraRenderType renderType { get; set; } = CameraRenderType.Base;
        // The overlay cameras drawn on top of this base camera.
        public List<Camera> cameraStack { get; } = new List<Camera>();
        // Index into the pipeline asset's renderer list; -1 is the asset's default renderer.
        int m_RendererIndex = -1;

        public void SetRenderer(int index) => m_RendererIndex = index;
    }
}
