using System.Linq;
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
    }
}
