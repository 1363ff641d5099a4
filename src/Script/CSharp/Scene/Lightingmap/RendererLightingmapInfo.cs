/*
 * Records which lightmap index a mesh renderer uses, plus its lightmap scale and offset.
 */
using UnityEngine;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct RendererLightingmapInfo
    {
        public MeshRenderer m_kRenderer;
        public int m_iLightmapIndex;
        public Vector4 m_kScaleOffset;
    }
}
