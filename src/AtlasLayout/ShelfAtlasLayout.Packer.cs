using System.Collections.Generic;
using DynamicAtlas;
using ShelfPacking;
using UnityEngine;

namespace AtlasLayout
{
    public partial class ShelfAtlasLayout
    {
        ShelfPacker Obf_yAA;
        // Scratch rect that GetPackedRect copies into.
        PackerRect Obf_YAA = new PackerRect();

        /// <summary>
        /// Packs every size with its index as id, growing the bin as NodeAtlasLayout does (a square
        /// doubles its width, otherwise its height) until all fit or a side passes MaxSize.
        /// </summary>
        bool Obf_gGA(ref int width, ref int height, IReadOnlyList<Vector2Int> sizes)
        {
            while (width <= (int)MaxSize && height <= (int)MaxSize)
            {
                if (Obf_yAA == null) Obf_yAA = new ShelfPacker(width, height, Padding);
                else Obf_yAA.Reset(width, height, Padding);
                for (int i = 0; i < sizes.Count; i++)
                {
                    Obf_yAA.Add(sizes[i].x, sizes[i].y, i);
                }
                if (Obf_yAA.Pack() == sizes.Count)
                {
                    return true;
                }
                if (width == height) width *= 2;
                else height *= 2;
            }
            return false;
        }

        /// <summary>
        /// Places one more rect in the free space of the current bin; the shelf packer cannot grow a
        /// bin without packing again, so a rect that does not fit fails.
        /// </summary>
        protected override InsertResult? LayoutAdd(Vector2Int size)
        {
            if (Obf_yAA == null)
            {
                Obf_yAA = new ShelfPacker(Width, Height, Padding);
            }
            int packed = Obf_yAA.PackedCount;
            Obf_yAA.Add(size.x, size.y, Count);
            if (Obf_yAA.Pack() == packed)
            {
                return null;
            }
            return new InsertResult(-1, Obf_yAA.GetPackedRect(packed, Obf_YAA).ToRectInt());
        }
    }
}
