using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    public class MaxRectsPacker : AtlasLayout.AtlasLayoutBase
    {
        MaxRectsPackerPack maxRectPacker;

        // Packs all rectangles, growing width and height in turn until everything fits
        protected override PackResult? LayoutAll(IReadOnlyList<Vector2Int> sizes) 
        {
            // Width and height both start at InitialSize; despite its name, mayResizeIterations is
            // the height limit, not a loop count.
            int size = (int)this.InitialSize;
            int mayResizeIterations = (int)this.InitialSize;
            bool allPacked = false;
            int resize_max = (int)this.MaxSize;
            // Packed into a new packer; a failed layout puts the current one back, so it still
            // matches the rects that Build keeps.
            var oldPacker = maxRectPacker;
            maxRectPacker = null;
            do
            {
                allPacked = PackRects(size, mayResizeIterations, sizes);
                if (allPacked)
                {
                    break;
                }
                // Width doubles first, then height, so a 256 start tries 256x256, 512x256,
                // 512x512, 1024x512 and so on.
                if (size == mayResizeIterations)
                {
                    size *= 2;
                }
                else
                {
                    mayResizeIterations *= 2;
                }
            } while (size <= resize_max && mayResizeIterations <= resize_max);
            if (allPacked)
            {
                // Rects come back in input order because PackRects scores sizes in list order. The
                // scored slots include Padding; the rects keep the bare sizes, as TryInsert's do.
                RectInt[] rectArray = new RectInt[maxRectPacker.Rects.Count];
                for (int i = 0; i < maxRectPacker.Rects.Count; i++)
                {
                    RectInt slot = Obf_H.DynamicAtlasExtensions.ToRectInt(maxRectPacker.Rects[i]);
                    rectArray[i] = new RectInt(slot.x, slot.y, sizes[i].x, sizes[i].y);
                }
                return new PackResult(maxRectPacker.Width, maxRectPacker.Height, rectArray);
            }
            maxRectPacker = oldPacker;
            return null;
        }

        protected override InsertResult? LayoutAdd(Vector2Int size)
        {
            int x_bl, y_bl;
            if (maxRectPacker == null)
            {
                int defaultSize = (int)this.InitialSize;
                maxRectPacker = new MaxRectsPackerPack(defaultSize, defaultSize, false);
            }
            // Padding is added to the scored slot but not to the returned rect, leaving a gap
            // after each texture.
            if (maxRectPacker.ScoreRect(size.x + Padding, size.y + Padding, out x_bl, out y_bl))
            {
                RectInt rect = new RectInt(x_bl, y_bl, size.x, size.y);
                // Index -1 with null Size and Rects means the atlas keeps its size and existing
                // rects stay put.
                return new InsertResult(-1, rect, null, null);
            }
            Debug.LogError("DynamicAtlas > MaxRect 目前不支持自动扩容的增量装箱");
            return null;
        }

        // Going through and packing rectangles reporting failure to fit everything
        bool PackRects(int maxWidth, int maxHeight, IReadOnlyList<Vector2Int> sizes)
        {
            if (maxRectPacker == null)
            {
                maxRectPacker = new MaxRectsPackerPack(maxWidth, maxHeight, false);
            } else
            {
                // Refresh reuses the packer and clears earlier placements, so each Greedy attempt
                // starts from an empty bin.
                maxRectPacker.Refresh(maxWidth, maxHeight, false);
            }

            int n = sizes.Count;
            int x_bl, y_bl;
            for (int i = 0; i < n; i++)
            {
                var size = sizes[i];
                // Stops at the first rectangle that does not fit; the caller then retries with a
                // larger bin.
                if (!maxRectPacker.ScoreRect(size.x + Padding, size.y + Padding, out x_bl, out y_bl))
                {
                    return false;
                }
            }
            return true;
        }

        public override void Release()
        {
            base.Release();
            maxRectPacker = null;
        }
    }
}
