/*
 * Rebuilds the set of burn actions offered for the selected recorder from its latest scan info,
 * and updates the status text, the speed list and the garbage layout to match. The recorder index
 * from the settings provider selects an entry in burnerInfoList. That entry's validity, disc
 * resolution and physical media type choose one branch. Branches that find a writable disc call
 * SetSpeeds and add WriteData, plus WriteIso and WriteDVDVideo for blank media. Failing branches
 * empty m_GarbageLayout, and some also eject the disc. Every path ends by re-enabling controls,
 * clearing isScanning and calling UpdateControls.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.BurnUtils;
using AlnoZa.DiscBurnerApi;
using AlnoZa.DiscBurnerApi.Defs;
using static AlnoZa.DiscBurnerApi.MediaItem;
using AlnoZa.DiscUtils;
using AlnoZa.Resources;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateBurnActions(bool clearGarbage = true)
        {
            if (Log.IsInfoEnabled)
                Log.Info("UpdateBurnActions");

            // The stored recorder index is used directly as a list index, so it must be within
            // burnerInfoList's range. The same key is read again further down to choose which
            // drive to eject.
            DeviceScan.DeviceBurnInfo arBI = burnerInfoList[GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0)];

            // Clearing first means the list reflects only this call. Every branch below adds at
            // least one action, so the list is never left empty.
            burnActions.Clear();

            if (Log.IsInfoEnabled)
                Log.Info("RecorderIndex = " + GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0).ToString());

            // The speed list is emptied and disabled on every call. Only the writable branches
            // call SetSpeeds, passing clearGarbage along.
            if (optionsForm.SpeedCombo != null)
            {
                optionsForm.SpeedCombo.Items.Clear();
                optionsForm.SpeedCombo.Enabled = false;
            }

            // A burner that is not valid gets a warning and an eject attempt, and offers only
            // None, whatever disc state it reports.
            if (!arBI.IsBurnerValid)
            {
                if (Log.IsInfoEnabled)
                    Log.Info("burner is not valid");
                UpdateStatusText(AlnoZa.BurnUtils.StringResources.DiscIsNotWriteable, MessageLevel.Warning);
                burnController.EjectDisc(GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0));
                burnActions.Add(BurnAction.None);
                m_GarbageLayout.DelAll();
            }
            else
            {
                if (Log.IsInfoEnabled)
                    Log.Info("burner is valid");

                // The disc resolution is checked before the media type, so NoDisc and BurnerBusy
                // never reach the type switch.
                if (arBI.discResolution == DiscResolution.NoDisc)
                {
                    if (Log.IsInfoEnabled)
                        Log.Info("no disc");
                    burnActions.Add(BurnAction.NoDisc);
                    m_GarbageLayout.DelAll();
                }
                else if (arBI.discResolution == DiscResolution.BurnerBusy)
                {
                    if (Log.IsInfoEnabled)
                        Log.Info("burner is busy");
                    m_GarbageLayout.DelAll();
                    UpdateStatusText(AlnoZa.DiscUtils.StringResources.DriveBusy, MessageLevel.Information);
                    burnActions.Add(BurnAction.None);
                }
                else
                {
                    if (Log.IsInfoEnabled)
                        Log.Info("disc inserted");

                    if (arBI.DiscSize != null)
                    {
                        // TotalSize is converted to kilobytes by integer division, for example
                        // 4,700,000,000 / 1024 gives 4,589,843. When DiscSize is null, discSizeKb
                        // keeps whatever value an earlier call left, as the log line below
                        // reports.
                        discSizeKb = arBI.DiscSize.TotalSize / 1024L;
                        if (Log.IsInfoEnabled)
                            Log.Info("    iIsoFileSize = " + discSizeKb.ToString());
                    }
                    else if (Log.IsInfoEnabled)
                    {
                        Log.Info("    no disc size, iIsoFileSize = " + discSizeKb.ToString());
                    }

                    // The physical media type decides between the write-once and rewritable rules.
                    // Any type not listed falls to default.
                    switch (arBI.InsertedDiscRecorderType)
                    {
                        case BurnMediaPhysicalType.Cdr:
                        case BurnMediaPhysicalType.Cdrom:
                        case BurnMediaPhysicalType.Dvddashr:
                        case BurnMediaPhysicalType.Dvdplusr:
                        case BurnMediaPhysicalType.Dvdrom:
                        case BurnMediaPhysicalType.DvddashrDuallayer:
                        case BurnMediaPhysicalType.DvdplusrDuallayer:
                        case BurnMediaPhysicalType.Bdr:
                        case BurnMediaPhysicalType.Bdrom:
                            if (Log.IsInfoEnabled)
                                Log.Info("write-once disc");
                            // All three conditions must hold. A disc that is valid but whose
                            // resolution is not Success is still treated as not writable.
                            if (arBI.CanWriteDisc && arBI.IsDiscValid && arBI.discResolution == DiscResolution.Success)
                            {
                                if (Log.IsInfoEnabled)
                                    Log.Info("write-once disc is writable");
                                SetSpeeds(arBI, clearGarbage);
                                burnActions.Add(BurnAction.WriteData);
                                // Only blank media also offer ISO and DVD-Video writing. Non-blank
                                // media offer only WriteData.
                                if (arBI.IsInsertedDiscBlank)
                                {
                                    burnActions.Add(BurnAction.WriteIso);
                                    burnActions.Add(BurnAction.WriteDVDVideo);
                                }
                            }
                            else
                            {
                                if (Log.IsInfoEnabled)
                                    Log.Info("write-once disc is not writable");
                                m_GarbageLayout.DelAll();
                                UpdateStatusText(AlnoZa.BurnUtils.StringResources.DiscIsNotWriteable, MessageLevel.Warning);
                                burnController.EjectDisc(GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0));
                                // Unwritable write-once media are ejected and reported as NoDisc
                                // rather than None.
                                burnActions.Add(BurnAction.NoDisc);
                            }
                            break;

                        case BurnMediaPhysicalType.Cdrw:
                        case BurnMediaPhysicalType.Dvddashrw:
                        case BurnMediaPhysicalType.Dvdplusrw:
                        case BurnMediaPhysicalType.Dvdram:
                        case BurnMediaPhysicalType.DvdplusrwDuallayer:
                        case BurnMediaPhysicalType.Bdre:
                            if (Log.IsInfoEnabled)
                                Log.Info("rewritable disc");
                            // Erase is added before the writability check, so rewritable media
                            // offer Erase whether or not they can be written now.
                            burnActions.Add(BurnAction.Erase);
                            if (arBI.CanWriteDisc && arBI.IsDiscValid && arBI.discResolution == DiscResolution.Success)
                            {
                                if (Log.IsInfoEnabled)
                                    Log.Info("rewritable disc is writable");
                                // On this branch the list ends up as Erase then WriteData, then
                                // WriteIso and WriteDVDVideo when the disc is blank.
                                SetSpeeds(arBI, clearGarbage);
                                burnActions.Add(BurnAction.WriteData);
                                if (arBI.IsInsertedDiscBlank)
                                {
                                    burnActions.Add(BurnAction.WriteIso);
                                    burnActions.Add(BurnAction.WriteDVDVideo);
                                }
                            }
                            else
                            {
                                if (Log.IsInfoEnabled)
                                    Log.Info("rewritable disc needs erase");
                                m_GarbageLayout.DelAll();
                                UpdateStatusText(StringResources.EraseBeforeBurning, MessageLevel.Warning);
                                // Unwritable rewritable media are not ejected. They offer Erase
                                // plus two needs-erase markers for ISO and DVD-Video.
                                burnActions.Add(BurnAction.NeedEraseBeforeWriteIso);
                                burnActions.Add(BurnAction.NeedEraseBeforeWriteDVDVideo);
                            }
                            break;

                        // Media types outside both groups are handled like no usable disc: an
                        // insert prompt, an eject and NoDisc.
                        default:
                            if (Log.IsInfoEnabled)
                                Log.Info("unknown disc type");
                            UpdateStatusText(AlnoZa.BurnUtils.StringResources.PleaseInsertDisc, MessageLevel.Information);
                            burnController.EjectDisc(GetProvider().Get(Main.PN.RecorderIndex.ToString(), 0));
                            burnActions.Add(BurnAction.NoDisc);
                            m_GarbageLayout.DelAll();
                            break;
                    }
                }
            }

            // Reached on every path, so the scanning flag is cleared and controls are re-enabled
            // even when no writable disc was found.
            SetControlsEnabled(true);
            isScanning = false;
            UpdateControls();

            if (Log.IsInfoEnabled)
                Log.Info("UpdateBurnActions done");
        }
    }
}
