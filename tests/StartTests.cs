/*
 * Checks how the first drive scan turns each disc state into a recorder label, a set of burn
 * actions, a status text and, for an unusable disc, an ejection. The last test builds its own
 * BurnController over a burner manager whose calls are intercepted to fail, and checks that a scan
 * still reports its devices.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.DiscBurnerApi;
using DeviceScan;
using DiscBurning;
using FreeDiscBurner;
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

                // Labels show the drive folder, disc type and capacity: the default 4700000000
                // bytes divided by 1073741824 gives 4.38, shown as 4.4 GB.
                Assert.Equal(new[] { "D/c: DVD-R (4.4 GB)", "E/c: DVD+RW (4.4 GB)" }, h.Recorders.Items.Cast<object>().Select(i => i.ToString()));
                // The first recorder is selected at start, so these are the actions for D's blank
                // DVD-R.
                Assert.Equal(new[] { WriteData, WriteIso, WriteDVDVideo }, h.Actions);
                Assert.Empty(h.Rows);

                h.Recorders.SelectedIndex = 1;
                Assert.Equal(new[] { Erase, WriteData }, h.Actions);
                Assert.Equal(new[] { "old.txt" }, h.Rows);
                // Files already on the disc are shown in grey text.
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
                // 734003200 bytes is 700 × 1048576, shown as 700 MB.
                File.WriteAllText(Path.Combine(h.AddDrive("F", "Cdr", 734003200), "used.txt"), "used");
                File.WriteAllText(Path.Combine(h.AddDrive("G", "Cdrw", 734003200, closed: true), "old.txt"), "old");
                h.AddDrive("H", "Unknown");
                h.Start();
                // D has no disc.txt, so no disc; E is busy; H's unknown type is labelled probably
                // bad.
                Assert.Equal(new[] { "D/c: (no disc)", "E/c: (burner busy)", "F/c: CD-R (700 MB)", "G/c: CD-RW (700 MB)", "H/c: Unknown (4.4 GB) (probably bad)" },
                    h.Recorders.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Label status = h.Get<Label>("statusLabel");

                h.Recorders.SelectedIndex = 1;
                Assert.Equal(new[] { None }, h.Actions);
                Assert.Equal("The drive is busy.", status.Text);

                h.Recorders.SelectedIndex = 2;
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Assert.Equal("The disc is not writeable.", status.Text);
                // A CD-R that already holds a file cannot be written again, so it is ejected,
                // which the drive marks with ejected.txt.
                Assert.True(File.Exists(Path.Combine(h.Root, "drives", "F", "ejected.txt")));

                h.Recorders.SelectedIndex = 3;
                // A closed CD-RW with files offers Erase, and its image and video actions need an
                // erase first.
                Assert.Equal(new[] { Erase, NeedEraseBeforeWriteIso, NeedEraseBeforeWriteDVDVideo }, h.Actions);
                Assert.Equal("Erase the disc before burning.", status.Text);
                // No rows: the closed disc's old.txt is not listed.
                Assert.Empty(h.Rows);

                h.Recorders.SelectedIndex = 4;
                Assert.Equal(new[] { NoDisc }, h.Actions);
                Assert.Equal("Please insert a disc.", status.Text);
                // The unknown disc is ejected too, and the status asks for another disc.
                Assert.True(File.Exists(Path.Combine(h.Root, "drives", "H", "ejected.txt")));
            });
        }

        [Fact]
        public void AScanKeepsADriveWhoseQueryFailsInItsPlaceAndSurvivesAFailedCount()
        {
            Harness.Run(h =>
            {
                h.AddDrive("D", "Dvdplusrw");
                h.AddDrive("E", "Dvdplusrw");
                h.Start();
                // Only the burner whose name starts with "D" is wrapped, and only its
                // IsDiscInserted query throws; every other call goes to the real manager.
                IBurnerManager failing = Intercepted<IBurnerManager>.Make(new BurnerManager(), (method, call) =>
                {
                    object result = call();
                    if (method != "GetBurner" || !((IDeviceInfo)result).FriendlyName.StartsWith("D"))
                        return result;
                    return Intercepted<IBurner>.Make((IBurner)result, (query, ask) => query == "IsDiscInserted" ? throw new IOException("No answer.") : ask());
                });
                var controller = new BurnController(Main.Log, failing);
                DeviceListEventArgs scanned = null;
                controller.DeviceListScanned += (sender, e) => scanned = e;
                controller.StartBurn(new BurnRequest { ListDevices = true });
                h.WaitFor(() => scanned != null);
                // The failing drive stays first in the list, marked not valid, instead of being
                // dropped.
                Assert.Equal(new[] { false, true }, scanned.Devices.Select(d => d.IsBurnerValid));
                // Index 1 still reaches drive E because the failed drive kept its place.
                controller.EjectDisc(1);
                Assert.True(File.Exists(Path.Combine(h.Root, "drives", "E", "ejected.txt")));

                // Here the device count itself fails, and the scan must still finish with an empty
                // list rather than hang.
                controller = new BurnController(Main.Log, Intercepted<IBurnerManager>.Make(new BurnerManager(), (method, call) => method == "GetDevicesCount" ? throw new IOException("No answer.") : call()));
                scanned = null;
                controller.DeviceListScanned += (sender, e) => scanned = e;
                controller.StartBurn(new BurnRequest { ListDevices = true });
                h.WaitFor(() => scanned != null);
                Assert.Empty(scanned.Devices);
            });
        }
    }
}
