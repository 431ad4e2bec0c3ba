using System;
using System.Collections;
using System.Windows.Forms;

namespace ResourceLibTest
{
    /// <summary>
    /// listView1 の列ソート: the clicked column's text, ascending for order 1 and descending for -1.
    /// .NET rows have no language sub-item, which compares as an empty text.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int column;
        private int order;

        public ListViewItemComparer(int column, int order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            return order * string.Compare(ColumnText((ListViewItem)x), ColumnText((ListViewItem)y));
        }

        private string ColumnText(ListViewItem item)
        {
            return column < item.SubItems.Count ? item.SubItems[column].Text : "";
        }
    }
}
