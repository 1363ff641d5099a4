/*
 * Root layout node of a HUD panel, used both as a template and as pooled instances. BuildNew takes
 * a node from the shared pool, copies the template settings, claims a PanelData slot in the job
 * manager, and clones the child tree. The clones land in a flat node list, and its image and text
 * nodes form the draw list. Each frame, layout, fade, scale and screen position are pushed to the
 * listed nodes, while click and on-screen tests read positions back from PanelData and DrawData.
 * ReleasePanel returns the slot and the nodes to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HUDUber
{
    [System.Serializable]
    public class Panel : Layout
    {
        [Header("预览面板缩放")]
        public float m_fScale = 1;
        [Header("缩放范围")]
        public Vector2 m_kScaleRange = new Vector2(0.5f, 2);

        
        [Header("显示优先级(越小越显示在前面)")]
        public int m_iPriority = 10;
        public string m_kPanelName = "";

        [HideInInspector]
        public int m_iMeshUIId;
        [HideInInspector]
        public Vector3 m_kRootScreenPos;
        /// <summary>
        /// Flat list sized to m_iChildCount, in which BuildNew places the panel at its own node
        /// index.
        /// </summary>
        [HideInInspector]
        public List<Graphic> m_kNodeList;
        public List<Graphic> m_kDrawNodeList;
        [HideInInspector]
        public List<Image> m_kClickableList;
        [HideInInspector]
        public int m_iChildCount;
        [HideInInspector]
        public bool m_bDirty = true;

        private bool m_bFade;
        private float m_fFadeTime;
        private float m_fFadeStartTime;
        private float m_fFadeStartValue;
        private float m_fFadeEndValue;
        [HideInInspector]
        public bool m_bInScreen;
        [HideInInspector]
        public int m_iPanelDataIdx;

        public static int InitCount;

        /// <summary>
        /// Copies only the panel-level settings on top of the base copy. Node lists and the
        /// PanelData slot are set up separately by BuildNew.
        /// </summary>
        public void Copy(Panel kSrcPanel)
        {
            base.Copy(kSrcPanel);

            m_iChildCount = kSrcPanel.m_iChildCount;
            m_kScaleRange = kSrcPanel.m_kScaleRange;
            m_iPriority = kSrcPanel.m_iPriority;
            m_kPanelName = kSrcPanel.m_kPanelName;
        }

        /// <summary>
        /// Stops any fade and marks the layout dirty, so a pooled panel that is reused later starts
        /// clean and rebuilds its layout.
        /// </summary>
        public override void OnRelease()
        {
            base.OnRelease();

            m_bFade = false;
            m_bDirty = true;
        }

        /// <summary>
        /// When no PanelData slot is free, the index stays negative, and the priority, click and
        /// on-screen methods then return early.
        /// </summary>
        public void InitJobData()
        {
            m_iPanelDataIdx = m_MeshUIJobManagerInst.GetFreePanelData();
            if ( m_iPanelDataIdx < 0 )
            {
                return;
            }
            // Taken by ref so the writes land in the job manager's stored struct rather than in a
            // local copy.
            ref PanelData kPanelData = ref m_MeshUIJobManagerInst.GetPanelData(m_iPanelDataIdx);

            kPanelData.m_bInScreen = false;
            kPanelData.m_iMeshUIID = m_iMeshUIId;
            kPanelData.m_iPriority = m_iPriority;
        }

        /// <summary>
        /// Must be called after m_iPriority changes, because the job data keeps its own copy of the
        /// priority.
        /// </summary>
        public void RefreshPriority()
        {
            if ( m_iPanelDataIdx < 0 )
            {
                return;
            }
            ref PanelData kPanelData = ref m_MeshUIJobManagerInst.GetPanelData(m_iPanelDataIdx);
            kPanelData.m_iPriority = m_iPriority;
        }

        public Panel BuildNew(int iMeshUIId)
        {
            // A pooled node may have been used before, so each list below is cleared, or created
            // if missing, rather than assumed empty.
            Panel kNewPanel = Graphic.m_MeshUINodePoolInst.GetNode(GraphicType.Panel) as Panel;

            kNewPanel.m_iMeshUIId = iMeshUIId;
            kNewPanel.m_kScale = Vector2.one;
            kNewPanel.Copy(this);
            kNewPanel.m_bDirty = true;
            kNewPanel.InitJobData();

            if (kNewPanel.m_kNodeList != null)
            {
                kNewPanel.m_kNodeList.Clear();
            }
            else
            {
                kNewPanel.m_kNodeList = new List<Graphic>(m_iChildCount);
            }

            if (kNewPanel.m_kDrawNodeList != null)
            {
                kNewPanel.m_kDrawNodeList.Clear();
            }
            else
            {
                kNewPanel.m_kDrawNodeList = new List<Graphic>();
            }

            // Pre-filling with nulls gives the list m_iChildCount slots, so nodes can be assigned
            // by index instead of appended.
            for(int i = 0; i < m_iChildCount; ++i)
            {
                kNewPanel.m_kNodeList.Add(null);
            }

            if (kNewPanel.m_kClickableList != null)
            {
                kNewPanel.m_kClickableList.Clear();
            }
            else
            {
                kNewPanel.m_kClickableList = new List<Image>();
            }

            kNewPanel.m_kNodeList[m_iNodeIdx] = kNewPanel;

            // Each template child is cloned with the new panel passed in, and the clone is then
            // linked under that panel.
            for (int i = 0; i < m_kChilds.Count; i++)
            {
                Graphic kNewChild = m_kChilds[i].BuildNew(kNewPanel);
                kNewChild.m_kParent = kNewPanel;
                kNewPanel.m_kChilds.Add(kNewChild);
            }

            // Index 0 is skipped, and only image and text nodes are collected into the draw list.
            for (int i = 1; i < kNewPanel.m_kNodeList.Count; i++)
            {
                Graphic kNode = kNewPanel.m_kNodeList[i];
                if (kNode is Image || kNode is Text)
                {
                    kNewPanel.m_kDrawNodeList.Add(kNode);
                }
            }
            return kNewPanel;
        }

        /// <summary>
        /// The PanelData slot is freed and the index set to -1 first. The listed nodes from index 1
        /// on are then released to the pool, and the panel itself is returned last, after its
        /// children are cleared.
        /// </summary>
        public void ReleasePanel()
        {
            m_MeshUIJobManagerInst.ReleasePanelData(m_iPanelDataIdx);
            m_iPanelDataIdx = -1;
            for (int i = 1; i < m_kNodeList.Count; i++)
            {
                Graphic kNode = m_kNodeList[i];
                kNode.OnRelease();
                Graphic.m_MeshUINodePoolInst.ReleaseNode(kNode);
            }

            ClearChild();

            m_iMeshUIId = -1;

            Graphic.m_MeshUINodePoolInst.ReleaseNode(this);
        }

        public void StartFade(float fFadeStart, float fFadeEnd, float fFadeTime)
        {
            // Zero or negative durations are rejected because UpdateTransparency divides the
            // elapsed time by this value.
            if (fFadeTime <= 0)
            {
                Debug.LogError($"FadeTimeInvalid {fFadeTime}");
                return;
            }

            m_bFade = true;
            m_fFadeTime = fFadeTime;
            m_fFadeStartValue = fFadeStart;
            m_fFadeEndValue = fFadeEnd;
            m_fFadeStartTime = Time.time;
        }

        public void UpdateTransparency()
        {
            if (!m_bFade)
            {
                return;
            }

            // Example: a fade from 1 to 0 over 2 seconds, checked 0.5 seconds in, lerps at 0.25 to
            // give 0.75. Mathf.Lerp clamps past the end, so the final call applies exactly the end
            // value before the fade stops.
            float fCurTime = Time.time - m_fFadeStartTime;
            float fCurTransparency = Mathf.Lerp(m_fFadeStartValue, m_fFadeEndValue, fCurTime / m_fFadeTime);

            SetPanelTransparency(fCurTransparency);
            if (fCurTime >= m_fFadeTime)
            {
                m_bFade = false;
            }
        }

        public void SetPanelTransparency(float fTransparency)
        {
            for (int i = 0; i < m_kNodeList.Count; i++)
            {
                m_kNodeList[i].SetTransparency(fTransparency);
            }
        }

        /// <summary>
        /// Vector2 is a value type, so each node holds its own copy of the scale. This must
        /// therefore be called again whenever m_kScale changes.
        /// </summary>
        public void ChangeScale()
        {
            for (int i = 0; i < m_kNodeList.Count; i++)
            {
                m_kNodeList[i].m_kScale = m_kScale;
            }
        }

        public void SetDirty(bool bDirty)
        {
            m_bDirty = bDirty;
        }

        /// <summary>
        /// Runs only while dirty. Sizes are rebuilt before the layout, then every node refreshes
        /// its position, and finally the flag is cleared.
        /// </summary>
        public void UpdateLayout()
        {
            if (m_bDirty)
            {
                RebuildSize();
                RebuildLayout();
                for (int i = 0; i < m_kNodeList.Count; i++)
                {
                    m_kNodeList[i].UpdateNodePos();
                }
                m_bDirty = false;
            }
        }

        /// <summary>
        /// Copies the root screen position to every listed node, so m_kRootScreenPos has to be set
        /// before this is called.
        /// </summary>
        public void RefreshScreenPos()
        {
            for (int i = 0; i < m_kNodeList.Count; ++i)
            {
                m_kNodeList[i].m_kPanelPos = m_kRootScreenPos;
            }
        }

        /// <summary>
        /// The fade is advanced before the children emit geometry, so this frame's mesh uses the
        /// updated transparency. Inactive children are skipped.
        /// </summary>
        public override void BuildMesh(MeshBuffer meshBuffer)
        {
            UpdateTransparency();

            foreach (var child in m_kChilds)
            {
                if (child.m_bActive)
                {
                    child.BuildMesh(meshBuffer);
                }
            }
        }

        /// <summary>
        /// Valid only after BuildNew has created the clickable list.
        /// </summary>
        public bool HasClickableNode()
        {
            return m_kClickableList.Count > 0;
        }

        /// <summary>
        /// Returns the node index of the first clickable image, in list order, whose box contains
        /// the point; otherwise it returns -1. Example: anchor (10,20) at scale (2,2) with screen
        /// position (100,100) gives a minimum of (120,140), and size (30,10) then spans to
        /// (180,160), with the edges inclusive.
        /// </summary>
        public int OnClick(Vector2 kScreenPos)
        {
            if( !m_bActive )
            {
                return -1;
            }

            if ( m_iPanelDataIdx < 0 )
            {
                return -1;
            }

            ref PanelData kPanelData = ref m_MeshUIJobManagerInst.GetPanelData(m_iPanelDataIdx);

            foreach (Image kImage in m_kClickableList)
            {
                // An image without a DrawData slot has no drawn position to test.
                if (kImage.m_iDrawDataIdx < 0)
                {
                    continue;
                }

                ref DrawData kDrawData = ref m_MeshUIJobManagerInst.GetDrawData( kImage.m_iDrawDataIdx );

                Vector2 kPanelScale = kPanelData.m_kScale;

                Vector2 kButtonPosMin = kDrawData.m_kDrawAnchorPos * kPanelScale + kPanelData.m_kScreenPos;
                Vector2 kButtonSize = kImage.GetSize() * kPanelScale;

                if (kScreenPos.x < kButtonPosMin.x || kScreenPos.y < kButtonPosMin.y)
                {
                    continue;
                }

                if (kScreenPos.x <= kButtonPosMin.x + kButtonSize.x && kScreenPos.y <= kButtonPosMin.y + kButtonSize.y)
                {
                    return kImage.m_iNodeIdx;
                }
            }

            return -1;
        }

        /// <summary>
        /// Reports the panel visible only when its PanelData is flagged in screen and its screen
        /// position lies strictly inside half the screen size on both axes. The absolute values
        /// measure that position from the screen centre.
        /// </summary>
        public bool IsPanelInScreen( Vector2 kHalfScreen )
        {
            if (!m_bActive)
            {
                return false;
            }

            if ( m_iPanelDataIdx < 0 )
            {
                return false;
            }

            bool bInScreen = false;
            ref PanelData kPanelData = ref m_MeshUIJobManagerInst.GetPanelData( m_iPanelDataIdx );

            if ( kPanelData.m_bInScreen )
            {
                Vector2 kScreenPos = kPanelData.m_kScreenPos;

                if( Mathf.Abs( kScreenPos.x ) < kHalfScreen.x &&
                    Mathf.Abs( kScreenPos.y ) < kHalfScreen.y )
                {
                    bInScreen = true;
                }
            }
            return bInScreen;
        }

        /// <summary>
        /// A successful deactivation makes every drawable node give up its draw data. Activation
        /// does not restore that data here.
        /// </summary>
        public override bool SetActive( bool bActive )
        {
            bool bSetSucceed = base.SetActive( bActive );

            if ( bSetSucceed && !bActive )
            {
                for (int i = 0; i < m_kDrawNodeList.Count; ++i)
                {
                    m_kDrawNodeList[i].ReleaseDrawData();
                }
            }

            return bSetSucceed;
        }
    }
}
