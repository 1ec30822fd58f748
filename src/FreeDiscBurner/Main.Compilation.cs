/*
 * Handles the main window's compilation view: adding files and folders to the compilation layout,
 * opening one image file instead of a compilation, browsing into folders, sorting columns and
 * accepting dropped files. Navigation state lives in folderStack, whose bottom entry is the root
 * with an empty path; GetCurrentFolder reads the top entry's path. After any change,
 * RefreshContent rescans the current folder and updates the controls. Opening an image clears the
 * layout, returns to the root, shows the image as the only row and disables every way of adding
 * content.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.BurnUtils;
using AlnoZa.DiscBurnerApi;
using static AlnoZa.DiscBurnerApi.MediaItem;
using AlnoZa.DiscUtils;
using AlnoZa.Resources;
using AlnoZa.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        void AddFolder_Click(object sender, EventArgs e)
        {
            // Start the dialog in the last folder stored under OutputFolder, or with an empty path
            // when none is stored.
            folderBrowserDialog.SelectedPath = GetProvider().Get(Defs.PN.OutputFolder.ToString(), "");
            UpdateControls();

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // AddPath runs on the UI thread, so these Refresh calls paint the progress bar and
                // status text before the add starts.
                busyProgressBar.Visible = true;
                hintLabel.Visible = false;
                hintLabel.Refresh();
                busyProgressBar.Refresh();
                statusLabel.Text = StringResources.AddingFolder;
                statusLabel.Refresh();

                AddPath(folderBrowserDialog.SelectedPath);
                // The folder is remembered only when the dialog was confirmed.
                GetProvider().set(Defs.PN.OutputFolder.ToString(), folderBrowserDialog.SelectedPath);
            }

            // Runs after cancel as well, so the progress bar is hidden either way.
            busyProgressBar.Visible = false;
            statusLabel.Text = AlnoZa.BurnUtils.StringResources.PleaseInsertDisc;
            RefreshContent();
        }

        void OpenImageFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "";
            dialog.Title = "";
            dialog.RestoreDirectory = true;

            string folder = GetProvider().Get(Defs.PN.OutputFolder.ToString(), string.Empty);
            dialog.InitialDirectory = folder;

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The directory is stored, not the file, so the next dialog opens beside the chosen
            // image.
            folder = Path.GetDirectoryName(dialog.FileName);
            GetProvider().set(Defs.PN.OutputFolder.ToString(), folder);

            // Return to the root and empty the layout, then rescan, so the image row is added
            // after the list has been rebuilt.
            ResetFolderHistory();
            compilationLayout.DelAll();
            RefreshContent();
            imagePath = dialog.FileName;

            FileInfo info = new FileInfo(imagePath);

            ListViewItem item = contentList.Items.Add(info.Name);
            item.ImageIndex = GetIconIndex(imagePath);
            item.SubItems.Add(info.LastWriteTime.ToString());
            item.SubItems.Add(GetFileType(imagePath));
            item.SubItems.Add(Functions.ConvertBytesToStringWithSpace(info.Length));

            UpdateControls();
            // The image replaces the compilation, so adding sources and dropping are disabled
            // while removal stays available.
            btnAddFiles.Enabled = false;
            btnAddFolder.Enabled = false;
            btnOpenImage.Enabled = false;
            removeMenuItem.Enabled = true;
            removeAllMenuItem.Enabled = true;
            addFilesMenuItem.Enabled = false;
            openMenuItem.Enabled = false;
            contentList.AllowDrop = false;

            GetProvider().set(Main.PN.FinalizeDisc.ToString(), true);
            GetProvider().set(Defs.PN.ShutDown.ToString(), true);
        }

        void PushRootFolder()
        {
            int iconIndex = GetIconIndex("");
            MyFolderItem root = new MyFolderItem("", "", iconIndex, 0);
            folderStack.Push(root);
        }

        void FolderUp_Click(object sender, EventArgs e)
        {
            // With an empty stack there is nothing to pop. Popping the root itself leaves the
            // stack empty, and the current folder becomes "".
            if (folderStack.Count == 0)
                return;

            folderStack.Pop();
            ScanPath(GetCurrentFolder());
        }

        string GetCurrentFolder()
        {
            // An empty stack yields "", the same path the root entry carries.
            if (folderStack.Count != 0)
                return ((MyFolderItem)folderStack.Peek()).path;
            return "";
        }

        void ResetFolderHistory()
        {
            // Count is captured first because each Pop lowers it; with 3 entries the loop pops 2,
            // leaving the bottom root entry, and with 0 or 1 it does nothing.
            int count = folderStack.Count;
            for (int i = 0; i < count - 1; i++)
                folderStack.Pop();
        }

        void AddPath(string path)
        {
            try
            {
                // A path that is neither a file nor a directory adds nothing. Any exception from
                // the layout is logged and reported, and the caller carries on.
                if (File.Exists(path))
                {
                    IMediaItem fileItem = compilationLayout.SearchAnyItem(compilationLayout.AddFile(path));
                    ApplyDisplayNames(fileItem);
                }
                else if (Directory.Exists(path))
                {
                    IMediaItem folderItem = compilationLayout.SearchAnyItem(compilationLayout.AddDirectory(path));
                    ApplyDisplayNames(folderItem);
                }

                contentList.Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show(StringResources.CannotAddThisFolder, Application.ProductName);
            }
        }

        void ApplyDisplayNames(IMediaItem item)
        {
            // Walks the item and all its descendants depth first, copying each display name into
            // the user-defined name; an item whose SubItems is null ends that branch.
            item.NameDefinedByUser = item.DisplayName;

            if (item.SubItems == null)
                return;

            foreach (IMediaItem subItem in item.SubItems)
                ApplyDisplayNames(subItem);
        }

        void RefreshContent()
        {
            ScanPath(GetCurrentFolder());
            UpdateControls();
            // Remove all is enabled only while the layout has at least one root item.
            removeAllMenuItem.Enabled = compilationLayout.GetRootItemCount() != 0;
        }

        void ContentList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again toggles its order; clicking another column sorts it
            // ascending. For example, two clicks on the same unsorted column give ascending, then
            // descending.
            if (e.Column == columnSorter.SortColumn)
            {
                columnSorter.Order = columnSorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                columnSorter.SortColumn = e.Column;
                columnSorter.Order = SortOrder.Ascending;
            }

            contentList.Sort();
        }

        void ContentList_DoubleClick(object sender, EventArgs e)
        {
            if (contentList.SelectedItems.Count != 1)
                return;

            if (GetCurrentFolder() != "")
            {
                btnAddFiles.Enabled = true;
                btnAddFolder.Enabled = true;
            }
            else
            {
                btnAddFiles.Enabled = false;
                btnAddFolder.Enabled = false;
            }

            ListViewItem selected = contentList.SelectedItems[0];

            // A row with no tag and the text ".." is the parent-folder entry; double-clicking it acts
            // like the folder-up button.
            if (selected.Tag == null && selected.Text == "..")
            {
                FolderUp_Click(this, null);
                return;
            }

            // Rows without a tag, or whose colour is not black, are not entered.
            if (selected.Tag == null || selected.ForeColor != Color.Black)
                return;

            // The item is looked up again by path, and only directories are opened.
            IMediaItem mediaItem = compilationLayout.SearchAnyItem(((IMediaItem)selected.Tag).Path, true);
            if (mediaItem == null || !mediaItem.IsDirectory)
                return;

            string path = mediaItem.Path;
            int iconIndex = GetIconIndex("");
            // The last argument is the stack depth before this push.
            MyFolderItem folder = new MyFolderItem(selected.Text, path, iconIndex, folderStack.Count);
            folderStack.Push(folder);
            ScanPath(path);
        }

        void ContentList_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are accepted only at the root level.
            if (GetCurrentFolder() != "")
                return;

            // Each dropped path is added on its own, so one failure does not stop the rest.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            for (int i = 0; i < files.Length; i++)
                AddPath(files[i]);

            btnBurn.Enabled = true;
            RefreshContent();

            if (contentList.Items.Count != 0)
                btnOpenImage.Enabled = false;
        }

        void ContentList_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data gets no drop effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }
    }
}
