using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static AlnoZa.BurnUtils.BurnAction;

namespace DiscBurner.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartListsBothRecordersWithTheirActionsAndTheDiscFilesGreyed()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvddashr");
                string content = h.AddDrive("E", "Dvdplusrw");
                System.IO.File.WriteAllText(System.IO.Path.Combine(content, "old.txt"), "old");
                h.Start();

                Assert.Equal(new[] { "D/c: DVD-R (4.4 GB)", "E/c: DVD+RW (4.4 GB)" }, h.Recorders.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal(new[] { WriteData, WriteIso, WriteDVDVideo }, h.Actions);
                Assert.Empty(h.Rows);

                h.Recorders.SelectedIndex = 1;
                Assert.Equal(new[] { Erase, WriteData }, h.Actions);
                Assert.Equal(new[] { "old.txt" }, h.Rows);
                Assert.Equal(System.Drawing.SystemColors.GrayText, h.List.Items[0].ForeColor);
            });
        }

        [Fact]
        public void EachDiscStateGivesItsActionsAndAnUnusableDiscIsEjected()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", null);
                h.AddDrive("E", "Dvdplusr", busy: true);
                File.WriteAllText(Path.Combine(h.AddDrive("F", "Cdr", 734003200), "used.txt"), "used");
                File.WriteAllText(Path.Combine(h.AddDrive("G", "Cdrw", 734003200, closed: true), "old.txt"), "old");
                h.AddDrive("H", "Unknown");
                h.Start();
                Assert.Equal(new[] { "D/c: (no disc)", "E/c: (burner busy)", "F/c: CD-R (700 MB)", "G/c: CD-RW (700 MB)", "H/c: Unknown (4.4 GB) (probably bad)" },
                    h.Recorders.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Label status = h.Get<Label>("p5F0Lttbe0");

                h.Recorders.SelectedIndex = 1;
                Assert.Equal(new[] { None }, h.Actions);
                Assert.Equal("The drive is busy.", status.Text);

                h.Recorders.SelectedIndex = 2;
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Assert.Equal("The disc is not writeable.", status.Text);
                Assert.True(File.Exists(Path.Combine(h.Root, "drives", "F", "ejected.txt")));

                h.Recorders.SelectedIndex = 3;
                Assert.Equal(new[] { Erase, NeedEraseBeforeWriteIso, NeedEraseBeforeWriteDVDVideo }, h.Actions);
                Assert.Equal("Erase the disc before burning.", status.Text);
                Assert.Empty(h.Rows);

                h.Recorders.SelectedIndex = 4;
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Assert.Equal("Please insert a disc.", status.Text);
                Assert.True(File.Exists(Path.Combine(h.Root, "drives", "H", "ejected.txt")));
            });
        }
    }
}
