/*
 * Column node, the counterpart of MaxRectsFreeBinPack with the axes swapped. It takes a
 * full-height strip and cuts MaxRectsFreeBinPack cells from it side by side in order of increasing
 * x. Placement, freeing, pooling and release follow the same rules as in its partner, with width
 * and height exchanged. Unlike the row node, its children are not sorted, so they are tried in the
 * order they were cut.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    public class MaxRectsFreeBinPack2 : MaxRectsBinPack
    {
        /// <summary>
        /// Cells cut from this strip in creation order; null until the first split.
        /// </summary>
        List<MaxRectsFreeBinPack> childList = null;

        /// <summary>
        /// A pool separate from the row nodes' pool; Create reuses the most recently released node
        /// first.
        /// </summary>
        static LinkedList<MaxRectsFreeBinPack2> s_FreeMaxRectsFreeBinPack2 = new LinkedList<MaxRectsFreeBinPack2>();
        

        public static MaxRectsFreeBinPack2 Create(int x, int y, int w, int h)
        {
            if (s_FreeMaxRectsFreeBinPack2.Count > 0)
            {
                var maxRectsFreeBinPack2 = s_FreeMaxRectsFreeBinPack2.First.Value;
                maxRectsFreeBinPack2.Rect = new RectInt(x, y, w, h);
                s_FreeMaxRectsFreeBinPack2.RemoveFirst();
                return maxRectsFreeBinPack2;
            }
            return new MaxRectsFreeBinPack2(x, y, w, h);
        }

        public static void Free(MaxRectsFreeBinPack2 maxRectsFreeBinPack2)
        {
            s_FreeMaxRectsFreeBinPack2.AddFirst(maxRectsFreeBinPack2);
        }

        public override void ResizeChildren()
        {
            if (childList != null)
            {
                foreach (var child in childList)
                {
                    // Stretches every cell to this strip's height through UpdateRect, keeping x, y
                    // and width.
                    child.UpdateRect(new RectInt(child.Rect.x, child.Rect.y, child.Rect.width, Rect.height));
                }
            }
        }

        public override void Release(bool recursive = false)
        {
            // Resolves to the static pool Free because the argument type matches it exactly.
            Free(this);
            if (recursive && childList != null)
            {
                foreach (var child in childList)
                {
                    child.Release(true);
                }
            }
            CanMergeCheck();
        }

        // 剩余未被子节点占用的宽度
        int FreeWidth
        {
            get
            {
                if (CanMerge)
                {
                    return 0;
                }
                if (childList == null)
                {
                    return Rect.width;
                }
                // Cells sit next to each other from the left; e.g. a 256-wide strip holding cells
                // 64 and 32 wide leaves 160.
                int width = Rect.width;
                foreach (var child in childList)
                {
                    width -= child.Rect.width;
                }
                return width;
            }
        }

        public MaxRectsFreeBinPack2(int x, int y, int w, int h) : base(x, y, w, h) 
        {
        }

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
            if (CanMerge)
            {
                return null;
            }

            // Cells span the strip's full height, so a taller rect cannot fit in any of them.
            if (height > Rect.height)
            {
                return null;
            }

            if (childList == null)
            {
                if (Rect.width == width && Rect.height == height)
                {
                    CanMerge = true;
                    return this;
                }
            }

            if (childList == null)
            {

                childList = new List<MaxRectsFreeBinPack>();
            } else
            {
                // Earlier cells may have been freed, so they are tried before more width is used.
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
            if (width > FreeWidth)
            {
                return null;
            }

            // 分裂
            var newChild = MaxRectsFreeBinPack.Create(Rect.x + Rect.width - FreeWidth, Rect.y, width, Rect.height);
            // For a 256-wide strip with one 64-wide cell, FreeWidth is 192, so the new cell starts
            // at Rect.x + 64 with the request's width and the strip's full height.
            childList.Add(newChild);
            // The cell is an exact fit when the strip is as tall as the request; otherwise the
            // cell cuts a strip of its own and the recursion goes one level deeper.
            return newChild.CheckPack(width, height);
        }

        public override bool Free(MaxRectsBinPack pack)
        {
            // Same pruning as in the row node: only subtrees whose rect encloses the placed rect
            // are searched.
            if (!ContainsRect(pack.Rect))
            {
                return false;
            }
            // Clears only this node's mark; the node stays in childList, so a later exact-size
            // request can reuse it.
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
