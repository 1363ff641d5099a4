/*
 * Row node of a two-level split tree. It stacks full-width MaxRectsFreeBinPack2 strips in order of
 * increasing y, and each strip lines up MaxRectsFreeBinPack cells side by side, so the two classes
 * recurse into each other. A node whose rect equals the requested size is marked with CanMerge and
 * returned as the placement. Nodes come from and go back to a static pool through Create and
 * Release. Free clears the mark on a placed node so its space can be packed again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    public class MaxRectsFreeBinPack : MaxRectsBinPack
    {
        /// <summary>
        /// Strips cut from this node; null until the first split, and cleared again by
        /// CanMergeCheck.
        /// </summary>
        List<MaxRectsFreeBinPack2> childList = null;

        /// <summary>
        /// Pool shared by every instance of this type; Create takes from the front and Free pushes
        /// to the front.
        /// </summary>
        static LinkedList<MaxRectsFreeBinPack> s_FreeMaxRectsFreeBinPack = new LinkedList<MaxRectsFreeBinPack>();

        public static MaxRectsFreeBinPack Create(int x, int y, int w, int h)
        {
            if (s_FreeMaxRectsFreeBinPack.Count > 0)
            {
                var maxRectsFreeBinPack = s_FreeMaxRectsFreeBinPack.First.Value;
                // Release already reset a pooled node's CanMerge and children, so only the rect
                // needs setting.
                maxRectsFreeBinPack.Rect = new RectInt(x, y, w, h);
                s_FreeMaxRectsFreeBinPack.RemoveFirst();
                return maxRectsFreeBinPack;
            }
            return new MaxRectsFreeBinPack(x, y, w, h);
        }

        public static void Free(MaxRectsFreeBinPack maxRectsFreeBinPack)
        {
            s_FreeMaxRectsFreeBinPack.AddFirst(maxRectsFreeBinPack);
        }

        public void UpdateRect(RectInt rect)
        {
            SetRect(rect);
        }

        /// <summary>
        /// Stretches every strip to this node's width, keeping each strip's position and height.
        /// </summary>
        public override void ResizeChildren()
        {
            if (childList != null)
            {
                foreach (var child in childList)
                {
                    child.SetRect(new RectInt(child.Rect.x, child.Rect.y, Rect.width, child.Rect.height));
                }
            }
        }

        public override void Release(bool recursive = false)
        {
            // The argument is exactly MaxRectsFreeBinPack, so this resolves to the static pool
            // Free, not the override.
            Free(this);
            // Children are released before CanMergeCheck empties childList; in the other order the
            // loop would find no children.
            if (recursive && childList != null)
            {
                foreach (var child in childList)
                {
                    child.Release(true);
                }
            }
            CanMergeCheck();
        }

        // 剩余未被子节点占用的高度
        int FreeHeight
        {
            get
            {
                // A node that holds a rect has no free height at all.
                if (CanMerge)
                {
                    return 0;
                }
                if (childList == null)
                {
                    return Rect.height;
                }
                // Strips are cut one after another along y, so free height is the total minus
                // their heights; e.g. 256 high with strips of 32 and 64 leaves 160.
                int height = Rect.height;
                foreach (var child in childList)
                {
                    height -= child.Rect.height;
                }
                return height;
            }
        }

        public MaxRectsFreeBinPack(int x, int y, int w, int h) : base(x, y, w, h) { }

        public override void CanMergeCheck()
        {
            base.CanMergeCheck();
            childList?.Clear();
            childList = null;
        }

        /// <summary>
        /// 尝试打包rect，打包成功返回当前节点，否则尝试通过分割产生子节点，让子节点打包，打包成功则返回该子节点，打包失败则返回null
        /// </summary>
        public override MaxRectsBinPack CheckPack(int width, int height)
        {
            // This node already holds a rect, so nothing more fits here.
            if (CanMerge)
            {
                return null;
            }

            // Strips span the full width, so a wider rect cannot fit anywhere inside this node.
            if (width > Rect.width)
            {
                return null;
            }
            
            if (childList == null)
            {
                // Exact fit on an unsplit node: the node itself becomes the placement.
                if (Rect.width == width && Rect.height == height)
                {
                    CanMerge = true;
                    return this;
                }
            }

            if (childList == null)
            {

                childList = new List<MaxRectsFreeBinPack2>();
            } else
            {
                // Existing strips get the first try, shortest first because of the sort below,
                // before any new strip is cut.
                foreach (var child in childList)
                {
                    var s = child.CheckPack(width, height);
                    if (s != null)
                    {
                        return s;
                    }
                }
            }

            // 当前节点无法存放rect， 不要分割了，分割也白搭
            if (height > FreeHeight)
            {
                return null;
            }

            // 分裂
            var newChild = MaxRectsFreeBinPack2.Create(Rect.x, Rect.y + Rect.height - FreeHeight, Rect.width, height);
            // Worked case: a 256x256 root asked for 64x32 cuts a 256x32 strip at its own y. That
            // strip's CheckPack then cuts a 64x32 cell and marks it as the placement.
            childList.Add(newChild);
            // Keeps strips ordered by height so the loop above tries the shortest ones first;
            // strip positions are not changed.
            childList.Sort((r0, r1) => r0.Rect.height.CompareTo(r1.Rect.height));
            // The new strip is exactly as tall as the request and at least as wide, so this call
            // places the rect inside it.
            return newChild.CheckPack(width, height);
        }

        public override bool Free(MaxRectsBinPack pack)
        {
            // Containment prunes the search: a subtree whose rect does not enclose the placed rect
            // cannot contain its node.
            if (!ContainsRect(pack.Rect))
            {
                return false;
            }
            // Reference equality, so only the exact node CheckPack returned is cleared. That node
            // keeps its place in the tree and can be packed again.
            if (CanMerge && this == pack)
            {
                CanMerge = false;
                return true;
            }
            if (childList != null)
            {
                foreach (var child in childList)
                {
                    if (child.Free(pack))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
