/*
 * Drives the compilation list of the main window through its private event handlers to check
 * adding, browsing, sorting and removing files. Each test builds its drives and source files
 * through the harness, opens the window with Start, then calls handlers by name. It reads the
 * result back as the row texts or the window's private fields. Dialogs are answered by the harness
 * timer from the Answers queue, so a path must be queued before the handler that opens the file
 * dialog.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DiscBurner.Tests
{
    public class CompilationTests
    {
        [Fact]
        public void EnterKeyOpensTheAddFilesDialogAndAddsTheChosenFile()
        {
            Harness.Run(h =>
            {
                // Dvddashr gives a blank writeable disc with no existing files, so every row in
                // these tests comes from what the test adds.
                h.AddDrive("D", "Dvddashr");
                string file = h.MakeFile("a.txt", 10);
                h.Start();
                h.Answers.Enqueue(file);
                // A carriage return on the list opens the Add Files dialog; the harness timer
                // types the queued path into it and presses its open button.
                h.Call("OnKeyPress", h.List, new KeyPressEventArgs('\r'));
                Assert.Equal(new[] { "a.txt" }, h.Rows);
            });
        }

        [Fact]
        public void AddFolderAddsTheFolderWithItsContent()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                string file = h.MakeFile(Path.Combine("music", "song.mp3"), 3000);
                h.Start();
                // The folder dialog opens in the folder used last, and the timer presses OK
                // without a typed path, so pointing OutputFolder at "music" chooses that folder.
                h.Form.GetProvider().set("OutputFolder", Path.GetDirectoryName(file));
                h.Click("AddFolder_Click");
                Assert.Equal(new[] { "music" }, h.Rows);
                // The expected 4096 equals the 3000-byte song rounded up to two 2048-byte sectors.
                Assert.Equal(4096, h.Get<AlnoZa.DiscBurnerApi.MediaItem.MediaFileLayout>("compilationLayout").GetSizeOnDisc());
            });
        }

        [Fact]
        public void DropAndPasteAddAtTheRootOnly()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                string first = h.MakeFile("a.txt", 10);
                string folder = Path.GetDirectoryName(h.MakeFile(Path.Combine("docs", "note.txt"), 10));
                h.Start();
                h.Drop(first, h.MakeFile("b.bin", 10), folder);
                // Rows come back sorted by name whatever the drop order, here with the folder
                // among the files.
                Assert.Equal(new[] { "a.txt", "b.bin", "docs" }, h.Rows);

                var files = new System.Collections.Specialized.StringCollection { h.MakeFile("c.txt", 1) };
                // The clipboard can only be used from an STA thread, which is why the harness runs
                // every test on one.
                Clipboard.SetFileDropList(files);
                h.Click("PasteMenuItem_Click");
                Assert.Equal(new[] { "a.txt", "b.bin", "c.txt", "docs" }, h.Rows);

                h.Select("docs");
                h.Click("ContentList_DoubleClick");
                // Once inside "docs", neither a drop nor a paste adds anything, so the rows stay
                // the parent row and the folder's own file.
                h.Drop(h.MakeFile("d.txt", 1));
                h.Click("PasteMenuItem_Click");
                Assert.Equal(new[] { "..", "note.txt" }, h.Rows);
            });
        }

        [Fact]
        public void BrowseEntersAFolderAndGoesBackUp()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                string folder = Path.GetDirectoryName(h.MakeFile(Path.Combine("docs", "note.txt"), 10));
                h.Start();
                h.Drop(folder, h.MakeFile("a.txt", 1));
                h.Select("a.txt");
                // Double-clicking a file row changes nothing; only folder rows are entered.
                h.Click("ContentList_DoubleClick");
                Assert.Equal(new[] { "a.txt", "docs" }, h.Rows);

                h.Select("docs");
                h.Click("ContentList_DoubleClick");
                Assert.Equal(new[] { "..", "note.txt" }, h.Rows);
                // Sub-item 2 holds the type and sub-item 3 the size: the 10-byte note.txt shows as
                // a full 2.0 KB block.
                Assert.Equal(new[] { "TXT file", "2.0 KB" }, new[] { h.List.Items[1].SubItems[2].Text, h.List.Items[1].SubItems[3].Text });

                h.Select("..");
                h.Click("ContentList_DoubleClick");
                Assert.Equal(new[] { "a.txt", "docs" }, h.Rows);

                h.Select("docs");
                h.Click("ContentList_DoubleClick");
                // Backspace inside a folder goes back up, like the ".." row.
                h.Call("OnKeyPress", h.List, new KeyPressEventArgs('\b'));
                Assert.Equal(new[] { "a.txt", "docs" }, h.Rows);
            });
        }

        [Fact]
        public void ColumnClickSortsAndASecondClickReverses()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                h.Start();
                h.Drop(h.MakeFile("b.txt", 5000), h.MakeFile("a.txt", 1), h.MakeFile("c.txt", 3000));
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, h.Rows);
                // Column 3 sorts by size: a.txt has 1 byte, c.txt 3000 and b.txt 5000, so the
                // first click gives ascending size and the second reverses it.
                h.Call("ContentList_ColumnClick", h.List, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "a.txt", "c.txt", "b.txt" }, h.Rows);
                h.Call("ContentList_ColumnClick", h.List, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "b.txt", "c.txt", "a.txt" }, h.Rows);
            });
        }

        [Fact]
        public void RemoveTakesTheSelectedRowsAndSelectAllSkipsTheParentRow()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                h.Start();
                h.Drop(h.MakeFile("a.txt", 1), h.MakeFile("b.txt", 1), h.MakeFile("c.txt", 1));
                h.Select("b.txt");
                h.Click("RemoveButton_Click");
                Assert.Equal(new[] { "a.txt", "c.txt" }, h.Rows);
                // The layout behind the list loses the removed file too, keeping two root items.
                Assert.Equal(2, h.Get<AlnoZa.DiscBurnerApi.MediaItem.MediaFileLayout>("compilationLayout").GetRootItemCount());

                h.Click("OnSelectAll");
                // With every row selected by OnSelectAll, this key press is expected to leave no
                // rows at all.
                h.Call("OnKeyPress", h.List, new KeyPressEventArgs('.'));
                Assert.Empty(h.Rows);
            });
        }

        [Fact]
        public void RowsAlreadyOnTheDiscCannotBeRemoved()
        {
            Harness.Run(h =>
            {
                // Drive E gets old.txt in its content folder, so the program lists it as already
                // on the disc.
                File.WriteAllText(Path.Combine(h.AddDrive("D", "Dvdplusrw"), "old.txt"), "old");
                h.Start();
                h.Drop(h.MakeFile("new.txt", 1));
                Assert.Equal(new[] { "new.txt", "old.txt" }, h.Rows);

                // Remove All refuses here and shows a message, leaving even the newly dropped
                // new.txt in place.
                h.Click("RemoveAllButton_Click");
                h.Select("old.txt");
                h.Click("RemoveButton_Click");
                Assert.Equal(new[] { "new.txt", "old.txt" }, h.Rows);
                // One message per refused removal, read by the harness timer from each message box
                // in order.
                Assert.Equal(new[] { "Files that are already on the disc cannot be removed.", "Files that are already on the disc cannot be removed." }, h.Messages);

                h.Call("OnContextMenuOpening", h.List, new System.ComponentModel.CancelEventArgs());
                // With old.txt still selected, opening the context menu hides the Remove item.
                Assert.False(h.Get<ToolStripItem>("removeMenuItem").Visible);
            });
        }

        [Fact]
        public void AnOpenedImageIsListedAloneUntilItIsRemoved()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                string image = h.MakeFile("disc.iso", 4096);
                h.Start();
                h.Drop(h.MakeFile("a.txt", 1));
                h.Answers.Enqueue(image);
                h.Click("OpenImageFile_Click");
                // Opening an image replaces the compilation rows with the image alone and turns
                // off adding files by button and by drop.
                Assert.Equal(new[] { "disc.iso" }, h.Rows);
                Assert.False(h.Get<Button>("btnAddFiles").Enabled);
                Assert.False(h.List.AllowDrop);

                h.Select("disc.iso");
                h.Click("RemoveButton_Click");
                Assert.Empty(h.Rows);
                // Removing the image clears the stored path and turns adding back on.
                Assert.Equal("", h.Get<string>("imagePath"));
                Assert.True(h.List.AllowDrop);
                Assert.True(h.Get<ToolStripMenuItem>("addFilesMenuItem").Enabled);

                h.Answers.Enqueue(image);
                h.Click("OpenImageFile_Click");
                // Remove All after opening the image restores adding in the same way as removing
                // its row.
                h.Click("RemoveAllButton_Click");
                Assert.True(h.List.AllowDrop);
                Assert.True(h.Get<ToolStripMenuItem>("addFilesMenuItem").Enabled);
            });
        }
    }
}
