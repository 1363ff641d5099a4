using System.Collections.Generic;

namespace HUDUber
{
    namespace Prefab
    {
        /// <summary>
        /// Root script of a HUD prefab: building it turns the child scripts into the panel's node
        /// tree, the panel itself at index 0 and the others in parent-first, depth-first order.
        /// </summary>
        public class HUDPrefabScriptPanel : HUDPrefabBaseScript
        {
            public Panel m_kPanel = null;

            /// <summary>
            /// The panel is the root of its own prefab, so it builds into itself whatever panel is
            /// passed. Each node's index is its place in the list.
            /// </summary>
            public override Graphic Build(Panel kPanel = null)
            {
                if (m_kPanel.m_kNodeList == null)
                {
                    m_kPanel.m_kNodeList = new List<Graphic>();
                }
                m_kPanel.m_kNodeList.Clear();
                m_kPanel.m_kNodeList.Add(m_kPanel);

                CollectChild(m_kPanel, m_kPanel);

                for (int i = 0; i < m_kPanel.m_kNodeList.Count; i++)
                {
                    m_kPanel.m_kNodeList[i].m_iNodeIdx = i;
                }
                m_kPanel.m_iChildCount = m_kPanel.m_kNodeList.Count;
                return m_kPanel;
            }
        }
    }
}
