/*
 * Declares a texture atlas with an id, a name and a backing Texture. Allocate reserves room for a
 * size and Add takes a texture; each returns an int index that Remove and Replace later take.
 * CanAdd checks a whole batch first, given either as sizes or as textures. OnRebuilt is a settable
 * Action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


namespace AtlasPacking
{
    public interface IDynamicAtlas : IDisposable
    {
        int Id { get; }
        string Name { get; }
        Texture Texture { get; }
        int Width { get; }
        int Height { get; }
        FilterMode FilterMode { get; set; }
        int Padding { get; set; }
        /// <summary>
        /// The limits are ATLAS_SIZE steps, so each edge is one of 128, 256, 512, 1024, 2048 or
        /// 4096 pixels rather than any number.
        /// </summary>
        DynamicAtlas.ATLAS_SIZE MaxWidth { get; set; }
        DynamicAtlas.ATLAS_SIZE MaxHeight { get; set; }
        Action OnRebuilt { get; set; }
        bool CanAdd(IReadOnlyList<Vector2Int> sizes);
        bool CanAdd(IReadOnlyList<Texture> textures);
        int Allocate(Vector2Int size);
        int Add(Texture texture);
        bool Remove(int atlasIndex);
        void Clear();
        bool Replace(int index, Texture texture);
    }


} // namespace AtlasPacking
