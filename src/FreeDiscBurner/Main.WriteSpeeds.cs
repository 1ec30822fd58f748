/*
 * Fills the options form's write-speed combo box from a burner's reported write speeds and, when
 * asked, rebuilds a layout of the entries already on a non-blank inserted disc. SetSpeeds lists
 * each reported speed as an X rating. It then reads a stored speed setting for the disc's media
 * family (CD, DVD or Blu-ray) from the settings provider and selects the first listed speed at or
 * below it, writing the choice back. SetSpeeds reads the optionsForm and m_GarbageLayout fields
 * without checking them, so both must be assigned before it is called.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.BurnUtils;
using AlnoZa.DialogForms;
using AlnoZa.DiscBurnerApi;
using AlnoZa.DiscBurnerApi.Defs;
using AlnoZa.DiscBurnerApi.DiscProperties;
using AlnoZa.DiscBurnerApi.DiscSpec;
using static AlnoZa.DiscBurnerApi.MediaItem;
using AlnoZa.DiscUtils;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using AlnoZa.Resources;
using System.IO;
using AlnoZa.Utils;

namespace FreeDiscBurner
{
    public partial class Main : AlnoZa.AppFx.DvsMain
    {
        private const int MaxComboItemsSpace = 10;
        private OptionsForm optionsForm = null;
        /// <summary>
        /// Holds the top-level directories and files found on a non-blank inserted disc; SetSpeeds
        /// empties it whenever clearGarbage is true.
        /// </summary>
        private MediaFileLayout m_GarbageLayout = null;

        /// <summary>
        /// Items are appended to the combo without removing any already there; clearGarbage alone
        /// decides whether the disc-contents layout is rebuilt.
        /// </summary>
        private void SetSpeeds(DeviceScan.DeviceBurnInfo m_BurnerInfo, bool clearGarbage)
        {
            IList<DiscWriteSpeedInfo> discSpeedsArray;
            int i, speed;
            double recordingSpeed;
            string providerCodePN;
            string speedVal;
            double speedLimit;
            IMediaItem mediaItem;
            MediaFileLayout mediaFileLayout;
            IEnumerator<IMediaItem> childrenEnumerator;

            if (Log.IsInfoEnabled)
            {
                Log.Info("Filling write speeds");
            }

            if (optionsForm.SpeedCombo != null)
            {
                optionsForm.SpeedCombo.Enabled = true;

                discSpeedsArray = m_BurnerInfo.writeSpeeds;

                if (discSpeedsArray != null)
                {
                    // An empty speed list gets a single placeholder entry with value 0, and no
                    // selection is made.
                    if (discSpeedsArray.Count == 0)
                    {
                        optionsForm.SpeedCombo.Items.Add( new ComboBoxItem<int>(0, "12.0X") );
                    }
                    else
                    {
                        for (i = 0; i < discSpeedsArray.Count; i++)
                        {
                            // The drive's raw WriteSpeed is converted to an X multiple for the
                            // inserted media type; combo entries keep the list's order, so combo
                            // index i matches list index i, which the selection loop below relies
                            // on.
                            recordingSpeed = AllDiscSpec.GetDriveRecordingSpeed(m_BurnerInfo.InsertedDiscRecorderType, (uint)discSpeedsArray[i].WriteSpeed);
                            optionsForm.SpeedCombo.Items.Add(recordingSpeed.ToString() + "X");
                            // Reset on every pass, so the first entry stays selected unless the
                            // later loop finds a match.
                            optionsForm.SpeedCombo.SelectedIndex = 0;
                        }

                        // Picks the settings key for the media family; unlisted types get an empty
                        // key.
                        switch (m_BurnerInfo.InsertedDiscRecorderType)
                        {
                            case BurnMediaPhysicalType.Cdrom:
                            case BurnMediaPhysicalType.Cdr:
                            case BurnMediaPhysicalType.Cdrw:
                                providerCodePN = OptionsForm.PN.WriteSpeedCD;

                                break;

                            case BurnMediaPhysicalType.Bdre:
                            case BurnMediaPhysicalType.Bdr:
                            case BurnMediaPhysicalType.Bdrom:
                                providerCodePN = OptionsForm.PN.WriteSpeedBluRay;

                                break;

                            case BurnMediaPhysicalType.Dvdram:
                            case BurnMediaPhysicalType.Dvdrom:
                            case BurnMediaPhysicalType.DvdplusrDuallayer:
                            case BurnMediaPhysicalType.DvddashrDuallayer:
                            case BurnMediaPhysicalType.DvdplusrwDuallayer:
                            case BurnMediaPhysicalType.Dvddashrw:
                            case BurnMediaPhysicalType.Dvddashr:
                            case BurnMediaPhysicalType.Dvdplusrw:
                            case BurnMediaPhysicalType.Dvdplusr:
                                providerCodePN = OptionsForm.PN.WriteSpeedDVD;

                                break;

                            default:
                                providerCodePN = "";

                                break;
                        }

                        speedVal = GetProvider().Get(providerCodePN, string.Empty);

                        speedLimit = 0d;
                        // A value that fails to parse leaves speedLimit at 0, so only a raw speed
                        // of 0 or less can then match.
                        double.TryParse (speedVal, out speedLimit);

                        // Compares raw WriteSpeed values, not X ratings. For example, with speeds
                        // 8000, 4000, 2000 and a stored limit of 5000, index 1 is selected, 1 is
                        // stored as the speed index and "4000" under the family key. If no speed
                        // is at or below the limit, the first entry stays selected and nothing is
                        // stored.
                        for (i = 0; i < discSpeedsArray.Count; i++)
                        {
                            speed = discSpeedsArray[i].WriteSpeed;

                            if (speedLimit >= speed)
                            {
                                optionsForm.SpeedCombo.SelectedIndex = i;
                                GetProvider().set(PN.SpeedIndex.ToString(), optionsForm.SpeedCombo.SelectedIndex);
                                GetProvider().set(providerCodePN, speed.ToString());
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A null speed list gets one entry labelled with the default-speed resource
                    // string.
                    optionsForm.SpeedCombo.Items.Add( new ComboBoxItem<int>(0, Resources.Strings.ComboDefaultSpeed) );
                }
            }

            if (clearGarbage)
            {
                m_GarbageLayout.DelAll();

                if (!m_BurnerInfo.IsInsertedDiscBlank)
                {
                    m_GarbageLayout.DelAll();

                    // The device letter is used as a path; the layout is filled only if it exists
                    // as a directory.
                    if (Directory.Exists(m_BurnerInfo.DeviceLetter))
                    {
                        mediaFileLayout = new MediaFileLayout();
                        // A temporary layout is used to enumerate the disc root; only its direct
                        // children are copied into m_GarbageLayout, each by path.
                        mediaItem = mediaFileLayout.AddDirectory(m_BurnerInfo.DeviceLetter);
                        childrenEnumerator = mediaItem.SubItems.GetEnumerator();
                        try
                        {
                            while (childrenEnumerator.MoveNext())
                            {
                                mediaItem = childrenEnumerator.Current;
                                if (mediaItem.IsDirectory)
                                {
                                    m_GarbageLayout.AddDirectory(mediaItem.Path);
                                }
                                else
                                {
                                    m_GarbageLayout.AddFile(mediaItem.Path);
                                }
                            }
                        }
                        finally
                        {
                            // Runs even if adding an entry throws, so the enumerator is always
                            // released.
                            if (childrenEnumerator != null)
                                childrenEnumerator.Dispose();
                        }
                    }
                }
            }

            if (Log.IsInfoEnabled)
            {
                Log.Info("Write speeds filled");
            }
        }
    }
}
