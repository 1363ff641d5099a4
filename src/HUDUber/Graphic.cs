/*
 * Provides the base node of a tree-shaped mesh UI: each node holds a rect with pivot and anchor, a
 * parent link, a child list, and virtual hooks that do nothing at this level. UpdateNodePos builds
 * a node's panel-space position on top of its parent's already computed one, so parents must be
 * updated before their children in the same pass. Activity flows down the tree through
 * m_bParentChainActive, and NeedDraw combines it with m_bActive and m_bShowContent.
 * PrepareDrawData and ReleaseDrawData tie a node to a DrawData slot in the shared MeshUIJobManager
 * through m_iDrawDataIdx. Init must have filled the static manager references before a held slot
 * can be released.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

namespace HUDUber
{
    public class Graphic
    {
        public string m_kNodeName = "";
        [UnityEngine.HeaderAttribute ("是否显示当前节点内容")]
        public bool m_bShowContent = true;
        [UnityEngine.HideInInspector]
        [NonSerialized]
        public Graphic m_kParent;
        [HideInInspector]
        public Vector2 m_kPanelSpacePos = Vector2.zero;
        [HideInInspector]
        public Vector2 m_kPanelPos = Vector2.zero;
        [HideInInspector]
        public Vector2 m_kDrawAnchorPos = Vector2.zero;
        [HeaderAttribute ("中心点")]
        public Vector2 m_kPivot = Vector2.zero;
        [HeaderAttribute ("锚点")]
        public Vector2 m_kAnchor = Vector2.zero;
        [HeaderAttribute ("节点激活状态")]
        public bool m_bActive = true;
        [HideInInspector]
        public bool m_bParentChainActive = true;
        [HideInInspector]
        protected float m_fTransparency = 1.0f;
        public Rect m_kRect;
        [HideInInspector]
        public Vector2 m_kScale = Vector2.one;
        /// <summary>
        /// Index of a DrawData slot in MeshUIJobManager; -1 means this node holds no slot.
        /// </summary>
        [HideInInspector]
        public int m_iDrawDataIdx = -1;
        [HideInInspector]
        public int m_iNodeIdx = 0;
        [HideInInspector]
        [NonSerialized]
        public List<Graphic> m_kChilds;
        protected static MeshUIJobManager m_MeshUIJobManagerInst = null;
        protected static MeshUIManager m_MeshUIManagerInst = null;
        protected static MeshUINodePool m_MeshUINodePoolInst = null;
        /// <summary>
        /// Guards Init so that the three cached instances are fetched only once for all Graphic
        /// objects.
        /// </summary>
        protected static bool m_bInited = false;
        [HideInInspector]
        public int m_iRecycleFrame = 0; //记录对象被放到回收池的帧数（0 表示没有被回收)


        public Graphic()
        {
            m_kChilds = new List<Graphic>(32);
        }

        /// <summary>
        /// Static, so the cached managers are shared by every node; calls after the first do
        /// nothing.
        /// </summary>
        public static void Init()
        {
            if (!m_bInited)
            {
                m_bInited = true;
                m_MeshUIJobManagerInst = MeshUIJobManager.Instance;
                m_MeshUIManagerInst = MeshUIManager.Instance;
                m_MeshUINodePoolInst = MeshUINodePool.Instance;
            }
        }
        
        /// <summary>
        /// Parent, children, scale and transparency are not copied. m_iDrawDataIdx is set to -1 so
        /// the copy never points at the source's DrawData slot, and the panel position is cleared
        /// until the next UpdateNodePos.
        /// </summary>
        public virtual void Copy(Graphic graphic)
        {
            m_kRect = graphic.m_kRect;
            m_iNodeIdx = graphic.m_iNodeIdx;
            m_kPivot = graphic.m_kPivot;
            m_kAnchor = graphic.m_kAnchor;
            m_bShowContent = graphic.m_bShowContent;
            m_bActive = graphic.m_bActive;
            m_bParentChainActive = graphic.m_bParentChainActive;
            m_kPanelSpacePos = Vector2.zero;
            m_kNodeName = graphic.m_kNodeName;
            m_iDrawDataIdx = -1;
        }
        
        /// <summary>
        /// Only empties the child list; the removed children keep their m_kParent reference.
        /// </summary>
        public virtual void OnRelease()
        {
            ClearChild();
            m_fTransparency = 1;
        }
        
        public virtual Graphic BuildNew(Panel kPanel)
        {
            return null;
        }
        
        public virtual Vector2 GetSize()
        {
            return m_kRect.size;
        }
        
        public virtual Vector2 GetUnscaledSize()
        {
            return m_kRect.size;
        }
        /// <summary>
        /// 重构布局
        /// </summary>
        public virtual void RebuildLayout()
        {
            // Visits every child, active or not, unlike RebuildSize, which skips inactive
            // subtrees.
            foreach (var child in m_kChilds)
            {
                child.RebuildLayout();
            }
        }
        public virtual void RebuildSize()
        {
            for (int i = 0; i < m_kChilds.Count; i++)
            {
                var child = m_kChilds[i];
                // An inactive child's whole subtree is skipped, since recursion happens only
                // through RebuildSize on the child.
                if (!child.m_bActive)
                    continue;
                child.RebuildSize();
            }
        }
        
        /// <summary>
        /// Uses the virtual GetSize. For example, pivot (0.5,0.5) and size (100,40) give (-50,-20).
        /// </summary>
        public Vector2 GetPivotOffset()
        {
            Vector2 size = GetSize();
            return -m_kPivot * size;
        }
        
        /// <summary>
        /// Trace: parent panel position (200,100), parent pivot (0.5,0.5), parent size (100,40),
        /// child rect position (10,5), anchor (1,1). This gives 10+200-50+100 = 260 and 5+100-20+40
        /// = 125. With child pivot (0,0) the draw anchor is also (260,125).
        /// </summary>
        public virtual Vector2 UpdateNodePos()
        {
            m_kPanelSpacePos = m_kRect.position;
            if (m_kParent != null)
            {
                m_kPanelSpacePos += m_kParent.m_kPanelSpacePos + m_kParent.GetPivotOffset();
                m_kPanelSpacePos += m_kParent.GetSize() * m_kAnchor;
            }
            m_kDrawAnchorPos = m_kPanelSpacePos + GetPivotOffset();
            return m_kDrawAnchorPos;
        }

        public virtual void BuildMesh(MeshBuffer meshBuffer)
        {
            
        }
        /// <summary>
        /// 清除所有子节点
        /// </summary>
        public void ClearChild()
        {
            // Does not clear the children's m_kParent or release their draw data.
            m_kChilds.Clear();
        }

        public void AddChild(Graphic child)
        {
            // Does not set child.m_kParent or child.m_bParentChainActive, and does not reject a
            // child that is already in the list.
            m_kChilds.Add(child);
        }

        public void RemoveChild(Graphic child)
        {
            // List.Remove drops only the first matching entry and leaves the child's m_kParent as
            // it was.
            m_kChilds.Remove(child);
        }

        public virtual void InitJobData()
        {
            
        }
        
        public virtual void SetDrawData()
        {
            
        }
        /// <summary>
        /// 是否渲染，是否异步更新数据
        /// </summary>
        /// <returns></returns>
        public int PrepareDrawData()
        {
            // A slot is set up only while the index is -1, so a held slot is reused on later
            // calls. The base InitJobData and SetDrawData are empty, so the index changes only if
            // an override assigns it.
            if (NeedDraw())
            {
                //Dirty的时候如果未生成任务则生成
                if (m_iDrawDataIdx == -1)
                {
                    InitJobData();
                    SetDrawData();
                }
            }
            else
            {
                ReleaseDrawData();
            }

            return m_iDrawDataIdx;
        }
        /// <summary>
        /// 释放绘制数据
        /// </summary>
        public void ReleaseDrawData()
        {
            // Resetting to -1 right after handing the index back keeps a second call from queuing
            // the same slot twice.
            if (m_iDrawDataIdx != -1)
            {
                m_MeshUIJobManagerInst.ReleaseDrawData(m_iDrawDataIdx);
                m_iDrawDataIdx = -1;
            }
        }
        /// <summary>
        /// 是否允许绘制
        /// </summary>
        /// <returns></returns>
        public virtual bool NeedDraw()
        {
            // A node draws only if it is active, shows content, and no ancestor is inactive.
            if (!m_bActive)
                return false;
            if (!m_bShowContent)
                return false;
            return m_bParentChainActive;
        }
        
        public void SetTransparency(float fValue)
        {
            m_fTransparency = fValue;
        }
        /// <summary>
        /// 激活状态
        /// </summary>
        /// <param name="bActive"></param>
        /// <returns></returns>
        public virtual bool SetActive(bool bActive)
        {
            // Returns true only on a real change, and only then pushes the new state down the
            // subtree.
            if (m_bActive != bActive)
            {
                m_bActive = bActive;
                _propagateParentChainActive();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recursive. Example: if A is inactive, its child B gets false. B's child C also gets
        /// false even when B is active, because B's own chain flag is already false. The children's
        /// m_bActive is never touched.
        /// </summary>
        void _propagateParentChainActive()
        {
            bool bParentChainActive = m_bActive && m_bParentChainActive;
            for (int i = 0; i < m_kChilds.Count; ++i)
            {
                var child = m_kChilds[i];
                child.m_bParentChainActive = bParentChainActive;
                child._propagateParentChainActive();
            }
        }
        
        /// <summary>
        /// 刷新图片
        /// </summary>
        /// <param name="kSprite"></param>
        /// <param name="sSpriteName"></param>
        public virtual void SetImage(Sprite kSprite, string sSpriteName)
        {
            
        }
        /// <summary>
        /// 播放MeshUI动画
        /// </summary>
        /// <param name="kAnimAName"></param>
        public virtual void PlayMeshUIAnim(string kAnimAName)
        {
        }
        /// <summary>
        /// 停止MeshUI动画
        /// </summary>
        /// <param name="kAnimAName"></param>
        public virtual void StopMeshUIAnim(string kAnimAName)
        {
        }
        /// <summary>
        /// 改变布局
        /// </summary>
        /// <param name="eLayout"></param>
        /// <returns></returns>
        public virtual bool ChangeLayout(Layout.LayoutType eLayout)
        {
            return false;
        }

        public virtual void ChangeHorizontalAlign()
        {
        }
        
        public virtual void ChangeVerticalAlign()
        {
        }
        
        /// <summary>
        /// 修改文本
        /// </summary>
        public virtual bool SetText(string text)
        {
            return false;
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        public virtual void SetColor(Color color)
        {
            
        }
        /// <summary>
        /// 设置文本大小
        /// </summary>
        public virtual bool SetFontSize(int iFontSize)
        {
            return false;
        }

        public virtual bool SetRectWH(int iWidth, int iHeight)
        {
            // Compares truncated widths. A width of 100.7 against iWidth 100 counts as equal, so
            // it returns false and nothing changes.
            if ((int)m_kRect.width != iWidth || (int)m_kRect.height != iHeight)
            {
                m_kRect.width = iWidth;
                m_kRect.height = iHeight;
                return true;
            }
            return false;
        }
        
        public virtual bool SetAnchor(Vector2 kAnchor)
        {
            // Vector2.Equals compares components exactly, so even a tiny difference counts as a
            // change.
            if (!kAnchor.Equals(m_kAnchor))
            {
                m_kAnchor = kAnchor;
                return true;
            }
            return false;
        }

        public virtual bool SetPivot(Vector2 kPivot)
        {
            if (!kPivot.Equals(m_kPivot))
            {
                m_kPivot = kPivot;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Always assigns and returns true, with no change check.
        /// </summary>
        public bool SetRectXY(float iPosX, float iPosY)
        {
            m_kRect.x = iPosX;
            m_kRect.y = iPosY;
            return true;
        }

        public virtual void SetContentShowState(bool bState)
        {
            // Affects only this node's NeedDraw; children's flags are left as they are.
            m_bShowContent = bState;
        }
    }
}
