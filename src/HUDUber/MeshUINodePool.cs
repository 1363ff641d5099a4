/*
 * Recycles Text, Image, Panel and Layout nodes in one queue per type. ReleaseNode queues a node by
 * its runtime type and stamps it with the current frame count; the Get methods take the oldest
 * queued node or allocate a new one. LateUpdateEveryThreeFrame advances the frame count and drops
 * nodes that have waited longer than the expiry from the head of each queue. Init must run before
 * any release or get, because the queues are null until then and again after UnInit.
 */
using System.Collections.Generic;
using UnityEngine;
using HappyEngine.Base;

namespace HUDUber
{
    /// <summary>
    /// mesh ui 节点内存池管理
    /// </summary>
    public class MeshUINodePool : SingletonMonoBehaviour<MeshUINodePool>
    {
        public Queue<Text> m_kTextPool;
        public Queue<Image> m_kImagePool;
        public Queue<Panel> m_kPanelPool;
        public Queue<Layout> m_kLayoutPool;

        /// <summary>
        /// Advanced by 3 in LateUpdateEveryThreeFrame; recycle stamps and expiry compare against
        /// it.
        /// </summary>
        public int m_iCurFrame;
        public const int ExpireFrame = 600;

        public bool m_bInitialized;

        public void Init()
        {
            m_kTextPool = new Queue<Text>(128);
            m_kImagePool = new Queue<Image>(512);
            m_kPanelPool = new Queue<Panel>(128);
            m_kLayoutPool = new Queue<Layout>(128);
            m_bInitialized = true;
        }

        public void UnInit()
        {
            m_kTextPool.Clear();
            m_kImagePool.Clear();
            m_kPanelPool.Clear();
            m_kLayoutPool.Clear();
            m_kTextPool = null;
            m_kImagePool = null;
            m_kPanelPool = null;
            m_kLayoutPool = null;
            m_bInitialized = false;
        }

        public void ReleaseNode(Graphic kNode)
        {
            // A node of any other runtime type is not queued but still gets a recycle stamp.
            switch (kNode)
            {
                case Text kText:
                    m_kTextPool.Enqueue(kText);
                    break;
                case Image kImage:
                    m_kImagePool.Enqueue(kImage);
                    break;
                case Panel kPanel:
                    m_kPanelPool.Enqueue(kPanel);
                    break;
                case Layout kLayout:
                    m_kLayoutPool.Enqueue(kLayout);
                    break;
            }
            // Queue order equals recycle order and the counter only grows, so stamps rise from
            // head to tail, which TryTrimPool relies on.
            kNode.m_iRecycleFrame = m_iCurFrame;
        }

        public Graphic GetNode(GraphicType eNodeType)
        {
            // A type that matches no case returns null.
            Graphic kNode = null;
            switch (eNodeType)
            {
                case GraphicType.Text:
                    kNode = GetText();
                    break;
                case GraphicType.Image:
                    kNode = GetImage();
                    break;
                case GraphicType.Panel:
                    kNode = GetPanel();
                    break;
                case GraphicType.Layout:
                    kNode = GetLayout();
                    break;
            }
            return kNode;
        }

        public static int m_iPreFrame = 0;
        public Image GetImage()
        {
            Image kImage;
            // Queued nodes come back as they were released; resetting their state is up to the
            // caller.
            if (m_kImagePool.Count > 0)
            {
                kImage = m_kImagePool.Dequeue();
            }
            else
            {
                kImage = new Image();
            }
            return kImage;
        }

        public Panel GetPanel()
        {
            Panel kPanel;
            if (m_kPanelPool.Count > 0)//论坛上说，有效的方式是在一个loop中先创建足够的对象给对象池，避免自己去判断。
            {
                kPanel = m_kPanelPool.Dequeue();
            }
            else
            {
                kPanel = new Panel();
            }
            return kPanel;
        }


        public Layout GetLayout()
        {
            Layout kLayout;
            if (m_kLayoutPool.Count > 0)//论坛上说，有效的方式是在一个loop中先创建足够的对象给对象池，避免自己去判断。
            {
                kLayout = m_kLayoutPool.Dequeue();
            }
            else
            {
                kLayout = new Layout();
            }
            return kLayout;
        }

        public Text GetText()
        {
            Text kText;
            if (m_kTextPool.Count > 0)//论坛上说，有效的方式是在一个loop中先创建足够的对象给对象池，避免自己去判断。
            {
                kText = m_kTextPool.Dequeue();
            }
            else
            {
                kText = new Text();
            }
            return kText;
        }

        public void LateUpdateEveryThreeFrame()
        {
            // The counter advances even before Init, so stamps keep their spacing once the pool
            // starts.
            m_iCurFrame += 3;
            if (!m_bInitialized)
            {
                return;
            }
            TryTrimPool();
        }

        private bool IsExpired(Graphic kNode)
        {
            // The unsigned cast keeps the elapsed count correct even if the int counter wraps
            // around; e.g. a node stamped at 100 expires once the counter passes 700.
            return (uint)(m_iCurFrame - kNode.m_iRecycleFrame) > 600;
        }

        public void TryTrimPool()
        {
            // Each loop stops at the first node still fresh, since every node behind it was
            // recycled later.
            while (m_kTextPool.Count > 0 && IsExpired(m_kTextPool.Peek()))
                m_kTextPool.Dequeue();

            while (m_kImagePool.Count > 0 && IsExpired(m_kImagePool.Peek()))
                m_kImagePool.Dequeue();

            while (m_kPanelPool.Count > 0 && IsExpired(m_kPanelPool.Peek()))
                m_kPanelPool.Dequeue();

            while (m_kLayoutPool.Count > 0 && IsExpired(m_kLayoutPool.Peek()))
                m_kLayoutPool.Dequeue();

        }
    }
}
