using UnityEngine;

namespace HUDUber
{
    public partial class MeshUIAnimManager
    {
        /// <summary>
        /// Puts each frame's sprite into the HUD atlas and records its UV rect and atlas index, in
        /// frame order. A sprite that fits no atlas gets NoneRect, so that frame draws nothing.
        /// </summary>
        private void WriteSpriteListHelper(AnimData kConfig, AnimUVData kAnimUvData)
        {
            MeshUIManager kMgr = MeshUIManager.Instance;
            for (int i = 0; i < kConfig.spriteList.Count; i++)
            {
                Sprite kSprite = kConfig.spriteList[i];
                AtlasIdxGroup kGroup = kSprite != null ? kMgr.SetImage(kSprite.texture, kSprite.name) : new AtlasIdxGroup { atlasIdx = Const.InvalidIdx, texIdx = Const.InvalidIdx };
                Rect? kRect = kGroup.texIdx != Const.InvalidIdx ? kMgr.GetTextureRect(kGroup) : null;
                kAnimUvData.m_kUVList.Add(kRect ?? NoneRect);
                kAnimUvData.m_iAtlasIdxList.Add(kGroup.atlasIdx);
            }
        }
    }
}
