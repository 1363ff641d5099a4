/*
 * Value types returned by the layout classes: PackResult for a full pack, InsertResult for adding
 * one rect, and RepackResult for a new size and rect set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    // 一次完整打包的结果：图集大小及每个矩形的位置
    public struct PackResult
    {
        public int Width;
        public int Height;
        /// <summary>
        /// In MaxRectsPacker and UnityPacker, entry i is the rect for input size i.
        /// </summary>
        public IReadOnlyList<RectInt> Rects;

        public PackResult(int width, int height, IReadOnlyList<RectInt> rects)
        {
            Width = width;
            Height = height;
            Rects = rects;
        }
    }

    // 增量装箱单个矩形的结果
    public struct InsertResult
    {
        /// <summary>
        /// MaxRectsPacker passes -1 here and leaves Size and Rects null.
        /// </summary>
        public int Index;
        public RectInt Rect;
        public Vector2Int? Size;
        public IReadOnlyList<RectInt> Rects;

        public InsertResult(int index, RectInt rect, Vector2Int? size = null, IReadOnlyList<RectInt> rects = null)
        {
            Index = index;
            Rect = rect;
            Size = size;
            Rects = rects;
        }
    }

    // 重新打包后的图集大小及矩形位置
    public struct RepackResult
    {
        public Vector2Int? Size;
        public IReadOnlyList<RectInt> Rects;

        public RepackResult(Vector2Int? size = null, IReadOnlyList<RectInt> rects = null)
        {
            Size = size;
            Rects = rects;
        }
    }
}
