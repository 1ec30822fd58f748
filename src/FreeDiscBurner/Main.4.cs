using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.DiscBurnerApi;
using AlnoZa.Resources;
using ListViewItem = System.Windows.Forms.ListViewItem;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        private void OnKeyPress(object e, KeyPressEventArgs o)
        {
            // Backspace (8) goes up one folder; the two controls are enabled only when a current
            // folder is set.
            if (o.KeyChar == 8)
            {
                if (GetCurrentFolder() == "")
                {
                    Ekm0G7NAme.Enabled = false;
                    eOW0Wabnmf.Enabled = false;
                }
                else
                {
                    Ekm0G7NAme.Enabled = true;
                    eOW0Wabnmf.Enabled = true;
                }
                FolderUp_Click(this, null);
            }
            else
            {
                // Enter (13) acts like the add button.
                if (o.KeyChar == 13)
                {
                    _burnerForm_BtnOpenFolderClick(this, null);
                    return;
                }
                if (o.KeyChar == '.')
                {
                    // If the selection covers every row, the whole list is cleared instead of
                    // removing the selected items one by one.
                    if (h0x0vZma1l.SelectedIndices.Count != h0x0vZma1l.Items.Count)
                    {
                        RemoveButton_Click(this, null);
                        return;
                    }
                    RemoveAllButton_Click(this, null);
                }
            }
        }

        private void OnContextMenuOpening(object e, CancelEventArgs o)
        {
            var flag = false;
            MHm0UgN8B3.Visible = !(h0x0vZma1l.Items.Count == 0);
            if (h0x0vZma1l.SelectedIndices.Count == 0)
            {
                return;
            }
            // When inside a folder, row 0 is the parent-folder row, so its item options are hidden
            // and the gray check is skipped.
            if (h0x0vZma1l.SelectedIndices[0] == 0 && GetCurrentFolder() != "")
            {
                tfI0YjKoLj.Visible = false;
                RB701xqodN.Visible = false;
                return;
            }
            foreach (ListViewItem item in h0x0vZma1l.SelectedItems)
            {
                // Gray rows are treated as protected; one gray row in the selection hides both
                // options.
                if (item.ForeColor == SystemColors.GrayText)
                {
                    flag = true;
                    break;
                }
            }
            tfI0YjKoLj.Visible = !flag;
            // This option is offered only for a single selected, non-gray row.
            RB701xqodN.Visible = !flag && h0x0vZma1l.SelectedIndices.Count == 1;
        }

        private void RemoveButton_Click(object e, EventArgs o)
        {
            if (h0x0vZma1l.SelectedIndices.Count == 0)
            {
                return;
            }
            h0x0vZma1l.Focus();

            // Removal is refused as a whole if any selected row is gray; no partial delete
            // happens.
            var hasLocked = false;
            foreach (ListViewItem current in h0x0vZma1l.SelectedItems)
            {
                if (current.ForeColor == SystemColors.GrayText)
                {
                    hasLocked = true;
                    break;
                }
            }
            if (hasLocked)
            {
                MessageBox.Show(StringResources.FileCanNotBeDeleted, Application.ProductName);
                return;
            }

            if (d8Q0IKQ8VF == "")
            {
                var index = h0x0vZma1l.SelectedIndices[0];
                foreach (ListViewItem current in h0x0vZma1l.SelectedItems)
                {
                    // Rows without a Tag have no media item behind them and are skipped.
                    if (current.Tag == null)
                    {
                        continue;
                    }
                    TDXO9pmJ5E.DelAnyItem((MediaItem.IMediaItem) current.Tag);
                }
                RefreshContent();
                // In the refreshed list, start from the first selected position and step past gray
                // rows so focus lands on the first non-gray row at or after it. Example: rows 2 and
                // 3 are removed and row 4 is gray, so focus goes to row 5 if it exists; if none is
                // left, nothing is focused.
                while (index < h0x0vZma1l.Items.Count && h0x0vZma1l.Items[index].ForeColor == SystemColors.GrayText)
                {
                    index++;
                }
                if (index < h0x0vZma1l.Items.Count)
                {
                    h0x0vZma1l.Items[index].Focused = true;
                }
                return;
            }

            d8Q0IKQ8VF = "";
            UWM0fWi4eE.Enabled = true;
            Ekm0G7NAme.Enabled = true;
            eOW0Wabnmf.Enabled = true;
            Wah0aPkKXa.Enabled = true;
            RB701xqodN.Enabled = true;
            tCn0Pya6aW.Visible = true;
            h0x0vZma1l.Enabled = true;
            h0x0vZma1l.AllowDrop = true;
            RefreshContent();
        }

        private void RemoveAllButton_Click(object e, EventArgs o)
        {
            var hasLocked = false;
            // Every row is checked, not only the selection, so a single gray row blocks clearing
            // the list.
            foreach (ListViewItem current in h0x0vZma1l.Items)
            {
                if (current.ForeColor == SystemColors.GrayText)
                {
                    hasLocked = true;
                }
            }
            if (hasLocked)
            {
                MessageBox.Show(StringResources.FileCanNotBeDeleted, Application.ProductName);
                return;
            }

            if (d8Q0IKQ8VF == "")
            {
                TDXO9pmJ5E.DelAll();
                UpdateControls();
            }
            else
            {
                d8Q0IKQ8VF = "";
            }
            UWM0fWi4eE.Enabled = true;
            Ekm0G7NAme.Enabled = true;
            eOW0Wabnmf.Enabled = true;
            Wah0aPkKXa.Enabled = true;
            RB701xqodN.Enabled = true;
            tCn0Pya6aW.Visible = true;
            h0x0vZma1l.Enabled = true;
            h0x0vZma1l.AllowDrop = true;
            RefreshContent();
        }

        private void PasteMenuItem_Click(object e, EventArgs o)
        {
            // Pasting works only at the top level and only while d8Q0IKQ8VF is empty.
            if (GetCurrentFolder() != "")
            {
                return;
            }
            if (d8Q0IKQ8VF != "")
            {
                return;
            }
            // Only file-drop data is accepted; text or images on the clipboard are ignored.
            if (!Clipboard.ContainsFileDropList())
            {
                return;
            }
            var files = Clipboard.GetFileDropList();
            foreach (var file in files)
            {
                AddPath(file);
            }
            rBw0yWmGKI.Enabled = true;
            RefreshContent();
            if (h0x0vZma1l.Items.Count != 0)
            {
                d8Q0IKQ8VF = "";
                UWM0fWi4eE.Enabled = false;
            }
            RefreshContent();
        }

        private void OnSelectAll(object e, EventArgs o)
        {
            if (h0x0vZma1l.Items.Count == 0)
            {
                return;
            }
            // BeginUpdate and EndUpdate keep the list from redrawing once per selected row.
            h0x0vZma1l.BeginUpdate();
            foreach (ListViewItem current in h0x0vZma1l.Items)
            {
                current.Selected = true;
            }
            // The parent-folder row is recognised by having no Tag and the text ".."; it is
            // deselected so a following remove never targets it.
            if (h0x0vZma1l.Items[0].Tag == null && h0x0vZma1l.Items[0].Text == "..")
            {
                h0x0vZma1l.Items[0].Selected = false;
            }
            h0x0vZma1l.EndUpdate();
        }
    }
}
