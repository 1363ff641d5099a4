/*
 * Base for packing tree nodes: each node owns a RectInt of atlas space, CheckPack returns the node
 * that took a requested size, Free finds such a node again, and Release returns nodes to their
 * pools. CanMerge is the flag subclasses set when a node itself holds a packed rect.
 */
using UnityEngine;

namespace DynamicAtlas
{
    public abstract class MaxRectsBinPack
    {
        public abstract MaxRectsBinPack CheckPack(int width, int height);

        public abstract bool Free(MaxRectsBinPack pack);

        public abstract void Release(bool recursive = false);

        public RectInt Rect { get; protected set; }

        public void SetRect(RectInt rect)
        {
            this.Rect = rect;
        }

        public virtual void ResizeChildren()
        {
        }

        public bool CanMerge { get; protected set; }

        public virtual void CanMergeCheck()
        {
            CanMerge = false;
        }

        public MaxRectsBinPack(int x, int y, int w, int h)
        {
            this.Rect = new RectInt(x, y, w, h);
        }

        // 检查给定矩形是否完全位于当前节点内
        public bool ContainsRect(RectInt rect)
        {
            // Edges are inclusive, so a rect equal to this node's rect counts as contained; Free
            // uses this to skip subtrees that cannot hold the node.
            return Rect.x <= rect.x && Rect.y <= rect.y && Rect.xMax >= rect.xMax && Rect.yMax >= rect.yMax;
        }
    }
}
