/*
 * Colour, directional and shadow-mask textures of one lightmap; inside this namespace the name
 * hides Unity's own LightmapData.
 */
using UnityEngine;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct LightmapData
    {
        public Texture2D m_kLightmapColor;
        public Texture2D m_kLightmapDir;
        public Texture2D m_kShadowMask;
    }
}
