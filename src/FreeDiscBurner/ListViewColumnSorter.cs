using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using static AlnoZa.DiscBurnerApi.MediaItem;

namespace FreeDiscBurner
{
    /// <summary>
    /// Sorts the content list by one column, by name at first: name and type by text, date and size
    /// by value. The ".." row stays first, and a row whose media item is not set yet sorts by name.
    /// </summary>
    class ListViewColumnSorter : IComparer
    {
        public int SortColumn = 0;
        public SortOrder Order = SortOrder.Ascending;

        public int Compare(object x, object y)
        {
            ListViewItem first = (ListViewItem)x;
            ListViewItem second = (ListViewItem)y;
            if (first.Text == ".." || second.Text == "..")
                return (first.Text == ".." ? -1 : 0) + (second.Text == ".." ? 1 : 0);

            IMediaItem firstItem = first.Tag as IMediaItem;
            IMediaItem secondItem = second.Tag as IMediaItem;
            int result;
            if (firstItem == null || secondItem == null || SortColumn == 0)
                result = string.Compare(first.Text, second.Text, StringComparison.CurrentCultureIgnoreCase);
            else if (SortColumn == 1)
                result = File.GetLastWriteTime(firstItem.Path).CompareTo(File.GetLastWriteTime(secondItem.Path));
            else if (SortColumn == 3)
                result = firstItem.SizeOnDisc.CompareTo(secondItem.SizeOnDisc);
            else
                result = string.Compare(first.SubItems[SortColumn].Text, second.SubItems[SortColumn].Text, StringComparison.CurrentCultureIgnoreCase);
            return Order == SortOrder.Descending ? -result : result;
        }
    }
}
