/*
 * Base for prefab components that turn a GameObject hierarchy into a Graphic tree. Each subclass's
 * Build makes its own node. CollectChild then builds every direct child transform that carries a
 * script of this kind, names each node after its transform, and links it under the parent, so the
 * tree mirrors the hierarchy.
 */
using UnityEngine;

namespace HUDUber
{
    public abstract class HUDPrefabBaseScript : MonoBehaviour
    {
        public abstract Graphic Build(Panel kPanel = null);

        public void CollectChild(Graphic kNode, Panel kPanel)
        {
            // Clearing first keeps a repeated build from appending duplicate children.
            kNode.ClearChild();

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform childTransform = transform.GetChild(i);
                HUDPrefabBaseScript childScript = childTransform.GetComponent<HUDPrefabBaseScript>();

                // Children without this script are skipped along with everything beneath them,
                // because only direct children are visited here.
                if (childScript != null)
                {
                    Graphic child = childScript.Build(kPanel);
                    child.m_kNodeName = childTransform.name;
                    child.m_kParent = kNode;
                    kNode.AddChild(child);
                }
            }
        }

        [HideInInspector]
        [Header("显示边框线条")]
        public bool m_bDrawDebugLine = false;
        [HideInInspector]
        [Header("边框线条颜色")]
        public Color m_kDebugLineColor = Color.green;
    }
}
