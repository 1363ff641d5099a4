using System;
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    /// <summary>
    /// A runtime atlas as its users see it: textures or bare sizes go in by index, the atlas texture
    /// comes out, and RefreshAction runs when the UVs change.
    /// </summary>
    public interface IRuntimeAtlas : IDisposable
    {
        string Name { get; }

        UnityEngine.Texture Texture { get; }

        Action RefreshAction { get; set; }

        bool Add(IReadOnlyList<Vector2Int> list);

        bool Add(IReadOnlyList<UnityEngine.Texture> textures);

        int Add(Vector2Int size);

        int Add(UnityEngine.Texture texture);

        bool Remove(int index);

        void Reset();

        bool Set(int index, UnityEngine.Texture texture);
    }
}
