using System.Collections.Generic;
using DynamicAtlas;
using ShelfPacking;
using UnityEngine;

namespace AtlasLayout
{
    public partial class ShelfAtlasLayout
    {
        ShelfPacker m_kPacker;
        // Scratch rect that GetPackedRect copies into.
        PackerRect m_kPackedRect = new PackerRect();

        /// <summary>
        /// Packs every size with its index as id, growing the bin as NodeAtlasLayout does (a square
        /// doubles its width, otherwise its height) until all fit or a side passes MaxSize.
        /// </summary>
        bool Obf_gGA(ref int width, ref int height, IReadOnlyList<Vector2Int> sizes)
        {
            while (width <= (int)MaxSize && height <= (int)MaxSize)
            {
                if (m_kPacker == null) m_kPacker = new ShelfPacker(width, height, Padding);
                else m_kPacker.Reset(width, height, Padding);
                for (int i = 0; i < sizes.Count; i++)
                {
                    m_kPacker.Add(sizes[i].x, sizes[i].y, i);
                }
                if (m_kPacker.Pack() == sizes.Count)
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
            if (m_kPacker == null)
            {
                m_kPacker = new ShelfPacker(Width, Height, Padding);
            }
            int packed = m_kPacker.PackedCount;
            m_kPacker.Add(size.x, size.y, Count);
            if (m_kPacker.Pack() == packed)
            {
                return null;
            }
            return new InsertResult(-1, m_kPacker.GetPackedRect(packed, m_kPackedRect).ToRectInt());
        }
    }
}
