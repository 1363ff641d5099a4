/*
 * Groups one lightmap setup under a string key: light baking records, per-renderer lightmap
 * placements, lightmap textures, lightmaps mode and environment settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct LightingmapInfo
    {
        public string m_kKey;
        public List<LightInfo> m_kLightInfos;
        public List<RendererLightingmapInfo> m_kRendererLightingmapInfos;
        public List<LightmapData> m_kLightmapDatas;
        public LightmapsMode m_eLightmapsMode;
        public EnvSetting m_kEnvSetting;
    }
}
