/*
 * Pairs a key of any type with an integer width and height, so each size can be traced back to
 * what it belongs to.
 */
using DynamicAtlas;
using UnityEngine;

namespace AtlasPacking
{
    public struct AtlasSizeItem<T>
    {
        public T Key;
        public Vector2Int Size;
    }
}// namespace AtlasPacking
