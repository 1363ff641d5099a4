/*
 * Layout that hands the whole packing job to Texture2D.GenerateAtlas, trying square atlases of
 * growing size. LayoutAll starts at InitialSize, and GenerateAtlas doubles the size until a pack
 * succeeds or MaxSize is passed; single-rect adds are not supported.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    public class UnityPacker : AtlasLayout.AtlasLayoutBase
    {
        protected override PackResult? LayoutAll(IReadOnlyList<Vector2Int> sizes)
        {
            int size = (int)InitialSize;
            RectInt[] rects = GenerateAtlas(ref size, sizes);
            if (rects != null)
            {
                // The result is square, with both sides equal to the size that worked.
                return new PackResult(size, size, rects);
            }
            return null;
        }

        /// <summary>
        /// 使用Texture2D.GenerateAtlas打包纹理集，失败时将图集尺寸翻倍后重试，超过最大尺寸则返回null
        /// </summary>
        RectInt[] GenerateAtlas(ref int size, IReadOnlyList<Vector2Int> pack)
        {
            int count = pack.Count;
            Vector2[] sizes = new Vector2[count];
            List<Rect> rectList;
            for (int i = 0; i < count; ++i)
            {
                sizes[i] = Obf_H.DynamicAtlasExtensions.ToVector2(pack[i]);
            }
            rectList = new List<Rect>();
            if (Texture2D.GenerateAtlas(sizes, Padding, size, rectList))
            {
                var rect0 = rectList[0];
                // A zero width on the first result rect also counts as failure and falls through
                // to the retry.
                if (rect0.width != 0)
                {
                    RectInt[] rects = new RectInt[count];
                    for (int i = 0; i < count; ++i)
                    {
                        rects[i] = Obf_H.DynamicAtlasExtensions.ToRectInt(rectList[i]);
                    }
                    return rects;
                }
            }

            // Doubling retry: with InitialSize 512 and MaxSize 2048 the sizes tried are 512, 1024
            // and 2048, and the next, 4096, returns null. Size is passed by ref so the caller gets
            // the size that worked.
            size *= 2;
            if (size <= (int)MaxSize)
            {
                return GenerateAtlas(ref size, pack);
            }
            return null;
        }

        protected override InsertResult? LayoutAdd(Vector2Int size)
        {
            // With this log and null return, every single-rect add fails with this layout.
            Debug.LogError("DynamicAtlas > Unity.GenerateAtlas 目前不支持增量装箱");
            return null;
        }

        public override void Release()
        {
            base.Release();
        }
    }
}
