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

        private const int WJIOJT2lue = 60;
        private List<BurnAction> XteOzfcMkD = new List<BurnAction>();
        private string d8Q0IKQ8VF = "";
        private MediaFileLayout TDXO9pmJ5E = new MediaFileLayout();
        private List<DeviceScan.DeviceBurnInfo> LPDOXKxHDr = new List<DeviceScan.DeviceBurnInfo>();
        private IBurnerManager JZmOp6R186;
        private BurnController TtFOwoHcIX;
        private ProgressForm xKyOBt6tgL = new ProgressForm();
        private OpenFileDialog VoP0C5wpPc;
        private Stack rypOiHL1T9 = new Stack();
        private ListViewColumnSorter tFtO2srj2N = new ListViewColumnSorter();
        private long igFOK7w9Bi;
        // True from the start of a drive scan until its result is shown.
        private bool NJS0rtd0wy;
        // True once the options window's recorder list has changed the saved recorder.
        private bool UyI0OnYiid;

        public Main()
        {
            InitializeComponent();
            if (GetProvider().getString(PN.TempDirectory.ToString()) == "")
                GetProvider().set(PN.TempDirectory.ToString(), Path.GetTempPath());

            m_GarbageLayout = new MediaFileLayout();
            optionsForm = new OptionsForm();
            PushRootFolder();
            h0x0vZma1l.ListViewItemSorter = tFtO2srj2N;

            JZmOp6R186 = new BurnerManager();
            TtFOwoHcIX = new BurnController(Log, JZmOp6R186);
            TtFOwoHcIX.DeviceListScanned += BurnerInfoHandler;
            TtFOwoHcIX.Progress += BurnProgressHandler;
            TtFOwoHcIX.TaskComplete += TaskCompleteHandler;
            TtFOwoHcIX.WorkCompleted += WorkCompletedHandler;
            xKyOBt6tgL.CancelClick += (sender, e) => TtFOwoHcIX.CancelBurn();

            NJS0rtd0wy = true;
            TtFOwoHcIX.StartBurn(new BurnRequest { ListDevices = true });
        }

        private void BurnProgressHandler(object sender, ProgressChangedEventArgs e)
        {
            xKyOBt6tgL.SetProgress(GetProgressPercentage(e));
            BurnProgressInfo info = GetProgressUserState(e) as BurnProgressInfo;
            if (info == null)
                return;
            if (info.burnerError != null)
                xKyOBt6tgL.AddProcessString(info.burnerError.Message, GetRedColor());
            else if (info.OtherException != null)
                xKyOBt6tgL.AddProcessString(info.OtherException.Message, GetRedColor());
        }

        private void TaskCompleteHandler(object sender, TaskCompleteEventArgs e)
        {
            if (e.Cancelled)
                xKyOBt6tgL.AddProcessString((string)GetCancelledText(), GetRedColor());
            else if (e.TaskKind == BurnWriteActionType.FormattingMedia)
                xKyOBt6tgL.AddProcessString(StringResources.EraseComplete, GetWindowTextColor());
            else
                xKyOBt6tgL.AddProcessString(StringResources.BurnComplete, GetWindowTextColor());
        }

        /// <summary>
        /// After a burn or erase job its uncaught error, if any, is shown, the progress form can be
        /// closed and the drives are scanned again; the scan starts once BurnController has
        /// finished raising this job's events.
        /// </summary>
        private void WorkCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            if (NJS0rtd0wy)
                return;
            if (e.Error != null)
                xKyOBt6tgL.AddProcessString(e.Error.Message, GetRedColor());
            xKyOBt6tgL.EnableBtnClose(true);
            NJS0rtd0wy = true;
            BeginInvoke((MethodInvoker)(() => TtFOwoHcIX.StartBurn(new BurnRequest { ListDevices = true })));
        }

        /// <summary>
        /// Waits until a drive scan that is still running has ended, since BurnController runs one
        /// job at a time.
        /// </summary>
        private void PrepareWorker()
        {
            while (TtFOwoHcIX.IsWorking())
            {
                Application.DoEvents();
                SleepThread(10);
            }
        }

        private void SetControlsEnabled(bool enable)
        {
            wxm0jwKBAt.Enabled = enable;
            h0x0vZma1l.Enabled = enable;
            rBw0yWmGKI.Enabled = enable;
            btnErase.Enabled = enable;
            uMW0h1Flqn.Enabled = enable;
            Ekm0G7NAme.Enabled = enable;
            eOW0Wabnmf.Enabled = enable;
        }

        /// <summary>
        /// Lists the current folder in the chosen order; adding is offered at the root only and
        /// not while an image is open.
        /// </summary>
        private void UpdateControls()
        {
            ScanPath(GetCurrentFolder());
            h0x0vZma1l.Sort();
            Ekm0G7NAme.Enabled = GetCurrentFolder() == "" && d8Q0IKQ8VF == "";
            eOW0Wabnmf.Enabled = GetCurrentFolder() == "" && d8Q0IKQ8VF == "";
        }

        private void UpdateStatusText(string text, MessageLevel level)
        {
            p5F0Lttbe0.Text = text;
            p5F0Lttbe0.ForeColor = level == MessageLevel.Warning ? GetRedColor() : GetControlTextColor();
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
            if (h0x0vZma1l.SmallImageList == null)
                h0x0vZma1l.SmallImageList = new ImageList();
            object images = GetImageListImages(h0x0vZma1l.SmallImageList);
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

        private void OUvO66AmXu(object sender, EventArgs e)
        {
            GetProvider().set(PN.RecorderIndex.ToString(), optionsForm.DriveCombo.SelectedIndex);
            UyI0OnYiid = true;
        }
    }
}
