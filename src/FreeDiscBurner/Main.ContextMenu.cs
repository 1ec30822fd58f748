/*
 * Handles keyboard shortcuts and context-menu actions for the main form's content list: removing
 * the selected entries or all of them, pasting files from the clipboard, and selecting everything.
 * Rows drawn in SystemColors.GrayText count as locked, so the remove actions show a message and
 * stop if any such row is involved. When imagePath is set, the list shows an image instead of the
 * compilation layout, and removing clears that path and re-enables the add and open controls
 * rather than deleting layout items. The key handler routes Backspace, Enter and '.' into the same
 * click handlers, and the actions rebuild the list through RefreshContent.
 */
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
        /// <summary>
        /// The click handlers called from here receive null event args, so none of them may read e.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace goes up one folder; the two controls are enabled only when a current
            // folder is set.
            if (e.KeyChar == (char)Keys.Back)
            {
                // The folder is checked before FolderUp_Click runs, so the enable state follows
                // the folder being left, not the one reached.
                if (GetCurrentFolder() == "")
                {
                    btnAddFiles.Enabled = false;
                    btnAddFolder.Enabled = false;
                }
                else
                {
                    btnAddFiles.Enabled = true;
                    btnAddFolder.Enabled = true;
                }
                FolderUp_Click(this, null);
            }
            else
            {
                // Enter acts like the add button.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    _burnerForm_BtnAddFilesClick(this, null);
                    return;
                }
                // Equal counts mean every row is selected, so everything goes. With 3 of 5 rows
                // selected, only the selection is removed; with 5 of 5, all rows are removed, as
                // they are with 0 of 0.
                if (e.KeyChar == '.')
                {
                    if (contentList.SelectedIndices.Count != contentList.Items.Count)
                    {
                        RemoveButton_Click(this, null);
                        return;
                    }
                    RemoveAllButton_Click(this, null);
                }
            }
        }

        private void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            var flag = false;
            // With no selection the method returns here, leaving the remove and open items as the
            // previous opening set them.
            removeAllMenuItem.Visible = !(contentList.Items.Count == 0);
            if (contentList.SelectedIndices.Count == 0)
            {
                return;
            }
            // Inside a subfolder, row 0 is the parent-folder entry, so a selection that starts
            // there hides remove and open.
            if (contentList.SelectedIndices[0] == 0 && GetCurrentFolder() != "")
            {
                removeMenuItem.Visible = false;
                openMenuItem.Visible = false;
                return;
            }
            // A single gray row in the selection is enough to hide both items.
            foreach (ListViewItem item in contentList.SelectedItems)
            {
                if (item.ForeColor == SystemColors.GrayText)
                {
                    flag = true;
                    break;
                }
            }
            removeMenuItem.Visible = !flag;
            // Open needs exactly one selected row.
            openMenuItem.Visible = !flag && contentList.SelectedIndices.Count == 1;
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (contentList.SelectedIndices.Count == 0)
            {
                return;
            }
            // Focus goes back to the list so keyboard handling continues there after a menu click.
            contentList.Focus();

            var hasLocked = false;
            foreach (ListViewItem current in contentList.SelectedItems)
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

            if (imagePath == "")
            {
                // The first selected position is captured before RefreshContent rebuilds the rows
                // and the selection is lost.
                var index = contentList.SelectedIndices[0];
                foreach (ListViewItem current in contentList.SelectedItems)
                {
                    // Rows without a Tag, such as the parent-folder entry, have no layout item and
                    // are skipped.
                    if (current.Tag == null)
                    {
                        continue;
                    }
                    compilationLayout.DelAnyItem((MediaItem.IMediaItem) current.Tag);
                }
                RefreshContent();
                // In the refreshed list, start from the first selected position and step past gray
                // rows so focus lands on the first non-gray row at or after it. Example: rows 2 and
                // 3 are removed and row 4 is gray, so focus goes to row 5 if it exists; if none is
                // left, nothing is focused.
                while (index < contentList.Items.Count && contentList.Items[index].ForeColor == SystemColors.GrayText)
                {
                    index++;
                }
                if (index < contentList.Items.Count)
                {
                    contentList.Items[index].Focused = true;
                }
                return;
            }

            // An image is loaded, so removal only drops the image path and restores the controls
            // that adding files needs.
            imagePath = "";
            btnOpenImage.Enabled = true;
            btnAddFiles.Enabled = true;
            btnAddFolder.Enabled = true;
            addFilesMenuItem.Enabled = true;
            openMenuItem.Enabled = true;
            pasteMenuItem.Visible = true;
            contentList.Enabled = true;
            contentList.AllowDrop = true;
            RefreshContent();
        }

        private void RemoveAllButton_Click(object sender, EventArgs e)
        {
            var hasLocked = false;
            // Every row is checked, not just the selected ones, because all of them would be
            // deleted.
            foreach (ListViewItem current in contentList.Items)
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

            // The layout is emptied only when no image is loaded; with an image, clearing the path
            // alone removes its contents from view.
            if (imagePath == "")
            {
                compilationLayout.DelAll();
                UpdateControls();
            }
            else
            {
                imagePath = "";
            }
            btnOpenImage.Enabled = true;
            btnAddFiles.Enabled = true;
            btnAddFolder.Enabled = true;
            addFilesMenuItem.Enabled = true;
            openMenuItem.Enabled = true;
            pasteMenuItem.Visible = true;
            contentList.Enabled = true;
            contentList.AllowDrop = true;
            RefreshContent();
        }

        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            // Pasting works only at the top level and only while imagePath is empty.
            if (GetCurrentFolder() != "")
            {
                return;
            }
            if (imagePath != "")
            {
                return;
            }
            if (!Clipboard.ContainsFileDropList())
            {
                return;
            }
            // Each path from the clipboard goes through AddPath, the same route other additions
            // use.
            var files = Clipboard.GetFileDropList();
            foreach (var file in files)
            {
                AddPath(file);
            }
            // Burning is enabled after the paste attempt, whether or not AddPath added anything.
            btnBurn.Enabled = true;
            RefreshContent();
            // Once the list holds items, opening an image is disabled, since a compilation and an
            // image exclude each other here.
            if (contentList.Items.Count != 0)
            {
                imagePath = "";
                btnOpenImage.Enabled = false;
            }
            RefreshContent();
        }

        private void OnSelectAll(object sender, EventArgs e)
        {
            if (contentList.Items.Count == 0)
            {
                return;
            }
            // BeginUpdate and EndUpdate wrap the loop so the list redraws once, not once for each
            // selected row.
            contentList.BeginUpdate();
            foreach (ListViewItem current in contentList.Items)
            {
                current.Selected = true;
            }
            // The parent-folder row is recognised by having no Tag and the text ".."; it is
            // deselected so a following remove never targets it.
            if (contentList.Items[0].Tag == null && contentList.Items[0].Text == "..")
            {
                contentList.Items[0].Selected = false;
            }
            contentList.EndUpdate();
        }
    }
}
