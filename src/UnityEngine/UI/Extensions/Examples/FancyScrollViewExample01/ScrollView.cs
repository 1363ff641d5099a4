/*
 * Scroll view that shows ItemData cells from a prefab and keeps its scroller sized to the item
 * list.
 */
using System;
using System.Collections.Generic;
using AdvSampleData;

namespace UnityEngine.UI.Extensions.Examples.FancyScrollViewExample01
{
    class ScrollView : FancyScrollView<ItemData>
    {
        [SerializeField] Scroller scroller = default;
        [SerializeField] GameObject cellPrefab = default;

        protected override GameObject CellPrefab => cellPrefab;

        public void UpdateData(IList<ItemData> items)
        {
            // Hands the items to the base view, then gives the scroller the same count, so both
            // work from one length.
            UpdateContents(items);
            scroller.SetTotalCount(items.Count);
        }
    }
}
