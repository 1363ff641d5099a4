/*
 * Declares a rectangle packer. Pack takes one size and returns an index, GetRect maps that index
 * back to a rectangle, and Release frees it. CanPack tests a whole list of sizes at once. MaxWidth
 * and MaxHeight use the ATLAS_SIZE steps alongside a settable Padding.
 */
using CSCommon.map.Temp;
using DynamicAtlas;
using System.Collections.Generic;
using UnityEngine;


namespace AtlasPacking
{
    public interface IAtlasPacker
    {
        int Width { get; }

        int Height { get; }

        int Count { get; }

        ATLAS_SIZE MaxWidth { get; set; }

        ATLAS_SIZE MaxHeight { get; set; }

        int Padding { get; set; }
        /// <summary>
        /// The nullable return lets an implementation answer null for an index that has no
        /// rectangle.
        /// </summary>
        RectInt? GetRect(int index);

        bool CanPack(IReadOnlyList<Vector2Int> sizes);
        int Pack(Vector2Int size);
        bool Release(int atlasIndex);
        void Clear();
        void Reset();
    }
} // namespace AtlasPacking
