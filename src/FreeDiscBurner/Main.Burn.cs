/*
 * Handles the burn side of the main form: the Start button picks one of three jobs from the
 * current burn actions and whether an image path is set, builds a BurnRequest from saved settings
 * and hands it to the burn controller while a progress form is shown. The ISO and erase parameter
 * builders feed those requests. The temp-directory check resolves and saves the staging folder
 * that a data burn needs. The add-files and recorder handlers update the saved settings that these
 * requests later read.
 */
using System;
using System.Windows.Forms;
using AlnoZa.AppFx;
using static AlnoZa.AppFxApi.Defs;
using AlnoZa.BurnUtils;
using AlnoZa.DiscBurnerApi;
using AlnoZa.DiscBurnerApi.Defs;
using AlnoZa.DiscBurnerApi.InputParams;
using System.IO;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using DiscBurning;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        #region Обработка кнопок формы

        #region private void _burnerForm_BtnStartClick(object sender, System.EventArgs e)
        /// <summary>
        /// Click на Btn Start 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _burnerForm_BtnStartClick(object sender, System.EventArgs e)
        {
            if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Start");

            // A failed validation refreshes the burn actions with false and stops before any burn
            // is started.
            if (!ValidateBeforeBurn())
            {
                UpdateBurnActions(false);
                return;
            }

            // The branches are tried in order and each started burn returns at once. A data burn
            // applies only when no image path is set, and an ISO burn only when one is.
            if (burnActions.Contains(BurnAction.WriteData) && imagePath == "")
            {
                #region Запись данных на диск
                if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Write data");

                // The staging folder must resolve and its drive must have enough free space; if
                // either check fails, the actions are refreshed and nothing is started.
                if (!IsTempDirectory() || !CheckFreeSpaceOfTempDrive())
                {
                    UpdateBurnActions(false);
                    return;
                }

                // Every branch runs the same steps: disable the controls, clear the progress form,
                // prepare the worker, start the burn, then show progress with its Close button
                // disabled.
                SetControlsEnabled(false);
                progressForm.HideAndClear();
                PrepareWorker();
                // The recorder index comes from the saved setting written by the recorder combo
                // box, with 0 as the default.
                burnController.StartBurn(new BurnRequest { BurnerIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0), BurnFiles = true, FilesParams = GetInputParamsToBurnFiles() });
                progressForm.ShowProgressForm(string.Empty, false);
                progressForm.EnableBtnClose(false);
                return;
                #endregion
            }

            if (burnActions.Contains(BurnAction.WriteIso) && imagePath != "")
            {
                #region Запись ISO образа на диск
                if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Write ISO image");

                SetControlsEnabled(false);
                progressForm.HideAndClear();
                PrepareWorker();
                burnController.StartBurn(new BurnRequest { BurnerIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0), BurnIso = true, IsoParams = WriteIsoInputParams() });
                progressForm.ShowProgressForm(string.Empty, false);
                progressForm.EnableBtnClose(false);
                return;
                #endregion
            }

            // This branch is reached only when WriteIso is absent and an image is set, because the
            // WriteIso branch returns earlier. One request then carries both the erase and the ISO
            // burn.
            if (burnActions.Contains(BurnAction.NeedEraseBeforeWriteIso) && imagePath != "")
            {
                #region Очистка диска и запись ISO образа
                if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Show ask dialog");

                string s = StringResources.DiscContainsData + Environment.NewLine + StringResources.DiscWillBeCleaned + Environment.NewLine + StringResources.WriteAnotherMediaType;
                if (MessageBox.Show(s, StringResources.DiscBurnerAppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Erase disc and write ISO image");

                    // Очистка перед записью
                    SetControlsEnabled(false);
                    progressForm.HideAndClear();
                    PrepareWorker();
                    burnController.StartBurn(new BurnRequest { BurnerIndex = GetProvider().Get(PN.RecorderIndex.ToString(), 0), EraseMedia = true, EraseParams = EraseInputParams(), BurnIso = true, IsoParams = WriteIsoInputParams() });
                    progressForm.ShowProgressForm(string.Empty, false);
                    progressForm.EnableBtnClose(false);
                    return;
                }

                // When the user answers No, nothing is started and the actions are refreshed with
                // true. If no branch matches, the method ends without doing anything.
                if (Log.IsInfoEnabled) Log.Info("[_burnerForm_BtnStartClick] Cancel write to erased disc");
                UpdateBurnActions(true);
                #endregion
            }
        }
        #endregion

        #region private void _burnerForm_BtnAddFilesClick(object sender, System.EventArgs e)
        /// <summary>
        /// Click на Btn Add Files 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _burnerForm_BtnAddFilesClick(object sender, System.EventArgs e)
        {
            // A new dialog is created on each click and kept in the openFileDialog field.
            openFileDialog = new OpenFileDialog();
            openFileDialog.FilterIndex = 8;
            openFileDialog.Multiselect = true;
            openFileDialog.RestoreDirectory = true;

            // The dialog opens in the last saved folder; the default is an empty string.
            string folderPath = GetProvider().Get(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString(), "");

            openFileDialog.InitialDirectory = folderPath;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Every selected path goes through AddPath, one at a time.
                foreach (string selname in openFileDialog.FileNames)
                    AddPath(selname);

                // The folder of the first selected file is stored as the next initial directory.
                GetProvider().set(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString(), Path.GetDirectoryName(openFileDialog.FileName));
            }

            // The content is refreshed even when the dialog is cancelled.
            RefreshContent();
        }
        #endregion

        #endregion

        #region private void _cmbRecorders_SelectedIndexChanged(object sender, System.EventArgs e)
        private void _cmbRecorders_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (Log.IsInfoEnabled) Log.Info("[MenuRecorders_SelectedIndexChanged]");

            // The saved index is the one read back as BurnerIndex when the next burn starts. The
            // burn actions are then re-evaluated for the new recorder.
            GetProvider().set(PN.RecorderIndex.ToString(), cmbRecorders.SelectedIndex);

            UpdateBurnActions(true);

            if (Log.IsInfoEnabled) Log.Info("[MenuRecorders_SelectedIndexChanged] Done");
        }
        #endregion

        #region private InputParamsToBurnIso WriteIsoInputParams()
        /// <summary>
        /// Записать образ на диск - входные параметры 
        /// </summary>
        /// <returns></returns>
        private InputParamsToBurnIso WriteIsoInputParams()
        {
            if (Log.IsInfoEnabled) Log.Info("[WriteIsoInputParams] Burn ISO image parameters");

            #region InputParamsToBurnIso r;

            // The disc is closed and not continued as multisession, no verification is done, and
            // exclusive access is requested.
            InputParamsToBurnIso r = new InputParamsToBurnIso();
            r.FilePath = imagePath;
            r.EjectMedia = GetProvider().getBool(PN.Eject.ToString());
            r.CloseMedia = true;
            r.ExclusiveAccess = true;
            // A null or empty disc title falls back to DefaultVolumeName().
            r.VolumeName = String.IsNullOrEmpty(GetProvider().getString(PN.DiscTitle.ToString())) ? DefaultVolumeName() : GetProvider().getString(PN.DiscTitle.ToString());
            r.VerificationLevel = BurnVerificationType.None;
            // The saved speed setting is passed straight through as the write speed, without any
            // conversion here.
            r.DiscWriteSpeed = GetProvider().getInt(PN.SpeedIndex.ToString());
            r.MaxWaitToFinishSeconds = MaxWaitToFinishSeconds;
            r.ClientName = "freediscburner";
            r.ContinueMultiSession = false;
            #endregion // InputParamsToBurnIso

            return r;
        }
        #endregion

        #region private InputParamsToErase EraseInputParams()
        /// <summary>
        /// Стереть диск - входные параметры 
        /// </summary>
        /// <returns></returns>
        private InputParamsToErase EraseInputParams()
        {
            if (Log.IsInfoEnabled) Log.Info("[EraseInputParams] Erase disc parameters");

            #region InputParamsToErase r;
            // This is a quick erase (FullErase false) that does not eject the disc and does not
            // try to repair unrecognized RW media.
            InputParamsToErase r = new InputParamsToErase();
            r.EjectMedia = false;
            r.ExclusiveAccess = true;
            r.ClientName = "freediscburner";
            r.RepairUnrecognizedRwMedia = false;
            r.FullErase = false;
            #endregion // InputParamsToErase

            return r;
        }
        #endregion

        #region private bool IsTempDirectory()
        /// <summary>
        /// Синхронизация временного каталога
        /// </summary>
        /// <returns></returns>
        private bool IsTempDirectory()
        {
            if (Log.IsInfoEnabled) Log.Info("[IsTempDirectory] Try using ");

            string tmpDir = GetProvider().getString(PN.TempDirectory.ToString());
            string prefix = "FreeDiscBurner";

            // Trailing backslashes are collapsed to one so that a drive root compares equal to
            // Path.GetPathRoot. For example, "D:\\" becomes "D:\", which matches its root "D:\",
            // ignoring case.
            tmpDir = tmpDir.TrimEnd('\\') + "\\";

            if (tmpDir.ToLower() == Path.GetPathRoot(tmpDir).ToLower())
            {
                // When the setting is a bare drive root, the first free subfolder name is used
                // instead. The candidates are FreeDiscBurner, then FreeDiscBurner1,
                // FreeDiscBurner2 and so on, because counter++ appends the number before
                // incrementing it.
                string folder = prefix;
                int counter = 1;
                while (Directory.Exists(Path.Combine(tmpDir, folder)))
                    folder = prefix + counter++;

                tmpDir = Path.Combine(tmpDir, folder);
            }

            // If the folder cannot be created, the burner manager's stash folder is used in its
            // place, provided it exists. Otherwise the user is told and the data burn is aborted.
            if (!FileUtils.CreateDirectoryWithAlternate(tmpDir, burnerManager.GetTempDirectoryForStashFiles()))
            {
                if (!Directory.Exists(burnerManager.GetTempDirectoryForStashFiles()))
                {
                    MessageBox.Show("Cannot create the temporary folder.");
                    if (Log.IsErrorEnabled) Log.Error("Error cant init temp folder" + tmpDir);
                    return false;
                }

                tmpDir = burnerManager.GetTempDirectoryForStashFiles();
            }

            // The resolved path is saved back, so a root setting is replaced by the chosen
            // subfolder for later runs.
            GetProvider().set(PN.TempDirectory.ToString(), tmpDir);

            if (Log.IsInfoEnabled) Log.Info("[IsTempDirectory] tmpFiles " + tmpDir);

            return true;
        }
        #endregion

        #region внутреннии функции

        /// <summary>
        /// Pushes the form's current data into the settings provider through
        /// UpdateProviderData(true).
        /// </summary>
        private void UpdateData(int p)
        {
            if (Log.IsInfoEnabled) Log.Info("[UpdateData] Update data to provider");

            UpdateProviderData(true);

            if (Log.IsInfoEnabled) Log.Info("[UpdateData] Update data to cur configuration provider");
        }

        #endregion
    }
}
