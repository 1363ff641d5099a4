using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    /// <summary>
    /// MaxRects bin of Width x Height: keeps the maximal free rectangles and places each rect in the
    /// free one that leaves the shortest side over (best short side fit).
    /// </summary>
    public class MaxRectsPackerPack
    {
        bool allowRotations;
        List<RectInt> freeRects = new List<RectInt>();

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// The placed rects in placing order; a rotated rect has its width and height swapped.
        /// </summary>
        public List<Rect> Rects { get; } = new List<Rect>();

        public MaxRectsPackerPack(int width, int height, bool rotations)
        {
            Refresh(width, height, rotations);
        }

        /// <summary>
        /// Empties the bin and sets its size.
        /// </summary>
        public void Refresh(int width, int height, bool rotations)
        {
            Width = width;
            Height = height;
            allowRotations = rotations;
            Rects.Clear();
            freeRects.Clear();
            freeRects.Add(new RectInt(0, 0, width, height));
        }

        /// <summary>
        /// Places a width x height rect at its best spot; false when it fits nowhere.
        /// </summary>
        public bool ScoreRect(int width, int height, out int x, out int y)
        {
            RectInt best = default;
            int bestShort = int.MaxValue, bestLong = int.MaxValue;
            foreach (var free in freeRects)
            {
                Score(free, width, height, ref best, ref bestShort, ref bestLong);
                if (allowRotations)
                {
                    Score(free, height, width, ref best, ref bestShort, ref bestLong);
                }
            }
            x = best.x;
            y = best.y;
            if (bestShort == int.MaxValue)
            {
                return false;
            }

            var count = freeRects.Count;
            for (int i = 0; i < count; i++)
            {
                if (Split(freeRects[i], best))
                {
                    freeRects.RemoveAt(i);
                    i--;
                    count--;
                }
            }
            Prune();
            Rects.Add(new Rect(best.x, best.y, best.width, best.height));
            return true;
        }

        static void Score(RectInt free, int width, int height, ref RectInt best, ref int bestShort, ref int bestLong)
        {
            if (free.width < width || free.height < height)
            {
                return;
            }
            int leftX = free.width - width, leftY = free.height - height;
            int shortSide = Mathf.Min(leftX, leftY), longSide = Mathf.Max(leftX, leftY);
            if (shortSide < bestShort || (shortSide == bestShort && longSide < bestLong))
            {
                best = new RectInt(free.x, free.y, width, height);
                bestShort = shortSide;
                bestLong = longSide;
            }
        }

        // Adds the parts of free that used leaves uncovered; true when used overlaps free.
        bool Split(RectInt free, RectInt used)
        {
            if (used.x >= free.xMax || used.xMax <= free.x || used.y >= free.yMax || used.yMax <= free.y)
            {
                return false;
            }
            if (used.x > free.x) freeRects.Add(new RectInt(free.x, free.y, used.x - free.x, free.height));
            if (used.xMax < free.xMax) freeRects.Add(new RectInt(used.xMax, free.y, free.xMax - used.xMax, free.height));
            if (used.y > free.y) freeRects.Add(new RectInt(free.x, free.y, free.width, used.y - free.y));
            if (used.yMax < free.yMax) freeRects.Add(new RectInt(free.x, used.yMax, free.width, free.yMax - used.yMax));
            return true;
        }

        // Drops every free rect that lies inside another.
        void Prune()
        {
            for (int i = 0; i < freeRects.Count; i++)
            {
                for (int j = i + 1; j < freeRects.Count; j++)
                {
                    if (Contains(freeRects[j], freeRects[i]))
                    {
                        freeRects.RemoveAt(i);
                        i--;
                        break;
                    }
                    if (Contains(freeRects[i], freeRects[j]))
                    {
                        freeRects.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        static bool Contains(RectInt outer, RectInt inner) =>
            inner.x >= outer.x && inner.y >= outer.y && inner.xMax <= outer.xMax && inner.yMax <= outer.yMax;
    }
}
