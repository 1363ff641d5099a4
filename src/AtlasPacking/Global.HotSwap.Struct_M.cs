using System;
using System.Collections.Generic;
using UnityEngine;

namespace AtlasPacking
{
    /// <summary>
    /// Queues regions against one atlas. Because it is IDisposable, the owner must dispose it.
    /// </summary>
    public interface IAtlasRegionQueue : IDisposable
    {
        void Enqueue(Obf_vC atlasRegion, int queueNumber);

        void Remove(Obf_vC atlasRegion);
        IDynamicAtlas Atlas { get; }

        bool Flush();

        IReadOnlyList<Obf_vC> Regions { get; }
    }
} // namespace AtlasPacking
