using UnityEngine;

namespace HUDUber
{
    /// <summary>
    /// A node that places its active children one after another, left to right or top to bottom,
    /// with m_fSpacing between them; with None the children keep their own rect positions.
    /// </summary>
    [System.Serializable]
    public class Layout : Graphic
    {
        public enum LayoutType
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
        }

        [Header("排版方式")]
        public LayoutType m_eLayoutType = LayoutType.None;
        [Header("间距")]
        public float m_fSpacing;

        public override void Copy(Graphic graphic)
        {
            base.Copy(graphic);

            Layout kLayout = graphic as Layout;
            if (kLayout != null)
            {
                m_eLayoutType = kLayout.m_eLayoutType;
                m_fSpacing = kLayout.m_fSpacing;
            }
        }

        public override Graphic BuildNew(Panel kPanel)
        {
            Layout kLayout = (Layout)m_MeshUINodePoolInst.GetNode(GraphicType.Layout);
            kLayout.Copy(this);
            BuildChilds(kLayout, kPanel);
            kPanel.m_kNodeList[m_iNodeIdx] = kLayout;
            return kLayout;
        }

        /// <summary>
        /// Clones every child of this template under kNewNode, in order.
        /// </summary>
        public void BuildChilds(Graphic kNewNode, Panel kPanel)
        {
            for (int i = 0; i < m_kChilds.Count; i++)
            {
                Graphic kChild = m_kChilds[i].BuildNew(kPanel);
                kChild.m_kParent = kNewNode;
                kNewNode.m_kChilds.Add(kChild);
            }
        }

        public override bool ChangeLayout(LayoutType eLayout)
        {
            if (m_eLayoutType == eLayout)
                return false;
            m_eLayoutType = eLayout;
            return true;
        }

        /// <summary>
        /// Sizes must be current (RebuildSize runs first). Example: horizontal, spacing 4, children
        /// 30 and 20 wide give x = 0 and 34.
        /// </summary>
        public override void RebuildLayout()
        {
            if (m_eLayoutType != LayoutType.None)
            {
                float fOffset = 0;
                for (int i = 0; i < m_kChilds.Count; i++)
                {
                    Graphic kChild = m_kChilds[i];
                    if (!kChild.m_bActive)
                        continue;
                    Vector2 kSize = kChild.GetSize();
                    if (m_eLayoutType == LayoutType.Horizontal)
                    {
                        kChild.m_kRect.x = fOffset;
                        fOffset += kSize.x + m_fSpacing;
                    }
                    else
                    {
                        kChild.m_kRect.y = -fOffset - kSize.y;
                        fOffset += kSize.y + m_fSpacing;
                    }
                }
            }
            base.RebuildLayout();
        }
    }
}
