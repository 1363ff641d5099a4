// Stand-in for the UI Extensions samples' TabSampleData: a cell's message and the context holding the selected index and the click callback.
using System;

namespace TabSampleData
{
    public class ItemData
    {
        public string Message { get; }

        public ItemData(string message) => Message = message;
    }

    public class Context
    {
        public int SelectedIndex = -1;
        public Action<int> OnCellClicked;
    }
}
