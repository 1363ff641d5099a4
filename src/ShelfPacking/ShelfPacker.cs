/*
 * Packs rectangles into a fixed-size bin by keeping a list of free rectangles that may overlap one
 * another. Each placement takes the leftmost free rect that fits, cuts every free rect it overlaps
 * into up to four strips, and drops strips that lie inside other strips. Callers queue sizes with
 * Add, place them with Pack, and read results by index through GetPackedRect and GetPackedId.
 * usedWidth and usedHeight track the far edges of everything placed, and Reset empties the bin so
 * it can be reused. PackerRect and PackerItem objects are recycled through pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ShelfPacking
{
    /// <summary>
    /// XMax and YMax are exclusive far edges computed when the rect is set. Assigning X, Y, Width
    /// or Height directly afterwards does not update them.
    /// </summary>
    public class PackerRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int XMax;
        public int YMax;
        public int Id;
        public PackerRect(int x = 0, int y = 0, int width = 0, int height = 0)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            XMax = x + width;
            YMax = y + height;
        }
        public Rect ToRect()
        {
            return new Rect(X, Y, Width, Height);
        }
        public RectInt ToRectInt()
        {
            return new RectInt(X, Y, Width, Height);
        }
    }
    public class ShelfPacker
    {
        public static readonly string Version = "1.3.0";
        private int binWidth;
        private int binHeight;
        private int usedWidth;
        private int usedHeight;
        /// <summary>
        /// A zero-size sentinel at (width + 1, height + 1). Its X lies past every free rect's X, so
        /// the first fitting candidate in FindFreeRect always beats it.
        /// </summary>
        private PackerRect outsideRect;
        public int PackedCount { get { return packedRects.Count; } }
        public int UsedWidth { get { return usedWidth; } }
        public int UsedHeight { get { return usedHeight; } }
        public int Padding { get { return padding; } }
        /// <summary>
        /// Reset overwrites this initializer, so padding is whatever value the constructor
        /// received, which is 0 by default.
        /// </summary>
        private int padding = 8;
        private List<PackerItem> queuedItems = new List<PackerItem>();
        private List<PackerRect> packedRects = new List<PackerRect>();
        private List<PackerRect> freeRects = new List<PackerRect>();
        /// <summary>
        /// Scratch list for the strips made by one placement; Pack moves them into freeRects after
        /// each split.
        /// </summary>
        private List<PackerRect> newFreeRects = new List<PackerRect>();
        private List<PackerItem> itemPool = new List<PackerItem>();
        private List<PackerRect> rectPool = new List<PackerRect>();
        public ShelfPacker(int width, int height, int padding = 0)
        {
            Reset(width, height, padding);
        }
        public void Reset(int width, int height, int padding = 0)
        {
            // Old packed and free rects and queued items go back to the pools, where they may be
            // handed out again. Results are read through GetPackedRect, which copies into an
            // object the caller owns.
            outsideRect = new PackerRect(width + 1, height + 1);
            while (packedRects.Count > 0) ReleaseRect(packedRects.Pop());
            while (freeRects.Count > 0) ReleaseRect(freeRects.Pop());
            binWidth = width;
            binHeight = height;
            usedWidth = 0;
            usedHeight = 0;
            freeRects.Add(AllocRect(0, 0, binWidth, binHeight)); // frame at 0, 0
            while (queuedItems.Count > 0) ReleaseItem(queuedItems.Pop());
            this.padding = padding;
        }
        /// <summary>
        /// Copies only X, Y, Width and Height, so output's XMax, YMax and Id keep their old values.
        /// </summary>
        public PackerRect GetPackedRect(int index, PackerRect output)
        {
            PackerRect packed = packedRects[index];
            output.X = packed.X;
            output.Y = packed.Y;
            output.Width = packed.Width;
            output.Height = packed.Height;
            return output;
        }
        public int GetPackedId(int index)
        {
            return packedRects[index].Id;
        }
        /// <summary>
        /// Only queues the item; nothing is placed until Pack runs.
        /// </summary>
        public void Add(int width, int height, int id)
        {
            queuedItems.Add(AllocItem(width, height, id));
        }
        public int Pack(bool sort = true)
        {
            // Sorting by ascending width and popping from the end places the widest items first.
            // With sort set to false, the item added last is placed first.
            if (sort) queuedItems.Sort((PackerItem left, PackerItem right) => { return left.Width.CompareTo(right.Width); });
            while (queuedItems.Count > 0)
            {
                PackerItem item = queuedItems.Pop();
                int width = item.Width;
                int height = item.Height;
                int freeIndex = FindFreeRect(width, height);
                // An item with no fitting free rect is dropped without an error. The returned
                // count also includes rects packed by earlier calls since Reset.
                if (freeIndex >= 0)
                {
                    PackerRect freeRect = freeRects[freeIndex];
                    PackerRect placed = AllocRect(freeRect.X, freeRect.Y, width, height);
                    placed.Id = item.Id;
                    // All free rects that the placement overlaps are replaced before the new
                    // strips join freeRects, so the strips are never split against the rect just
                    // placed.
                    SplitFreeRects(placed, freeRects, newFreeRects);
                    while (newFreeRects.Count > 0) freeRects.Add(newFreeRects.Pop());
                    packedRects.Add(placed);
                    if (placed.XMax > usedWidth) usedWidth = placed.XMax;
                    if (placed.YMax > usedHeight) usedHeight = placed.YMax;
                }
                ReleaseItem(item);
            }
            return PackedCount;
        }
        /// <summary>
        /// Removes each rect that lies inside another one by swapping in the last element. Of two
        /// identical rects, the one at the higher index is removed, and the other then survives
        /// because its twin is gone.
        /// </summary>
        private void PruneContained(List<PackerRect> rects)
        {
            for (int i = rects.Count - 1; i >= 0; i--)
            {
                var rect = rects[i];
                for (int j = rects.Count - 1; j >= 0; j--)
                {
                    if (i == j) continue;
                    var other = rects[j];
                    if (rect.X >= other.X && rect.Y >= other.Y && rect.XMax <= other.XMax && rect.YMax <= other.YMax)
                    {
                        ReleaseRect(rect);
                        var last = rects.Pop();
                        // The swapped-in rect came from a higher index that the backward loop
                        // already checked.
                        if (i < rects.Count) rects[i] = last;
                        break;
                    }
                }
            }
        }
        private void SplitFreeRects(PackerRect placed, List<PackerRect> free, List<PackerRect> output)
        {
            int left = placed.X;
            int bottom = placed.Y;
            // Right and top reach 1 past the padded far edge, so a free rect that starts exactly
            // at placed.XMax + padding still counts as overlapping and gets split.
            int right = placed.XMax + 1 + padding;
            int top = placed.YMax + 1 + padding;
            PackerRect padded = null;
            // With no padding, the placed rect is used directly. Otherwise a padded copy is
            // allocated only when the first overlap is found, and it is released at the end.
            if (padding == 0)
            {
                padded = placed;
            }
            for (int k = free.Count - 1; k >= 0; k--)
            {
                PackerRect freeRect = free[k];
                if (left >= freeRect.XMax || right <= freeRect.X || bottom >= freeRect.YMax || top <= freeRect.Y) continue;
                if (padded == null)
                {
                    padded = AllocRect(placed.X, placed.Y, placed.Width + padding, placed.Height + padding);
                }
                SplitFreeRect(padded, freeRect, output);
                // Removal swaps in the last element, and because k counts down, that element has
                // already been visited.
                PackerRect last = free.Pop();
                if (k < free.Count) free[k] = last;
            }
            if (padded != null && padded != placed) ReleaseRect(padded);
            // Pruning compares the new strips only with each other, not with the free rects that
            // remain.
            PruneContained(output);
        }
        /// <summary>
        /// Each strip spans the full height (right and left) or the full width (top and bottom) of
        /// free, so strips overlap. For example, free (0,0,100,100) and used (0,0,30,20) give a
        /// right strip (30,0,70,100) and a top strip (0,20,100,80).
        /// </summary>
        private void SplitFreeRect(PackerRect used, PackerRect free, List<PackerRect> output)
        {
            int count = 0;
            int rightSpace = free.XMax - used.XMax;
            if (rightSpace > 0)
            {
                output.Add(AllocRect(used.XMax, free.Y, rightSpace, free.Height));
                count++;
            }
            int leftSpace = used.X - free.X;
            if (leftSpace > 0)
            {
                output.Add(AllocRect(free.X, free.Y, leftSpace, free.Height));
                count++;
            }
            int topSpace = free.YMax - used.YMax;
            if (topSpace > 0)
            {
                output.Add(AllocRect(free.X, used.YMax, free.Width, topSpace));
                count++;
            }
            int bottomSpace = used.Y - free.Y;
            if (bottomSpace > 0)
            {
                output.Add(AllocRect(free.X, free.Y, free.Width, bottomSpace));
                count++;
            }
            if (count == 0 && (used.Width < free.Width || used.Height < free.Height))
            {
                output.Add(free);
                return;
            }
            // Free goes back to the pool, and the caller removes it from its list immediately
            // afterwards.
            ReleaseRect(free);
        }
        /// <summary>
        /// Picks the fitting free rect with the smallest X, scanning from the end of the list. On
        /// equal X the rect met first, at the higher index, is kept. Returns -1 when nothing fits.
        /// </summary>
        private int FindFreeRect(int width, int height)
        {
            PackerRect best = outsideRect;
            int bestIndex = -1;
            int paddedWidth = width + padding;
            int paddedHeight = height + padding;
            for (int i = freeRects.Count - 1; i >= 0; i--)
            {
                PackerRect freeRect = freeRects[i];
                // A free rect with X below usedWidth or Y below usedHeight must hold the padded
                // size, while one beyond both used edges only needs the bare size.
                if (freeRect.X < usedWidth || freeRect.Y < usedHeight)
                {
                    if (freeRect.X >= best.X) continue;
                    if (paddedWidth > freeRect.Width || paddedHeight > freeRect.Height) continue;
                    bestIndex = i;
                    // Stops early on a snug fit: either the width matches exactly in a rect no
                    // wider than tall that ends before the bin's right edge, or the height matches
                    // exactly in a rect no taller than wide. Such a rect is taken even when one
                    // further left would also fit.
                    if ((paddedWidth == freeRect.Width && freeRect.Width <= freeRect.Height && freeRect.XMax < binWidth) || (paddedHeight == freeRect.Height && freeRect.Height <= freeRect.Width)) break;
                    best = freeRect;
                }
                else
                {
                    if (freeRect.X >= best.X) continue;
                    if (width > freeRect.Width || height > freeRect.Height) continue;
                    bestIndex = i;
                    if ((width == freeRect.Width && freeRect.Width <= freeRect.Height && freeRect.XMax < binWidth) || (height == freeRect.Height && freeRect.Height <= freeRect.Width)) break;
                    best = freeRect;
                }
            }
            return bestIndex;
        }
        /// <summary>
        /// A pooled rect keeps its previous Id; Pack sets Id on each placed rect right after
        /// allocating it.
        /// </summary>
        private PackerRect AllocRect(int x, int y, int width, int height)
        {
            if (rectPool.Count > 0)
            {
                PackerRect rect = rectPool.Pop();
                rect.X = x;
                rect.Y = y;
                rect.Width = width;
                rect.Height = height;
                rect.XMax = x + width;
                rect.YMax = y + height;
                return rect;
            }
            else
            {
                return new PackerRect(x, y, width, height);
            }
        }
        /// <summary>
        /// A released rect must not be used again by the caller, because AllocRect may hand it out
        /// for a new purpose.
        /// </summary>
        private void ReleaseRect(PackerRect rect)
        {
            rectPool.Add(rect);
        }
        private PackerItem AllocItem(int width, int height, int id)
        {
            if (itemPool.Count > 0)
            {
                PackerItem item = itemPool.Pop();
                item.Width = width;
                item.Height = height;
                item.Id = id;
                return item;
            }
            else
            {
                return new PackerItem(width, height, id);
            }
        }
        private void ReleaseItem(PackerItem item)
        {
            itemPool.Add(item);
        }
    }
    internal static class ListExtensions
    {
        /// <summary>
        /// Throws on an empty list, and each call in this file runs only on a list known to be
        /// non-empty.
        /// </summary>
        public static T Pop<T>(this List<T> list)
        {
            int lastIndex = list.Count - 1;
            T last = list[lastIndex];
            list.RemoveAt(lastIndex);
            return last;
        }
    }
    public class PackerItem
    {
        public int Width;
        public int Height;
        public int Id;
        public PackerItem(int width, int height, int id)
        {
            Width = width;
            Height = height;
            Id = id;
        }
    }
}
