/*
 * Declares a queue of Obf_H.BatchMergeItem regions bound to one IDynamicAtlas. Regions are
 * enqueued with a queue number or removed. Flush returns a bool, Regions exposes the current items
 * read-only, and Dispose comes from IDisposable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AtlasPacking
{
    public interface IAtlasRegionQueue : IDisposable
    {
        void Enqueue(Obf_H.BatchMergeItem atlasRegion, int queueNumber);

        void Remove(Obf_H.BatchMergeItem atlasRegion);
        IDynamicAtlas Atlas { get; }

        bool Flush();

        IReadOnlyList<Obf_H.BatchMergeItem> Regions { get; }
    }
} // namespace AtlasPacking
