// Stand-in for FancyScrollView's Example03 sample (namespace FancyScrollView.Example03), which the package
// ships with its runtime. Only its context class is given: the game imports the namespace but uses none of it.
using System;

namespace FancyScrollView.Example03
{
    public class Context
    {
        public int SelectedIndex = -1;
        public Action<int> OnCellClicked;
    }
}
