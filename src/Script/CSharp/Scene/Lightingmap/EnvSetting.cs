/*
 * Holds one scene's lighting environment as a serializable value: skybox, sun, ambient light,
 * reflections, fog, halo and flare settings.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct EnvSetting
    {
        public Material m_kSkyboxMaterial;
        public Light m_kSunSource;
        public Color m_kRealtimeShadowColor;
        
        /// <summary>
        /// In Trilight ambient mode all three colours apply, while Flat mode uses only the sky
        /// colour.
        /// </summary>
        public AmbientMode m_eAmbientMode;
        public Color m_eAmbientSkyColor;
        public Color m_eAmbientEquatorColor;
        public Color m_eAmbientGroundColor;
        public float m_fAmbientIntensity;
        public DefaultReflectionMode m_eDefaultReflectionMode;

        /// <summary>
        /// Used only when the default reflection mode is Custom.
        /// </summary>
        public Cubemap m_kCustomReflection;
        public float m_fReflectionIntensity;
        public int m_iReflectionBounces;
        public int m_fDefaultReflectionResolution;
        
        public bool m_bFog;
        public Color m_kFogColor;
        /// <summary>
        /// Linear fog uses the start and end distances, and the exponential modes use density
        /// instead.
        /// </summary>
        public FogMode m_eFogMode;
        public float m_fFogStartDistance;
        public float m_fFogEndDisatnce;
        public float m_fFogDensity;
        
        public float m_fHaloStrength;
        public float m_fFlareFadeSpeed;
        public float m_fFlareStrength;
    }
}
