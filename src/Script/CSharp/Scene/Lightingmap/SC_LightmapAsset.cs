/*
 * Switches a scene between several stored lightmap setups, each named by a key. ChangeLightingmap
 * finds every SC_MultiLightmap in the scene, and each one clears the lightmap indices of its
 * previous setup's renderers, restores the baking output of the new setup's lights, and gives its
 * renderers their stored lightmap index and scale-offset. Only an instance marked Main also
 * replaces the scene-wide LightmapSettings and RenderSettings. LightBakingOutputCS is a
 * serializable copy of Unity's LightBakingOutput, so those values can be saved with the component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Script.CSharp.Scene.Lightingmap
{
    [System.Serializable]
    public struct LightBakingOutputCS
    {
        public int probeOcclusionLightIndex;

        public int occlusionMaskChannel;

        public LightmapBakeType lightmapBakeType;

        public MixedLightingMode mixedLightingMode;

        public bool isBaked;

        /// <summary>
        /// Copies the five fields this struct keeps, and GetLightingOutput builds a
        /// LightBakingOutput back from them.
        /// </summary>
        public void SetBakingOutPut(LightBakingOutput lightBakingOutput)
        {
            probeOcclusionLightIndex = lightBakingOutput.probeOcclusionLightIndex;
            occlusionMaskChannel = lightBakingOutput.occlusionMaskChannel;
            lightmapBakeType = lightBakingOutput.lightmapBakeType;
            mixedLightingMode = lightBakingOutput.mixedLightingMode;
            isBaked = lightBakingOutput.isBaked;
        }

        public LightBakingOutput GetLightingOutput()
        {
            LightBakingOutput output = new LightBakingOutput()
            {
                probeOcclusionLightIndex = probeOcclusionLightIndex,
                occlusionMaskChannel = occlusionMaskChannel,
                lightmapBakeType = lightmapBakeType,
                mixedLightingMode = mixedLightingMode,
                isBaked = isBaked
            };

            return output;
        }
    }

    [LuaWhiteList]
    public class SC_MultiLightmap : MonoBehaviour
    {
        /// <summary>
        /// Main instances write the scene-wide lightmap array and render settings, while Slave
        /// instances only update their own lights and renderers.
        /// </summary>
        public enum SaveDataType
        {
            Main,
            Slave,
        }

        public string m_CurLightKeyForEditor;
        /// <summary>
        /// Key applied most recently. It is null until the first change and is set even when no
        /// setup matches the key.
        /// </summary>
        string m_PreLightKey;
        [SerializeField] SaveDataType m_eSaveDataType = SaveDataType.Main;
        [SerializeField] List<LightingmapInfo> m_kLightmapInfos;

        [LuaExportWhiteList]
        public static void ChangeLightingmap(string key)
        {
            SC_MultiLightmap[] multiLightmaps = FindObjectsOfType<SC_MultiLightmap>();

            foreach (SC_MultiLightmap multiLightmap in multiLightmaps)
            {
                multiLightmap.ChangeLightMap(key);
            }
        }

        void ChangeLightMap(string key)
        {
            // The previous setup's renderers get lightmap index -1 first, so renderers the new
            // setup does not list end up without a lightmap rather than pointing into the replaced
            // array. This step is skipped when the key is unchanged or when no key has been
            // applied yet.
            if (key != m_PreLightKey && m_PreLightKey != null && m_PreLightKey != string.Empty)
            {
                foreach (var lightInfo in m_kLightmapInfos)
                {
                    var info = lightInfo;
                    if (info.m_kKey == m_PreLightKey)
                    {
                        ClearRendererLightmapInfo(ref info);
                    }
                }
            }

            m_PreLightKey = key;
            // Only the first setup whose key matches is applied.
            foreach (var lightInfo in m_kLightmapInfos)
            {
                var info = lightInfo;
                if (info.m_kKey == key)
                {
                    RefreshLights(ref info);
                    if (m_eSaveDataType == SaveDataType.Main)
                    {
                        SetLightmaps(ref info);
                        SetLightConfig(ref info);
                    }

                    // Runs after SetLightmaps, so the stored indices refer to the new
                    // LightmapSettings.lightmaps array.
                    RefreshRendererLightmapInfo(ref info);
                    return;
                }
            }

            // Reached only when no setup has this key. m_PreLightKey already holds the key, but
            // because nothing matches it, the next switch clears no renderers.
            Debug.LogError("not find lightingmapdata " + key + " 这个bug很严重");
        }

        /// <summary>
        /// 设置光照图
        /// </summary>
        void SetLightmaps(ref LightingmapInfo lightingmapInfo)
        {
            // Builds one LightmapData per stored entry and replaces the whole scene array, so a
            // renderer's lightmapIndex selects entries in this order.
            var lightmapDatasCount = lightingmapInfo.m_kLightmapDatas.Count;
            List<UnityEngine.LightmapData> lightmapData = new List<UnityEngine.LightmapData>(lightmapDatasCount);
            for (int i = 0; i < lightmapDatasCount; i++)
            {
                var updateData = new UnityEngine.LightmapData();
                var searchData = lightingmapInfo.m_kLightmapDatas[i];

                updateData.lightmapColor = searchData.m_kLightmapColor;
                updateData.lightmapDir = searchData.m_kLightmapDir;
                updateData.shadowMask = searchData.m_kShadowMask;

                lightmapData.Add(updateData);
            }

            LightmapSettings.lightmaps = lightmapData.ToArray();
            LightmapSettings.lightmapsMode = lightingmapInfo.m_eLightmapsMode;
        }

        void RefreshLights(ref LightingmapInfo lightingmapInfo)
        {
            foreach (var lightInfo in lightingmapInfo.m_kLightInfos)
            {
                // Unity's bool check on the light skips entries whose light is unassigned or
                // destroyed.
                if (lightInfo.m_kLight)
                {
                    var bakingOutputCS = lightInfo.m_kLightBakingOutput;
                    lightInfo.m_kLight.bakingOutput = bakingOutputCS.GetLightingOutput();
                }
            }
        }

        /// <summary>
        /// 设置环境光等配置
        /// </summary>
        void SetLightConfig(ref LightingmapInfo lightingmapInfo)
        {
            // Overwrites the skybox, sun, ambient, reflection, fog, halo and flare settings with
            // the stored values.
            var findEnvSetting = lightingmapInfo.m_kEnvSetting;
            RenderSettings.skybox = findEnvSetting.m_kSkyboxMaterial;
            RenderSettings.sun = findEnvSetting.m_kSunSource;
            RenderSettings.subtractiveShadowColor = findEnvSetting.m_kRealtimeShadowColor;
            RenderSettings.ambientMode = findEnvSetting.m_eAmbientMode;
            RenderSettings.ambientSkyColor = findEnvSetting.m_eAmbientSkyColor;
            RenderSettings.ambientEquatorColor = findEnvSetting.m_eAmbientEquatorColor;
            RenderSettings.ambientGroundColor = findEnvSetting.m_eAmbientGroundColor;
            RenderSettings.ambientIntensity = findEnvSetting.m_fAmbientIntensity;
            RenderSettings.defaultReflectionMode = findEnvSetting.m_eDefaultReflectionMode;
            RenderSettings.customReflectionTexture = findEnvSetting.m_kCustomReflection;
            RenderSettings.reflectionIntensity = findEnvSetting.m_fReflectionIntensity;
            RenderSettings.reflectionBounces = findEnvSetting.m_iReflectionBounces;
            RenderSettings.defaultReflectionResolution = findEnvSetting.m_fDefaultReflectionResolution;
            RenderSettings.fog = findEnvSetting.m_bFog;
            RenderSettings.fogColor = findEnvSetting.m_kFogColor;
            RenderSettings.fogMode = findEnvSetting.m_eFogMode;
            RenderSettings.fogStartDistance = findEnvSetting.m_fFogStartDistance;
            RenderSettings.fogEndDistance = findEnvSetting.m_fFogEndDisatnce;
            RenderSettings.fogDensity = findEnvSetting.m_fFogDensity;
            RenderSettings.haloStrength = findEnvSetting.m_fHaloStrength;
            RenderSettings.flareFadeSpeed = findEnvSetting.m_fFlareFadeSpeed;
            RenderSettings.flareStrength = findEnvSetting.m_fFlareStrength;
        }

        void ClearRendererLightmapInfo(ref LightingmapInfo lightingmapInfo)
        {
            foreach (var rendererInfo in lightingmapInfo.m_kRendererLightingmapInfos)
            {
                if (rendererInfo.m_kRenderer)
                {
                    // An index of -1 marks the renderer as not lightmapped.
                    rendererInfo.m_kRenderer.lightmapIndex = -1;
                }
            }
        }

        void RefreshRendererLightmapInfo(ref LightingmapInfo lightingmapInfo)
        {
            foreach (var rendererInfo in lightingmapInfo.m_kRendererLightingmapInfos)
            {
                RefreshRendererLightmap(rendererInfo);
            }
        }

        void RefreshRendererLightmap(RendererLightingmapInfo rendererLightingmapInfo)
        {
            var renderer = rendererLightingmapInfo.m_kRenderer;
            if (renderer == null)
            {
                return;
            }

            renderer.lightmapIndex = rendererLightingmapInfo.m_iLightmapIndex;
            renderer.lightmapScaleOffset = rendererLightingmapInfo.m_kScaleOffset;
        }

        /// <summary>
        /// Applies the setup keyed cf1 to every instance, then shows the Cube child and hides Cube
        /// (1). ChangeLight2 does the reverse with cf2.
        /// </summary>
        public void ChangeLight1()
        {
            ChangeLightingmap("cf1");
            SceneTransforms(true);
        }

        public void ChangeLight2()
        {
            ChangeLightingmap("cf2");
            SceneTransforms(false);
        }

        /// <summary>
        /// 切换那些场景文件的显示
        /// </summary>
        void SceneTransforms(bool flag)
        {
            // Find looks up children of this object by name, and a child that is not found is
            // skipped.
            Transform left = transform.Find("Cube");
            Transform right = transform.Find("Cube (1)");

            if (left)
            {
                left.gameObject.SetActive(flag);
            }

            if (right)
            {
                right.gameObject.SetActive(!flag);
            }
        }
    }
}
