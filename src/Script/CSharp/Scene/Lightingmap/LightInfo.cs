/*
 * Pairs a Light with the baking output recorded for it.
 */
using UnityEngine;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct LightInfo
    {
        public Light m_kLight;
        public LightBakingOutputCS m_kLightBakingOutput;
    }
}
