using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using static AlnoZa.DiscBurnerApi.MediaItem;

namespace FreeDiscBurner
{
    /// <summary>
    /// Sorts the content list by one column: name and type by text, date and size by value. Rows
    /// without a media item (the ".." row) stay first.
    /// </summary>
    class ListViewColumnSorter : IComparer
    {
        public int SortColumn = 0;
        public SortOrder Order = SortOrder.None;

        public int Compare(object x, object y)
        {
            ListViewItem first = (ListViewItem)x;
            ListViewItem second = (ListViewItem)y;
            if (first.Tag == null || second.Tag == null)
                return (first.Tag == null ? -1 : 0) + (second.Tag == null ? 1 : 0);

            IMediaItem firstItem = (IMediaItem)first.Tag;
            IMediaItem secondItem = (IMediaItem)second.Tag;
            int result;
            if (SortColumn == 1)
                result = File.GetLastWriteTime(firstItem.Path).CompareTo(File.GetLastWriteTime(secondItem.Path));
            else if (SortColumn == 3)
                result = firstItem.SizeOnDisc.CompareTo(secondItem.SizeOnDisc);
            else
                result = string.Compare(first.SubItems[SortColumn].Text, second.SubItems[SortColumn].Text, StringComparison.CurrentCultureIgnoreCase);

            if (Order == SortOrder.None)
                return 0;
            return Order == SortOrder.Descending ? -result : result;
        }
    }
}
