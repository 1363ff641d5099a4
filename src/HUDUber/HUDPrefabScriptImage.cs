/*
 * Builds an Image node from its prefab component. When a panel is given, the image is registered
 * in that panel's node list. The sprite name is synced from the assigned sprite, and then the
 * child nodes are built recursively beneath it.
 */
using UnityEngine;

namespace HUDUber
{
    namespace Prefab
    {
        public class HUDPrefabScriptImage : HUDPrefabBaseScript
        {
            public Image m_kImage = null;
            public string m_kAnimName = null;

            public override Graphic Build(Panel kPanel = null)
            {
                if (kPanel != null)
                {
                    // Adding here, before the children are built, puts a parent ahead of its
                    // descendants in the panel's list.
                    kPanel.m_kNodeList.Add(m_kImage);
                }

                MeshUISprite kMeshUISprite = m_kImage.MainSprite;
                if (kMeshUISprite.m_kSprite != null)
                {
                    kMeshUISprite.m_sSpriteName = kMeshUISprite.m_kSprite.name;

                    m_kImage.SetImage(kMeshUISprite.m_kSprite, kMeshUISprite.m_sSpriteName);
                }
                else
                {
                    // Without a sprite the name is reset to empty, so no stale name is kept.
                    kMeshUISprite.m_sSpriteName = "";
                }

                CollectChild(m_kImage, kPanel);

                return m_kImage;
            }
        }
    }
}
