using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.BurnUtils;
using AlnoZa.DialogForms;
using AlnoZa.DiscBurnerApi;
using AlnoZa.DiscBurnerApi.Defs;
using BurnProgress;
using DiscBurning;
using static AlnoZa.DiscBurnerApi.MediaItem;

namespace FreeDiscBurner
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Setting names of the main window.
        /// </summary>
        public enum PN
        {
            RecorderIndex,
            TempDirectory,
            Eject,
            DiscTitle,
            SpeedIndex,
            ISO9660Check,
            JolietCheck,
            UDFCheck,
            FinalizeDisc
        }

        private const int MaxWaitToFinishSeconds = 60;
        private List<BurnAction> burnActions = new List<BurnAction>();
        private string imagePath = "";
        private MediaFileLayout compilationLayout = new MediaFileLayout();
        private List<DeviceScan.DeviceBurnInfo> burnerInfoList = new List<DeviceScan.DeviceBurnInfo>();
        private IBurnerManager burnerManager;
        private BurnController burnController;
        private ProgressForm progressForm = new ProgressForm();
        private OpenFileDialog openFileDialog;
        private Stack folderStack = new Stack();
        private ListViewColumnSorter columnSorter = new ListViewColumnSorter();
        private long discSizeKb;
        // True from the start of a drive scan until its result is shown.
        private bool isScanning;
        // True once the options window's recorder list has changed the saved recorder.
        private bool recorderChangedInOptions;

        public Main()
        {
            InitializeComponent();
            if (GetProvider().getString(PN.TempDirectory.ToString()) == "")
                GetProvider().set(PN.TempDirectory.ToString(), Path.GetTempPath());

            m_GarbageLayout = new MediaFileLayout();
            optionsForm = new OptionsForm();
            PushRootFolder();
            contentList.ListViewItemSorter = columnSorter;

            burnerManager = new BurnerManager();
            burnController = new BurnController(Log, burnerManager);
            burnController.DeviceListScanned += BurnerInfoHandler;
            burnController.Progress += BurnProgressHandler;
            burnController.TaskComplete += TaskCompleteHandler;
            burnController.WorkCompleted += WorkCompletedHandler;
            progressForm.CancelClick += (sender, e) => burnController.CancelBurn();

            isScanning = true;
            burnController.StartBurn(new BurnRequest { ListDevices = true });
        }

        private void BurnProgressHandler(object sender, ProgressChangedEventArgs e)
        {
            progressForm.SetProgress(GetProgressPercentage(e));
            BurnProgressInfo info = GetProgressUserState(e) as BurnProgressInfo;
            if (info == null)
                return;
            if (info.burnerError != null)
                progressForm.AddProcessString(info.burnerError.Message, GetRedColor());
            else if (info.OtherException != null)
                progressForm.AddProcessString(info.OtherException.Message, GetRedColor());
        }

        private void TaskCompleteHandler(object sender, TaskCompleteEventArgs e)
        {
            if (e.Cancelled)
                progressForm.AddProcessString((string)GetCancelledText(), GetRedColor());
            else if (e.TaskKind == BurnWriteActionType.FormattingMedia)
                progressForm.AddProcessString(StringResources.EraseComplete, GetWindowTextColor());
            else
                progressForm.AddProcessString(StringResources.BurnComplete, GetWindowTextColor());
        }

        /// <summary>
        /// After a burn or erase job its uncaught error, if any, is shown, the progress form can be
        /// closed and the drives are scanned again; the scan starts once BurnController has
        /// finished raising this job's events.
        /// </summary>
        private void WorkCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            if (isScanning)
                return;
            if (e.Error != null)
                progressForm.AddProcessString(e.Error.Message, GetRedColor());
            progressForm.EnableBtnClose(true);
            isScanning = true;
            BeginInvoke((MethodInvoker)(() => burnController.StartBurn(new BurnRequest { ListDevices = true })));
        }

        /// <summary>
        /// Waits until a drive scan that is still running has ended, since BurnController runs one
        /// job at a time.
        /// </summary>
        private void PrepareWorker()
        {
            while (burnController.IsWorking())
            {
                Application.DoEvents();
                SleepThread(10);
            }
        }

        private void SetControlsEnabled(bool enable)
        {
            cmbRecorders.Enabled = enable;
            contentList.Enabled = enable;
            btnBurn.Enabled = enable;
            btnErase.Enabled = enable;
            btnRemove.Enabled = enable;
            btnAddFiles.Enabled = enable;
            btnAddFolder.Enabled = enable;
        }

        /// <summary>
        /// Lists the current folder in the chosen order; adding is offered at the root only and
        /// not while an image is open.
        /// </summary>
        private void UpdateControls()
        {
            ScanPath(GetCurrentFolder());
            contentList.Sort();
            btnAddFiles.Enabled = GetCurrentFolder() == "" && imagePath == "";
            btnAddFolder.Enabled = GetCurrentFolder() == "" && imagePath == "";
        }

        private void UpdateStatusText(string text, MessageLevel level)
        {
            statusLabel.Text = text;
            statusLabel.ForeColor = level == MessageLevel.Warning ? GetRedColor() : GetControlTextColor();
        }

        private string DefaultVolumeName()
        {
            return GetNow().ToString("yyyyMMdd_HHmm");
        }

        /// <summary>
        /// The small image of a file is keyed by its extension, folders and paths that are not
        /// files share one; the icons are the ones WinForms gives.
        /// </summary>
        private int GetIconIndex(string path)
        {
            if (contentList.SmallImageList == null)
                contentList.SmallImageList = new ImageList();
            object images = GetImageListImages(contentList.SmallImageList);
            bool isFile = File.Exists(path);
            string key = isFile ? "*" + GetPathExtension(path) : "folder";
            if (!ImagesContainKey(images, key))
                AddKeyedIconToImages(images, key, isFile ? Icon.ExtractAssociatedIcon(path) : SystemIcons.WinLogo);
            return GetImageIndexOfKey(images, key);
        }

        private string GetFileType(string path)
        {
            if (Directory.Exists(path))
                return StringResources.Folder;
            return (((string)GetPathExtension(path)).TrimStart('.').ToUpperInvariant() + " " + StringResources.File).Trim();
        }

        private void OptionsDriveCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetProvider().set(PN.RecorderIndex.ToString(), optionsForm.DriveCombo.SelectedIndex);
            recorderChangedInOptions = true;
        }
    }
}
