/*
 * Keeps the integer rectangles placed in a texture atlas, one per caller index, and leaves the
 * packing itself to subclasses. Build asks LayoutAll for a complete layout and replaces every
 * stored rect and the atlas size only when it succeeds. Add and Remove ask LayoutAdd and
 * LayoutRemove for a single change and apply it to the list. ShelfAtlasLayout builds its full
 * layout through m_kPacker. NodeAtlasLayout keeps a tree of packer nodes, one per index, so it can
 * also add and free single rects. Width and Height hold the size reported by the last layout that
 * changed it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DynamicAtlas;

namespace AtlasLayout
{
    public abstract class AtlasLayoutBase
    {
        /// <summary>
        /// One rect per caller index. Add may insert in the middle, which shifts the indices of all
        /// later rects up by one.
        /// </summary>
        protected List<RectInt> placedRects;
        int width;
        int height;
        DynamicAtlas.ATLAS_SIZE initialSize;
        DynamicAtlas.ATLAS_SIZE maxSize;
        int padding;
        public int Width { get { return width; } private set { width = value; } }
        public int Height { get { return height; } private set { height = value; } }
        public int Count { get { return placedRects.Count; } }
        public DynamicAtlas.ATLAS_SIZE InitialSize { get { return initialSize; } set { initialSize = value; } }
        public DynamicAtlas.ATLAS_SIZE MaxSize { get { return maxSize; } set { maxSize = value; } }
        public int Padding { get { return padding; } set { padding = value; } }
        protected abstract PackResult? LayoutAll(IReadOnlyList<Vector2Int> sizes);
        protected abstract InsertResult? LayoutAdd(Vector2Int size);
        /// <summary>
        /// The enum values are cast to int and used as pixel side lengths, so the atlas starts as a
        /// square of InitialSize.
        /// </summary>
        public AtlasLayoutBase()
        {
            Padding = 1;
            InitialSize = DynamicAtlas.ATLAS_SIZE.SIZE_256;
            MaxSize = DynamicAtlas.ATLAS_SIZE.SIZE_4096;
            SetSize((int)InitialSize, (int)InitialSize);
            placedRects = new List<RectInt>();
        }
        /// <summary>
        /// Returns null rather than throwing for an index outside 0 to Count - 1.
        /// </summary>
        public RectInt? GetRect(int index)
        {
            if (index >= 0 && index < Count)
            {
                return placedRects[index];
            }
            return null;
        }
        /// <summary>
        /// If the layout fails, the stored rects and size stay as they were, so the previous layout
        /// remains usable. If it succeeds, the rects are copied in the order the layout returned
        /// them.
        /// </summary>
        public bool Build(IReadOnlyList<Vector2Int> sizes)
        {
            var result = LayoutAll(sizes);

            if (result.HasValue)
            {
                placedRects.Clear();
                for (int i = 0, n = result.Value.Rects.Count; i < n; i++)
                {
                    placedRects.Add(result.Value.Rects[i]);
                }
                SetSize(result.Value.Width, result.Value.Height);
                return true;
            }

            return false;
        }
        void SetSize(int width, int height)
        {
            if (Width != width || Height != height)
            {
                Width = width;
                Height = height;
            }
        }
        /// <summary>
        /// Returns the index the new rect was stored at, or -1 when the layout could not place it.
        /// </summary>
        public int Add(Vector2Int size)
        {
            var result = LayoutAdd(size);

            if (result.HasValue)
            {
                // A layout that moved rects placed earlier is refused with
                // NotImplementedException, because existing indices would no longer point at the
                // right rects.
                if (result.Value.Rects != null)
                {
                    throw new NotImplementedException("添加时发生重排，暂不支持重映射");
                }
                // In both branches a negative Index appends and returns Count - 1, while a
                // non-negative one inserts at that slot. Any size change is applied first, so
                // Width and Height already cover the new rect.
                if (result.Value.Size.HasValue)
                {
                    SetSize(result.Value.Size.Value.x, result.Value.Size.Value.y);

                    if (result.Value.Index >= 0)
                    {
                        placedRects.Insert(result.Value.Index, result.Value.Rect);
                        return result.Value.Index;
                    }
                    else
                    {
                        placedRects.Add(result.Value.Rect);
                        return placedRects.Count - 1;
                    }
                }
                else
                {
                    if (result.Value.Index >= 0)
                    {
                        placedRects.Insert(result.Value.Index, result.Value.Rect);
                        return result.Value.Index;
                    }
                    else
                    {
                        placedRects.Add(result.Value.Rect);
                        return placedRects.Count - 1;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// The base LayoutRemove returns null, so Remove returns false and removes nothing unless a
        /// subclass overrides it. The slot keeps its index (callers hold indices) and its space goes
        /// back to the layout.
        /// </summary>
        public bool Remove(int index)
        {
            if (index >= 0 && index < placedRects.Count)
            {
                var result = LayoutRemove(index);
                if (result.HasValue)
                {
                    if (result.Value.Rects != null)
                    {
                        throw new NotImplementedException("删除时发生重排，暂不支持重映射");
                    }
                    if (result.Value.Size.HasValue)
                    {
                        SetSize(result.Value.Size.Value.x, result.Value.Size.Value.y);
                    }
                    return true;
                }
            }
            return false;
        }
        protected virtual RepackResult? LayoutRemove(int index)
        {
            return null;
        }
        /// <summary>
        /// Only the stored rects are dropped; Width, Height and any packer state held by a subclass
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            placedRects.Clear();
        }
        /// <summary>
        /// Sets placedRects to null, so Count, GetRect, Build and Add cannot be used afterwards; a
        /// second call does nothing.
        /// </summary>
        public virtual void Release()
        {
            if (placedRects != null)
            {
                placedRects.Clear();
                placedRects = null;
            }
        }
    }
    public partial class ShelfAtlasLayout : AtlasLayoutBase
    {
        public bool Option;
        public ShelfAtlasLayout()
        {
        }
        /// <summary>
        /// Starts from a square of InitialSize and packs into a new packer.
        /// </summary>
        protected override PackResult? LayoutAll(IReadOnlyList<Vector2Int> sizes)
        {
            int count = sizes.Count;
            int width = (int)InitialSize;
            int height = (int)InitialSize;
            // Packed into a new packer; a failed layout puts the current one back, so it still
            // matches the rects that Build keeps.
            var oldPacker = m_kPacker;
            m_kPacker = null;
            // Obf_gGA takes width and height by reference, and the values it leaves in them are
            // the size that PackResult reports.
            if (Obf_gGA(ref width, ref height, sizes))
            {
                var rects = new RectInt[count];
                for (int i = 0; i < count; i++)
                {
                    // Each rect is stored at the slot named by its packed id rather than at i, so
                    // the packer's output order does not have to match the order of sizes.
                    int index = m_kPacker.GetPackedId(i);
                    m_kPacker.GetPackedRect(i, m_kPackedRect);
                    rects[index] = m_kPackedRect.ToRectInt();
                }
                return new PackResult(width, height, rects);
            }
            m_kPacker = oldPacker;
            return null;
        }
        /// <summary>
        /// Drops the packer reference along with the stored rects.
        /// </summary>
        public override void Release()
        {
            base.Release();
            m_kPacker = null;
        }
    }
    /// <summary>
    /// Packs with a tree of packer nodes and keeps the node behind each index, so single rects can
    /// be added and freed later.
    /// </summary>
    public class NodeAtlasLayout : AtlasLayoutBase
    {
        /// <summary>
        /// Every root this layout creates is a MaxRectsFreeBinPack2 when this is true and a
        /// MaxRectsFreeBinPack when it is false.
        /// </summary>
        bool columnMode;
        MaxRectsBinPack root;
        // The node that holds each placed rect, by index; null once removed.
        List<MaxRectsBinPack> nodes = new List<MaxRectsBinPack>();
        public NodeAtlasLayout(bool colOrRow)
        {
            columnMode = colOrRow;
        }
        protected override PackResult? LayoutAll(IReadOnlyList<Vector2Int> sizes)
        {
            // The current root and nodes are set aside, so a failed layout leaves them to match
            // the rects that Build keeps.
            var oldRoot = root;
            var oldNodes = nodes;
            root = null;
            nodes = new List<MaxRectsBinPack>();
            var rects = LayoutRecursive((int)InitialSize, (int)InitialSize, sizes);
            if (rects != null)
            {
                if (oldRoot != null) oldRoot.Release(true);
                // On success the old tree is released. The reported size is that of the final
                // root, which may be larger than InitialSize after growth.
                return new PackResult(root.Rect.width, root.Rect.height, rects);
            }
            if (root != null) root.Release(true);
            root = oldRoot;
            nodes = oldNodes;
            return null;
        }
        /// <summary>
        /// Packs every size into a fresh root of width by height. At the first size that does not
        /// fit, it grows the atlas and starts again from the first size, so all earlier placements
        /// are redone. A square doubles its width and any other shape doubles its height, for
        /// example 512x512 to 1024x512 to 1024x1024. Null is returned once either side would go
        /// past MaxSize.
        /// </summary>
        RectInt[] LayoutRecursive(int width, int height, IReadOnlyList<Vector2Int> sizes)
        {
            // Releases the root of the previous, failed attempt before a new one is built.
            if (root != null) root.Release(true);
            int count = sizes.Count;
            nodes.Clear();
            if (columnMode) root = MaxRectsFreeBinPack2.Create(0, 0, width, height);
            else root = MaxRectsFreeBinPack.Create(0, 0, width, height);
            var rects = new RectInt[count];
            for (int i = 0; i < count; i++)
            {
                // Space is requested with Padding added on each axis, but the stored rect keeps
                // the unpadded size. The padding therefore stays as a gap past the rect's x and y
                // maximum.
                var packerRect = root.CheckPack(sizes[i].x + Padding, sizes[i].y + Padding);

                if (packerRect == null)
                {
                    if (width == height)
                    {
                        width *= 2;
                    }
                    else
                    {
                        height *= 2;
                    }

                    int maxSize = (int)MaxSize;

                    if (width <= maxSize && height <= maxSize)
                    {
                        return LayoutRecursive(width, height, sizes);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Added in the same order as sizes, so nodes[i] is the node for rect i.
                    nodes.Add(packerRect);
                    rects[i] = new RectInt(
                        packerRect.Rect.x,
                        packerRect.Rect.y,
                        sizes[i].x,
                        sizes[i].y);
                }
            }
            return rects;
        }
        /// <summary>
        /// Creates a root of InitialSize on first use, then grows from the current Width and
        /// Height.
        /// </summary>
        protected override InsertResult? LayoutAdd(Vector2Int size)
        {
            if (root == null)
            {
                if (columnMode) root = MaxRectsFreeBinPack2.Create(0, 0, (int)InitialSize, (int)InitialSize);
                else root = MaxRectsFreeBinPack.Create(0, 0, (int)InitialSize, (int)InitialSize);
            }
            bool expanded = false;
            return TryAdd(Width, Height, size, ref expanded);
        }
        /// <summary>
        /// Unlike LayoutRecursive, growth here resizes the existing root in place, so rects placed
        /// earlier keep their positions. The expanded flag carries across the recursive calls so
        /// that the final result reports the grown size.
        /// </summary>
        InsertResult? TryAdd(int width, int height, Vector2Int size, ref bool expanded)
        {
            var packerRect = root.CheckPack(size.x + Padding, size.y + Padding);

            if (packerRect == null)
            {
                expanded = true;
                if (width == height)
                {
                    width *= 2;
                }
                else
                {
                    height *= 2;
                }

                int maxSize = (int)MaxSize;

                if (width <= maxSize && height <= maxSize)
                {
                    root.SetRect(new RectInt(0, 0, width, height));

                    // Children are resized after the root's rect changes, so the retry packs
                    // against the enlarged root.
                    root.ResizeChildren();

                    return TryAdd(width, height, size, ref expanded);
                }
                else
                {
                    return null;
                }
            }

            // Appended, which keeps nodes aligned with placedRects, because Add also appends when
            // Index is negative.
            nodes.Add(packerRect);
            var newRect = new RectInt(
                packerRect.Rect.x,
                packerRect.Rect.y,
                size.x,
                size.y);

            // Index -1 makes Add append the rect.
            InsertResult result = new InsertResult(-1, newRect, null, null);
            // Size is set only when the root grew, so Add leaves Width and Height alone otherwise.
            if (expanded)
            {
                result.Size = new Vector2Int(root.Rect.width, root.Rect.height);
            }
            return result;
        }
        protected override RepackResult? LayoutRemove(int index)
        {
            // Setting the node to null instead of removing it keeps nodes aligned with
            // placedRects, and it makes a second Remove of the same index return false.
            if (index < nodes.Count && nodes[index] != null && root.Free(nodes[index]))
            {
                nodes[index] = null;
                return new RepackResult();
            }
            return null;
        }
        public override void Release()
        {
            base.Release();
        }
    }
}
