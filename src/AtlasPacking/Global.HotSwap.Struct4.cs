/*
 * Pairs a key of any type with a Texture2D, so each texture can be traced back to what it belongs
 * to.
 */
using DynamicAtlas;
using UnityEngine;

namespace AtlasPacking
{
    public struct AtlasTextureItem<T>
    {
        public T Key;
        public Texture2D Texture;
    }
}// namespace AtlasPacking
