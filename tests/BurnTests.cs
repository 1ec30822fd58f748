/*
 * Drives the burner form end to end through a harness. Each test adds drives whose content is a
 * folder the assertions read, starts the form, and triggers handlers by name. It waits for the job
 * where one runs, then checks the drive folders and what the harness records: progress lines,
 * message texts, drive actions and list rows. Answers is a queue that is filled before the click
 * whose dialog needs it. A path is queued for the image dialog, and a DialogResult for the erase
 * question.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.DiscBurnerApi.InputParams;
using DiscBurning;
using FreeDiscBurner;
using Xunit;
using static AlnoZa.BurnUtils.BurnAction;
using static AlnoZa.DiscBurnerApi.Defs.BurnFileSystemType;

namespace DiscBurner.Tests
{
    public class BurnTests
    {
        [Fact]
        public void BurnWritesTheCompilationAndTheDriveIsScannedAgain()
        {
            Harness.Run(h =>
            {
                string content = h.AddDrive("D", "Dvdplusrw");
                string folder = Path.GetDirectoryName(h.MakeFile(Path.Combine("docs", "note.txt"), 5000));
                h.Start();
                // Drops a 100-byte file and the docs folder; both end up at the root of the disc,
                // with note.txt kept under docs.
                h.Drop(h.MakeFile("a.txt", 100), folder);
                h.Click("_burnerForm_BtnStartClick");
                // Checked before WaitForJob: the recorder list is disabled while the job runs.
                Assert.False(h.Recorders.Enabled);
                h.WaitForJob();

                Assert.Equal(100, new FileInfo(Path.Combine(content, "a.txt")).Length);
                Assert.Equal(5000, new FileInfo(Path.Combine(content, "docs", "note.txt")).Length);
                Assert.Equal(new[] { "The disc was burned." }, h.ProgressLines);
                // On this rewritable DVD+RW the expected actions are an erase followed by the data
                // write.
                Assert.Equal(new[] { Erase, WriteData }, h.Actions);
                // The expected rows name each dropped item twice, a.txt ahead of docs.
                Assert.Equal(new[] { "a.txt", "a.txt", "docs", "docs" }, h.Rows);
            });
        }

        [Fact]
        public void BurnWritesAnOpenedImageOntoABlankDisc()
        {
            Harness.Run(h =>
            {
                string content = h.AddDrive("D", "Dvddashr");
                string image = h.MakeFile("disc.iso", 10000);
                h.Start();
                h.Answers.Enqueue(image);
                h.Click("OpenImageFile_Click");
                h.Click("_burnerForm_BtnStartClick");
                h.WaitForJob();
                // The image lands on the blank DVD-R byte for byte, under its own file name.
                Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(Path.Combine(content, "disc.iso")));
            });
        }

        [Fact]
        public void AnImageGoesOntoADiscWithDataOnlyAfterTheUserAgreesToErase()
        {
            Harness.Run(h =>
            {
                string content = h.AddDrive("D", "Dvdplusrw", closed: true);
                File.WriteAllText(Path.Combine(content, "old.txt"), "old");
                string image = h.MakeFile("disc.iso", 10000);
                h.Start();
                h.Answers.Enqueue(image);
                h.Click("OpenImageFile_Click");
                // Answering No to the erase question leaves the closed disc as it was, old file
                // included.
                h.Answers.Enqueue(DialogResult.No);
                h.Click("_burnerForm_BtnStartClick");
                Assert.Equal(new[] { "old.txt" }, Directory.GetFiles(content).Select(Path.GetFileName));

                h.Answers.Enqueue(DialogResult.Yes);
                h.Click("_burnerForm_BtnStartClick");
                h.WaitForJob();
                // Exactly two messages were shown across the two Start clicks.
                Assert.Equal(2, h.Messages.Count);
                Assert.Equal(new[] { "disc.iso" }, Directory.GetFiles(content).Select(Path.GetFileName));
                // After the Yes, the job erases first and then writes, each with its own progress
                // line.
                Assert.Equal(new[] { "The disc was erased.", "The disc was burned." }, h.ProgressLines);
            });
        }

        [Fact]
        public void EraseEmptiesARewritableDiscAndRefusesOthers()
        {
            Harness.Run(h =>
            {
                // D is a closed CD-RW with a file on it, E a CD-R and F a drive whose kind is
                // null; selected index 1 and 2 below pick E and F.
                string content = h.AddDrive("D", "Cdrw", 734003200, closed: true);
                File.WriteAllText(Path.Combine(content, "old.txt"), "old");
                h.AddDrive("E", "Cdr", 734003200);
                h.AddDrive("F", null);
                h.Start();
                h.Click("btnErase_Click");
                h.WaitForJob();
                Assert.Empty(Directory.GetFileSystemEntries(content));
                // After the erase, the drive's ejected.txt records that the disc is not closed.
                Assert.Contains("closed=no", File.ReadAllText(Path.Combine(h.Root, "drives", "D", "ejected.txt")));
                Assert.Equal(new[] { "The disc was erased." }, h.ProgressLines);

                h.Recorders.SelectedIndex = 1;
                h.Click("btnErase_Click");
                h.Recorders.SelectedIndex = 2;
                h.Click("btnErase_Click");
                Assert.Equal(new[] { "The disc cannot be erased.", "Please insert a disc." }, h.Messages);
            });
        }

        [Fact]
        public void CancelStopsTheBurnAndTheProgressFormSaysSo()
        {
            Harness.Run(h =>
            {
                string content = h.AddDrive("D", "Cdrw", 734003200);
                h.Start();
                // 16 << 20 is 16,777,216 bytes, so the write can be cancelled after the bar first
                // moves and before it ends.
                h.Drop(h.MakeFile("big.bin", 16 << 20));
                h.Click("_burnerForm_BtnStartClick");
                Form progress = h.Get<Form>("progressForm");
                h.WaitFor(() => progress.Controls.OfType<ProgressBar>().Single().Value > 0);
                // The Cancel button is looked up by its text inside the progress form's button
                // panel.
                progress.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                h.WaitForJob();
                Assert.Equal(new[] { "Cancelled" }, h.ProgressLines);
                // The copy on the disc is shorter than the source, so the write stopped partway.
                Assert.True(new FileInfo(Path.Combine(content, "big.bin")).Length < 16 << 20);
            });
        }

        [Fact]
        public void BurnIsRefusedWhenNothingIsToBurnOrItDoesNotFit()
        {
            Harness.Run(h =>
            {
                // D holds only 100000 bytes; E is closed with a file on it.
                h.AddDrive("D", "Dvdplusrw", 100000);
                File.WriteAllText(Path.Combine(h.AddDrive("E", "Dvdplusrw", closed: true), "old.txt"), "old");
                h.Start();
                // An empty compilation gives the first message, then a 200000-byte file and a
                // 200000-byte image each give the not-enough-space message for D.
                h.Click("_burnerForm_BtnStartClick");
                h.Drop(h.MakeFile("big.bin", 200000));
                h.Click("_burnerForm_BtnStartClick");
                h.Click("RemoveAllButton_Click");
                h.Answers.Enqueue(h.MakeFile("big.iso", 200000));
                h.Click("OpenImageFile_Click");
                h.Click("_burnerForm_BtnStartClick");
                Assert.Equal(new[] { "Add files or folders to burn first.", "There is not enough space on the disc.", "There is not enough space on the disc." }, h.Messages);

                h.Select("big.iso");
                h.Click("RemoveButton_Click");
                // With the image removed and closed drive E selected, Start adds no message and
                // the progress form stays hidden.
                h.Recorders.SelectedIndex = 1;
                h.Click("_burnerForm_BtnStartClick");
                Assert.Equal(3, h.Messages.Count);
                Assert.False(h.Get<Form>("progressForm").Visible);
            });
        }

        [Fact]
        public void BurnParametersFallBackToUdfAndCloseTheDiscForTheTwoNamedFolders()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                h.Start();
                // The defaults with nothing dropped are UDF alone, a volume name beginning with
                // today's date, and a disc left open for another session.
                var parameters = (InputParamsToBurnFiles)h.Call("GetInputParamsToBurnFiles");
                Assert.Equal(new[] { Udf }, parameters.FileSystemTypes.ToArray());
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), parameters.VolumeName.Substring(0, 8));
                Assert.False(parameters.CloseMedia);
                Assert.True(parameters.ContinueMultiSession);

                h.Form.GetProvider().set("ISO9660Check", true);
                h.Form.GetProvider().set("JolietCheck", true);
                // Folders named by string table entries 4084 and 4104 switch the job to closing
                // the disc without multisession.
                h.Drop(Path.GetDirectoryName(h.MakeFile(Path.Combine(StringTable.Get(4084), "a"), 1)),
                    Path.GetDirectoryName(h.MakeFile(Path.Combine(StringTable.Get(4104), "b"), 1)));
                parameters = (InputParamsToBurnFiles)h.Call("GetInputParamsToBurnFiles");
                Assert.Equal(new[] { Iso9660, Joliet }, parameters.FileSystemTypes.ToArray());
                Assert.True(parameters.CloseMedia);
                Assert.False(parameters.ContinueMultiSession);
            });
        }

        [Fact]
        public void AnErrorOfTheDriveIsShownInTheProgressFormAndNotThrown()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvdplusrw");
                h.Start();
                h.Drop(h.MakeFile("a.txt", 10));
                // Adding D again with busy set, after the start, makes the job meet a busy drive.
                h.AddDrive("D", "Dvdplusrw", busy: true);
                h.Click("_burnerForm_BtnStartClick");
                h.WaitForJob();
                Assert.Equal(new[] { "The drive is busy." }, h.ProgressLines);
                ListView lines = h.Get<Form>("progressForm").Controls.OfType<ListView>().Single();
                Assert.Equal(Color.Red, lines.Items[0].ForeColor);

                // A job that fails outside the drive, here on a recorder that the last scan did not list.
                h.Get<BurnController>("burnController").StartBurn(new BurnRequest { BurnerIndex = 1, BurnFiles = true });
                // The second failure is awaited as a second progress line, also shown in red.
                h.WaitFor(() => lines.Items.Count == 2);
                Assert.Equal(Color.Red, lines.Items[1].ForeColor);
            });
        }
    }
}
