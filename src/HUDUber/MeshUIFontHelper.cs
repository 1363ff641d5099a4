/*
 * Keeps the SDF font set and per-style text effect parameters for one mesh renderer's shared
 * material. InitFont starts two asset loads. The primary SdfFont and its fallbacks become
 * m_kFontList, whose atlases are bound to the _FontTex slots. A SDFTextConfig list is flattened
 * into material arrays by _refreshFontCconfigDatas. GetCharacterInfo picks, for each character,
 * the first font in the list that contains it and caches that font index. Until the font callback
 * runs, m_kFontList is null, and lookups return -1 with the default CharacterInfo.
 */
using System;
using System.Collections.Generic;
using HUD.Font;
using UnityEngine;
using Object = UnityEngine.Object;
using CharacterInfo = HUD.Font.CharacterInfo;
using FontStyle = HUD.Font.FontStyle;

namespace HUDUber
{
    public class MeshUIFontHelper
    {
        /// <summary>
        /// Set by OnFontTexRebuilt; nothing in this class clears it.
        /// </summary>
        public bool m_bRebuildFont;
        public List<SDF_Conifg> m_kSDFCfgList;
        /// <summary>
        /// Maps a config name to its index in m_kSDFCfgList and in the material arrays; the first
        /// entry with a given name wins.
        /// </summary>
        public Dictionary<string, int> m_kSDFCfgName_IndexMap;
        public List<SdfFont> m_kFontList;
        public MeshRenderer m_kMeshRender;
        /// <summary>
        /// Cache from character to font index in m_kFontList; only characters that some font
        /// contains are stored.
        /// </summary>
        public Dictionary<char, byte> m_kCharToFondIdx; 
        /// <summary>
        /// Shader property IDs are resolved once, statically, and shared by all instances.
        /// </summary>
        public static int Outline_Color = Shader.PropertyToID("outline_color");//颜色
        public static int Outline_Thickness = Shader.PropertyToID("outline_thickness");//粗细
        public static int Outline_Dilate = Shader.PropertyToID("outline_dilate");//描边虚化
        public static int Underlay_Color = Shader.PropertyToID("underlay_color");//颜色
        public static int Underlay_Offsetx = Shader.PropertyToID("underlay_offsetx");//偏移
        public static int Underlay_Offsety = Shader.PropertyToID("underlay_offsety");//偏移
        public static int Underlay_Dilate = Shader.PropertyToID("underlay_dilate");//阴影虚化
        public static int Underlay_Softness = Shader.PropertyToID("underlay_softness");//阴影边缘虚化

        /// <summary>
        /// Entry i is the texture slot bound to m_kFontList[i]; its eight entries match
        /// MaxFontTexNum.
        /// </summary>
        public static List<int> FontTexList = new List<int>{
            Shader.PropertyToID("_FontTex1"),
            Shader.PropertyToID("_FontTex2"),
            Shader.PropertyToID("_FontTex3"),
            Shader.PropertyToID("_FontTex4"),
            Shader.PropertyToID("_FontTex5"),
            Shader.PropertyToID("_FontTex6"),
            Shader.PropertyToID("_FontTex7"),
            Shader.PropertyToID("_FontTex8")};

        public static Vector2 kFontCharExt = new Vector2(2, 2);
        public static int MaxFontTexNum = 8;

        /// <summary>
        /// Compares each loaded SdfFont with the rebuilt Unity font through Equals and stops at the
        /// first match.
        /// </summary>
        public void OnFontTexRebuilt(UnityEngine.Font rebuiltFont)
        {
            //字体重建会导致Render重绘，如果是自己管理的字体，先记录当前字体需要重建，在渲染之前重新第一个字体
            //字体重建/更新这些会清掉Mesh内的数据
            for (int i = 0; i < m_kFontList.Count; ++i)
            {
                if (m_kFontList[i].Equals(rebuiltFont))
                {
                    m_bRebuildFont = true;
                    return;
                }
            }
            
        }

        public bool IsFontTexRebuild()
        {
            return m_bRebuildFont;
        }

        /// <summary>
        /// A null list is ignored and the previous configs stay. The map and renderer set by
        /// InitFont must already exist.
        /// </summary>
        public void SetSDFCfgList(List<SDF_Conifg> kList)
        {
            if(kList != null)
            {
                m_kSDFCfgList = kList;
                _refreshFontCconfigDatas();
            }
        }

        /// <summary>
        /// A null, empty or unknown name falls back to index 0, the first config's parameters.
        /// </summary>
        public int GetSDFCfgIndex(string kCfgName)
        {
            if (!string.IsNullOrEmpty(kCfgName))
            {
                int iIdx;
                if (m_kSDFCfgName_IndexMap.TryGetValue(kCfgName, out iIdx))
                {
                    return iIdx;
                }
            }
            return 0;
        }

        /// <summary>
        /// Creating a new character cache here drops any earlier lookups. m_kMeshRender is set
        /// before either load starts, because both callbacks write to its material.
        /// </summary>
        public void InitFont(MeshRenderer kMeshRender)
        {
            m_kCharToFondIdx = new Dictionary<char, byte>();
            m_kMeshRender = kMeshRender;
            //设置文本字体
            UT_ResourceLoadManager.Instance.BaseLoadUObject("sdf font.asset", 7, (tmpFont) =>
            {
                // An asset that is not an SdfFont is treated like a failed load, and m_kFontList
                // is not assigned.
                SdfFont ttfFont = tmpFont != null ? tmpFont as SdfFont : null;
                if (ttfFont != null)
                {
                    m_kFontList = new List<SdfFont>();
                    m_kFontList.Add(ttfFont);
                    //字库翻页
                    List<TMPro.TMP_FontAsset> list = ttfFont.GetFallbackFont();
                    // Atlas textures are bound only inside this branch, when at least one fallback
                    // font exists.
                    if (list != null && list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            SdfFont sdfFont = ScriptableObject.CreateInstance<SdfFont>();
                            sdfFont.Init(list[i], kFontCharExt);
                            m_kFontList.Add(sdfFont);
                        }
                        // Only the first MaxFontTexNum fonts get a texture slot.
                        for (int i = 0; i < m_kFontList.Count && i < MaxFontTexNum; i++)
                        {
                            Texture2D webTex = m_kFontList[i].GetFontAtlasTex();
                            int texID = FontTexList[i];
                            m_kMeshRender.sharedMaterial.SetTexture(texID, webTex);
                        }
                    }
                }
            });
            
            // The map is created before the config load starts, so the callback can clear it even
            // if it runs right away.
            m_kSDFCfgName_IndexMap = new Dictionary<string, int>();
            //加载SDF配置
            UT_ResourceLoadManager.Instance.BaseLoadUObject("sdftextconfig.asset", 7, (obj) =>
            {
                SDFTextConfig SDFTextConfig = obj as SDFTextConfig;
                // Unity's object bool check, which is false for a null or destroyed asset.
                if (SDFTextConfig)
                {
                    m_kSDFCfgList = SDFTextConfig.configList;
                    _refreshFontCconfigDatas();
                }
                else
                    Debug.LogError("sdftextconfig.asset is Null");
            });
        }

        /// <summary>
        /// Writes entry i of each array from config i, so GetSDFCfgIndex results index these arrays
        /// directly. Entries past the list's end stay zero. Example: outline thickness 0.5 becomes
        /// 0.4, and underlay offsetX 2 becomes 2*0.25*0.626 = 0.313.
        /// </summary>
        private void _refreshFontCconfigDatas()
        {
            if(m_kSDFCfgList == null)
                return;
            m_kSDFCfgName_IndexMap.Clear();
            Color[] outlineColorArray = new Color[50];
            float[] outlineThicknessArray = new float[50];
            float[] outlineDilateArray = new float[50];
            Color[] underlayColorArray = new Color[50];
            float[] underlayOffsetXArray = new float[50];
            float[] underlayOffsetYArray = new float[50];
            float[] underlayDilateArray = new float[50];
            float[] underlaySoftnessArray = new float[50];

            const float fOutlineRatio = 0.8f;
            const float fUnderlayRatio = 0.626f;
            for (int i = 0; i < m_kSDFCfgList.Count; ++i)
            {
                SDF_Conifg kCfg = m_kSDFCfgList[i];
                outlineColorArray[i] = kCfg.outline.color;
                outlineThicknessArray[i] = kCfg.outline.thickness * fOutlineRatio;
                outlineDilateArray[i] = kCfg.outline.dilate * fOutlineRatio;

                underlayColorArray[i] = kCfg.underlay.color;
                underlayOffsetXArray[i] = kCfg.underlay.offsetX * 0.25f * fUnderlayRatio;
                underlayOffsetYArray[i] = kCfg.underlay.offsetY * 0.25f * fUnderlayRatio;
                underlayDilateArray[i] = kCfg.underlay.dilate * fUnderlayRatio;
                underlaySoftnessArray[i] = kCfg.underlay.softness * fUnderlayRatio;

                // When names repeat, later entries still fill their array slots but cannot be
                // found by name.
                if (!m_kSDFCfgName_IndexMap.ContainsKey(kCfg.cfgName))
                {
                    m_kSDFCfgName_IndexMap[kCfg.cfgName] = i;
                }
            }
            
            //描边
            m_kMeshRender.sharedMaterial.SetColorArray(Outline_Color, outlineColorArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Outline_Thickness, outlineThicknessArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Outline_Dilate, outlineDilateArray);
            //阴影
            m_kMeshRender.sharedMaterial.SetColorArray(Underlay_Color, underlayColorArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Underlay_Offsetx, underlayOffsetXArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Underlay_Offsety, underlayOffsetYArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Underlay_Dilate, underlayDilateArray);
            m_kMeshRender.sharedMaterial.SetFloatArray(Underlay_Softness, underlaySoftnessArray);
        }

        /// <summary>
        /// Font list and configs are kept; only the renderer and the character cache are dropped.
        /// </summary>
        public void UnInitFont()
        {
            m_kMeshRender = null;
            m_kCharToFondIdx = null;
        }
        
        /// <summary>
        /// Never assigned in this class; returned for characters that no font resolves.
        /// </summary>
        private static CharacterInfo kDefaultCharInfo;
        /// <summary>
        /// Returns the font index, or -1. Example: 'x' missing from font 0 but present in font 1
        /// caches ('x',1), and later calls skip the scan. Characters that no font contains are not
        /// cached, so each call scans again.
        /// </summary>
        public int GetCharacterInfo(char cChar, out CharacterInfo kCharInfo, int iSize = 0, FontStyle eStyle = FontStyle.Normal, char cPreCh = '\0')
        {
            int iFontIdx = -1;
            if(m_kFontList == null)
            {
                kCharInfo = kDefaultCharInfo;
                return iFontIdx;
            }
            if (m_kCharToFondIdx.ContainsKey(cChar))
            {
                iFontIdx = m_kCharToFondIdx[cChar];
            }
            else
            {
                for(byte i = 0; i < m_kFontList.Count; i++)
                {
                    if(m_kFontList[i].HasCharacter(cChar))
                    {
                        m_kCharToFondIdx.Add(cChar, i);
                        iFontIdx = i;
                        break;
                    }
                }
            }
            if(iFontIdx < 0)
            {
                kCharInfo = kDefaultCharInfo;
            }
            else
            {
                m_kFontList[iFontIdx].GetCharacterInfo(cChar, out kCharInfo, iSize, eStyle, cPreCh);
            }
            return iFontIdx;
        }
    }
}
