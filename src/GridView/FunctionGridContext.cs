/*
 * Grid context sharing a selected index, initially -1, and a cell-click callback.
 */
using System;
using UnityEngine.UI.Extensions;

namespace GridView
{
    class FunctionGridContext : FancyGridViewContext
    {
        public int SelectedIndex = -1;
        public Action<int> OnCellClicked;
    }
}
