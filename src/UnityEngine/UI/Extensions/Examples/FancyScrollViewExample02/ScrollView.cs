/*
 * Scroll view that keeps the selected cell's index in a shared Context. Clicks, next/previous
 * calls and scroller selection reports all end in one private handler. That handler stores the
 * index, refreshes the cells and notifies an optional external callback.
 */
using System.Collections.Generic;
using TabSampleData;
using UnityEngine.UI.Extensions.EasingCore;

namespace UnityEngine.UI.Extensions.Examples.FancyScrollViewExample02
{
    class ScrollView : FancyScrollView<ItemData, Context>
    {
        [SerializeField] Scroller scroller = null;
        [SerializeField] GameObject cellPrefab = null;
        System.Action<int> onSelectionChanged;

        protected override GameObject CellPrefab => cellPrefab;

        protected override void Initialize()
        {
            base.Initialize();

            Context.OnCellClicked = SelectCell;

            scroller.OnValueChanged(UpdatePosition);
            // This method group resolves to the private int overload, not the public callback
            // setter of the same name.
            scroller.OnSelectionChanged(OnSelectionChanged);
        }

        void OnSelectionChanged(int index)
        {
            // Returning early keeps a repeated index from refreshing the cells or firing the
            // callback again.
            if (Context.SelectedIndex == index)
            {
                return;
            }

            Context.SelectedIndex = index;
            Refresh();

            onSelectionChanged?.Invoke(index);
        }

        public void UpdateData(IList<ItemData> items)
        {
            UpdateContents(items);
            scroller.SetTotalCount(items.Count);
        }

        /// <summary>
        /// Only one external callback is kept; a later call replaces the earlier one, and null
        /// clears it.
        /// </summary>
        public void OnSelectionChanged(System.Action<int> callback)
        {
            onSelectionChanged = callback;
        }

        public void SelectNextCell()
        {
            SelectCell(Context.SelectedIndex + 1);
        }

        public void SelectPrevCell()
        {
            SelectCell(Context.SelectedIndex - 1);
        }

        public void SelectCell(int index)
        {
            // Indices that are out of range or already selected are ignored. For example, with 5
            // items and index 4 selected, SelectNextCell asks for 5 and nothing happens.
            if (index < 0 || index >= ItemsSource.Count || index == Context.SelectedIndex)
            {
                return;
            }

            OnSelectionChanged(index);
            scroller.ScrollTo(index, 0.35f, Ease.OutCubic);
        }
    }
}
