/*
 * Rebuilds the recorder lists when a device scan reports its devices. The handler stores the
 * scanned list and clears the main recorder combo and, when it exists, the options drive combo. An
 * empty list ends the program. Otherwise entries are added in device order, the saved recorder
 * index is clamped and applied to both combos with their change handlers detached, and burn
 * actions are refreshed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.BurnUtils;
using AlnoZa.DiscBurnerApi.Utils;
using AlnoZa.DiscUtils;
using AlnoZa.Utils;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        private void BurnerInfoHandler(object sender, DeviceScan.DeviceListEventArgs e)
        {
            if (Log.IsInfoEnabled)
            {
                Log.Info("Burner info received");
            }
            // Kept in a field so later code can look up a device by the combo index it selected.
            burnerInfoList = e.Devices;
            cmbRecorders.Items.Clear();
            if (optionsForm.DriveCombo != null)
            {
                optionsForm.DriveCombo.Items.Clear();
            }

            // With no devices, the user is offered an update page. The process exits whichever
            // button is pressed, so nothing below runs for an empty list.
            if (burnerInfoList.Count == 0)
            {
                if (MessageBox.Show(String.Format("{0}. {1}", AlnoZa.BurnUtils.StringResources.NoRecorders, ResourceSet.Resource.CheckForMediaType),
                                    ResourceSet.Resource.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    var process = new Process();
                    process.StartInfo.FileName = String.Format("{0}/rus_update", DvsUrls.CompanyRootUrl);
                    process.Start();
                }
                // Pauses two seconds before terminating with exit code 0. This runs on every
                // answer, Yes, No or Cancel.
                Thread.Sleep(2000);
                Environment.Exit(0);
            }

            double mb;
            double gb;
            for (var i = 0; i < burnerInfoList.Count; ++i)
            {
                if (optionsForm.DriveCombo != null)
                {
                    // The options combo gets an entry for every device, including invalid ones,
                    // because this add comes before the validity check. Its item value is the
                    // device index i, not a size.
                    optionsForm.DriveCombo.Items.Add(new ComboBoxItem<int>(i, burnerInfoList[i].DevInfo.FriendlyName));
                }

                // An unusable burner still takes a main-combo slot, with value 0, so the user sees
                // why the drive cannot be picked.
                if (!burnerInfoList[i].IsBurnerValid)
                {
                    cmbRecorders.Items.Add(new ComboBoxItem<long>(0,
                                                                String.Concat(burnerInfoList[i].DeviceLetter, ": ",
                                                                              AlnoZa.DiscUtils.StringResources.InvalidBurner)));
                    continue;
                }

                // Invalid or suspect discs are still listed with their size and free space,
                // followed by the "probably bad" label.
                if (!burnerInfoList[i].IsDiscValid || burnerInfoList[i].discResolution == DiscResolution.ProbablyBad)
                {
                    // Bytes become binary megabytes and then gigabytes. A 4,700,000,000-byte disc
                    // gives about 4482.3 MB and 4.38 GB, shown as "4.4 GB". A 737,280,000-byte
                    // disc gives 703.125 MB and 0.69 GB, so the else branch shows "703 MB".
                    mb = burnerInfoList[i].DiscSize.TotalSize/1048576d;
                    gb = mb/1024d;
                    if (gb > 1)
                    {
                        // The item value is the free size in bytes, while the label shows the
                        // total size.
                        cmbRecorders.Items.Add(new ComboBoxItem<long>(burnerInfoList[i].DiscSize.FreeSize,
                                                                    String.Concat(burnerInfoList[i].DeviceLetter, ": ",
                                                                                  CommonUtils.MediaPhysicalTypeToString(burnerInfoList[i].InsertedDiscRecorderType),
                                                                                  " (", gb.ToString("0.0"), " GB) ",
                                                                                  AlnoZa.BurnUtils.StringResources.ProbablyBad)));
                    }
                    else
                    {
                        cmbRecorders.Items.Add(new ComboBoxItem<long>(burnerInfoList[i].DiscSize.FreeSize,
                                                                    String.Concat(burnerInfoList[i].DeviceLetter, ": ",
                                                                                  CommonUtils.MediaPhysicalTypeToString(burnerInfoList[i].InsertedDiscRecorderType),
                                                                                  " (", mb.ToString("0"), " MB) ",
                                                                                  AlnoZa.BurnUtils.StringResources.ProbablyBad)));
                    }
                }
                else if (burnerInfoList[i].discResolution == DiscResolution.NoDisc)
                {
                    // A drive with no disc or a busy drive gets value 0, the same as an invalid
                    // burner.
                    cmbRecorders.Items.Add(new ComboBoxItem<long>(0,
                                                                String.Format("{0}: ({1})",
                                                                              burnerInfoList[i].DeviceLetter,
                                                                              AlnoZa.DiscUtils.StringResources.NoDisc)));
                }
                else if (burnerInfoList[i].discResolution == DiscResolution.BurnerBusy)
                {
                    cmbRecorders.Items.Add(new ComboBoxItem<long>(0,
                                                                String.Format("{0}: ({1})",
                                                                              burnerInfoList[i].DeviceLetter,
                                                                              AlnoZa.DiscUtils.StringResources.BurnerBusy)));
                }
                else if (burnerInfoList[i].discResolution == DiscResolution.Success)
                {
                    // Same size formatting as the suspect-disc case, without the warning suffix.
                    mb = burnerInfoList[i].DiscSize.TotalSize/1048576d;
                    gb = mb/1024d;
                    if (gb > 1)
                    {
                        cmbRecorders.Items.Add(new ComboBoxItem<long>(burnerInfoList[i].DiscSize.FreeSize,
                                                                    String.Concat(burnerInfoList[i].DeviceLetter, ": ",
                                                                                  CommonUtils.MediaPhysicalTypeToString(burnerInfoList[i].InsertedDiscRecorderType),
                                                                                  " (", gb.ToString("0.0"), " GB)")));
                    }
                    else
                    {
                        cmbRecorders.Items.Add(new ComboBoxItem<long>(burnerInfoList[i].DiscSize.FreeSize,
                                                                    String.Concat(burnerInfoList[i].DeviceLetter, ": ",
                                                                                  CommonUtils.MediaPhysicalTypeToString(burnerInfoList[i].InsertedDiscRecorderType),
                                                                                  " (", mb.ToString("0"), " MB)")));
                    }
                }
            }

            // A stored index outside 0 to Count-1 is reset to 0. For example, a saved 5 with three
            // devices becomes 0, so the selection below does not go out of range.
            if (0 > GetProvider().Get(PN.RecorderIndex.ToString(), 0) ||
                GetProvider().Get(PN.RecorderIndex.ToString(), 0) >= burnerInfoList.Count)
            {
                GetProvider().set(PN.RecorderIndex.ToString(), 0);
            }

            // Setting SelectedIndex in code raises SelectedIndexChanged. Detaching both handlers
            // first keeps the restored selection from running the user-change logic. They are
            // reattached right after.
            cmbRecorders.SelectedIndexChanged -= _cmbRecorders_SelectedIndexChanged;
            if (optionsForm.DriveCombo != null)
            {
                optionsForm.DriveCombo.SelectedIndexChanged -= OptionsDriveCombo_SelectedIndexChanged;
            }
            cmbRecorders.SelectedIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0);
            if (optionsForm.DriveCombo != null)
            {
                // The same saved index is used for both combos, which assumes both lists place
                // each device at the same position.
                optionsForm.DriveCombo.SelectedIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0);
            }
            cmbRecorders.SelectedIndexChanged += _cmbRecorders_SelectedIndexChanged;
            if (optionsForm.DriveCombo != null)
            {
                optionsForm.DriveCombo.SelectedIndexChanged += OptionsDriveCombo_SelectedIndexChanged;
            }

            // Runs after the selection is restored, so the burn actions see the newly selected
            // entry.
            UpdateBurnActions(true);

            if (Log.IsInfoEnabled)
            {
                Log.Info("Drive list updated");
            }
        }
    }
}
