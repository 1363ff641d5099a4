using System.Collections.Generic;
using Obf_H;
using UnityEngine;

namespace HUDUber
{
    public partial class MeshUIManager
    {
        /// <summary>
        /// The keyed atlases that hold the HUD images; AtlasIdxGroup.atlasIdx indexes this list.
        /// </summary>
        public List<KeyedDynamicAtlas<string>> m_kDynamicAtlasList = new List<KeyedDynamicAtlas<string>>();

        /// <summary>
        /// Starts with one empty atlas and puts the transparent background in it first.
        /// </summary>
        private void InitAtlas()
        {
            m_kTexture_AtlasIdMap = new Dictionary<string, AtlasIdxGroup>();
            m_kDynamicAtlasList.Clear();
            m_kDynamicAtlasList.Add(CreateAtlas());
            if (kBGTexture != null)
            {
                SetImage(kBGTexture, kBGTexture.name);
            }
        }

        private KeyedDynamicAtlas<string> CreateAtlas()
        {
            StrBuilder.Clear();
            StrBuilder.Append("MeshUITextureAtlas_").Append(DynamicAtlasCount++);
            return new SimpleKeyedDynamicAtlas<string>(StrBuilder.ToString());
        }

        /// <summary>
        /// Returns where the texture sits, adding it under sName on first use: into the first atlas
        /// with room, or into a new one while fewer than the configured maximum exist. texIdx is -1
        /// when it fits nowhere.
        /// </summary>
        public AtlasIdxGroup SetImage(Texture2D kTexture, string sName)
        {
            AtlasIdxGroup kGroup;
            if (m_kTexture_AtlasIdMap.TryGetValue(sName, out kGroup))
            {
                return kGroup;
            }

            kGroup.atlasIdx = Const.InvalidIdx;
            kGroup.texIdx = Const.InvalidIdx;
            int iMaxAtlas = m_kConfig != null ? m_kConfig.maxAtlasCount : MAX_NORMAL_ATLAS_NUM;
            for (int i = 0; i < iMaxAtlas; i++)
            {
                if (i == m_kDynamicAtlasList.Count)
                {
                    m_kDynamicAtlasList.Add(CreateAtlas());
                }
                int iTexIdx = m_kDynamicAtlasList[i].AddTexture(sName, kTexture);
                if (iTexIdx >= 0)
                {
                    kGroup.atlasIdx = i;
                    kGroup.texIdx = iTexIdx;
                    m_kTexture_AtlasIdMap[sName] = kGroup;
                    break;
                }
            }
            return kGroup;
        }
    }
}
