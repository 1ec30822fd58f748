using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.BurnerUtils;
using AlnoZa.Resources;
using AlnoZa.SimpleLogger;
using AlnoZa.Utils;
using FreeDiscBurner;
using FreeDiscBurner.Properties;
using NuMediaSoft.NMSDVDNet;
using Timer = System.Threading.Timer;

namespace DiscBurning
{
   internal class DiscBurnWorker
   {
      private Log log;
      private IDevice device;
      private bool quickErase;
      private BackgroundWorker worker;
      private IFileLayout fileLayout;
      private DVDEngine engine;
      private IDataImage dataImage;
      private IProgressDlg progressDlg;
      private bool eraseStarted;
      private bool eraseOnly;
      private bool imageBurnPending;
      private bool burnFromImage;
      private bool isBurning;
      private bool firstVerifyFile;
      private bool verifyFailed;
      private bool cancelled;
      private bool verifyAfterBurn;
      private bool ejectWhenDone;
      private string currentFileName;
      private string currentVerifyFile;
      private string imageFilePath;
      private string cultureName;
      private Timer timer;
      private TimerCallback timerCallback;
      private EventWaitHandle doneEvent;

      public DiscBurnWorker(Log x)
      {
         this.log = x;
         this.worker = new BackgroundWorker();
         this.worker.DoWork += new DoWorkEventHandler(this.DoWork);
         this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnWorkerCompleted);
         this.worker.ProgressChanged += new ProgressChangedEventHandler(this.OnProgressChanged);
         this.worker.WorkerReportsProgress = true;
         this.worker.WorkerSupportsCancellation = true;
         this.timerCallback = new TimerCallback(this.OnTimerTick);
         this.timer = new Timer(this.timerCallback);
         this.doneEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
      }

      private struct IconNames
      {
         public const string DriveIcon = "driveIcon";

         public const string SuccessIcon = "successIcon";

         public const string ErrorIcon = "errorIcon";
      }

      private static void SetUICulture(string x)
      { Thread.CurrentThread.CurrentUICulture = new CultureInfo(x); }

      public int Start(IProgressDlg x, Z6n2KSKh7h9rN85fdH.BurnRequest y)
      {
         this.progressDlg = x;
         this.worker.RunWorkerAsync((object) y);
         return 0;
      }

      private void DoWork(object x, DoWorkEventArgs y)
      {
         // Polls every 100 ms until the dialog can take entries. If the dialog never becomes
         // ready, this loops forever.
         while (!this.progressDlg.Ready)
         { Thread.Sleep(100); }
         this.cultureName = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).dHgIhSSln;
         DiscBurnWorker.SetUICulture(this.cultureName);
         this.progressDlg.SetCaptionBase(string.Empty, true);
         this.eraseStarted  = false;
         this.cancelled  = false;
         this.device  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).vRtjKeH6K;
         this.engine  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).H8WFkaTgr;
         this.dataImage  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).F5wpgbN3v;
         this.fileLayout          = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).mq078DDEG;
         this.eraseOnly  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).f1kTI72Hi;
         this.quickErase  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).au;
         this.verifyAfterBurn  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).QlMN5J74l;
         this.ejectWhenDone  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).av;
         this.burnFromImage  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).yORPwSDE4;
         this.imageFilePath  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).aw;
         IDiscInfo discInfo = this.device.GetDiscInfo();
         BurnerTypes.DiscInfo discTypeInfo = BurnerTypes.GetDiscTypeInfo(discInfo.GetMediaType());
         Icon driveIcon;
         try
         {
            SHFILEINFO shinfo = new SHFILEINFO();
            Win32.SHGetFileInfo(this.GetCdRomDriveName(), 0U, ref shinfo, (uint)Marshal.SizeOf(
               shinfo), 257U);
            // Icon.FromHandle does not own the handle. Cloning first keeps the icon valid after
            // DestroyIcon frees the shell's handle.
            driveIcon = (Icon) Icon.FromHandle(shinfo.hIcon).Clone();
            Win32.DestroyIcon(shinfo.hIcon);
         }
         catch (Exception)
         {
            driveIcon = null;
         }

         this.progressDlg.AddProcessString(new ProcessingString(this.device.GetDeviceString() + b.ResourceStrings.vRtjKeH6K(0) +
                                               discTypeInfo.Name + b.ResourceStrings.vRtjKeH6K(10),
            driveIcon, b.ResourceStrings.vRtjKeH6K(16), SystemColors.WindowText));
         // From here the erase is always quick, whatever the request asked for. The progress
         // scaling in OnEraseStatus depends on this.
         this.quickErase = true;
         // Every path that ends the job goes through Finish or CloseCancelled, and both unlock the
         // device.
         this.device.Lock();
         if (((Z6n2KSKh7h9rN85fdH.BurnRequest)y.Argument).Gbe1pFQeT)
         { this.StartErase(); }
         else
         { this.StartBurn(); }
         // Erase and burn run asynchronously and report through the event handlers below. This
         // wait keeps the background thread alive until Finish or CloseCancelled sets the event,
         // and each of them sets it once per job.
         this.doneEvent.WaitOne();
      }
      
      private string GetCdRomDriveName()
      {
         // Takes the first optical drive, or the first drive of any type if there is none.
         foreach (DriveInfo current in DriveInfo.GetDrives())
         {
            if (current.DriveType != DriveType.CDRom)
            { continue; }
            return current.Name;
         }
         return DriveInfo.GetDrives()[0].Name;
      }

      public void StartErase()
      {
         this.progressDlg.EnableBtnClose(false);
         if (!this.device.EraseDisc(this.quickErase, this.device.GetMaxWriteSpeed()))
         {
            this.Finish(false, StringResources.ErasingNotStart);
         }
         else
         {
            this.eraseStarted = true;
            this.progressDlg.AddProcessString(new ProcessingString(StringResources.ErasingInProgress,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
         }
      }

      public void OnEraseStatus(object x, OnEraseStatusEventArgs y)
      {
         // UI culture is per thread, so every handler sets it again before reading localized
         // strings.
         DiscBurnWorker.SetUICulture(this.cultureName);
         switch (y.status)
         {
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Busy:
               // A Busy status starts a one-shot tick that ends the erase. Either the job finishes
               // or the burn starts.
               this.timer.Change(0, Timeout.Infinite);
               break;
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Error:
               this.progressDlg.RemoveLastProcessString();
               this.Finish(false, StringResources.ErasingError);
               break;
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Progress:
               int progress = y.progress;
               // A quick erase that a burn follows is scaled into 0–9%, so 50 shows as 5. The burn
               // then fills 10–100% (see OnWriteStatus). An erase-only job shows the raw value.
               if (this.quickErase && progress > 0 && progress < 90)
               { this.progressDlg.SetProgress(progress / (this.eraseOnly ? 1 : 10)); }
               else
               {
                  if (!this.quickErase && progress > 0 && progress < 100)
                  { this.progressDlg.SetProgress(progress); }
               }
               break;
         }
      }

      public void OnTimerTick(object x)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         // Disarm the timer first so the erase is never handled twice by repeated ticks.
         this.timer.Change(-1, 0);
         if (this.eraseOnly)
         {
            this.progressDlg.RemoveLastProcessString();
            this.Finish(true, StringResources.ErasingSuccess);
         }
         else
         { this.StartBurn(); }
      }

      public void StartBurn()
      {
         // The erase leaves its "in progress" line last. It is removed before the burn adds its
         // own.
         if (this.eraseStarted)
         { this.progressDlg.RemoveLastProcessString(); }
         this.progressDlg.EnableBtnClose(true);
         if (this.burnFromImage)
         {
            if (!this.dataImage.WriteDiscFromImageFile(this.imageFilePath, this.device))
            {
               this.Finish(false, StringResources.BurningNotStart);
            }
            else
            {
               // An empty name tells OnTrackFileStatus that no file has been shown yet. It must be
               // set here before any track-file event arrives.
               this.currentFileName  = "";
               this.imageBurnPending   = true;
               this.progressDlg.AddProcessString(new ProcessingString(StringResources.PrepareBurning,
                  this.progressDlg.GetColor(ProgressColorKind.Current), true));
            }
         }
         else if (!this.dataImage.WriteDisc(this.device))
         {
            this.Finish(false, StringResources.BurningNotStart);
         }
         else
         {
            this.currentFileName = "";
            this.progressDlg.AddProcessString(new ProcessingString(StringResources.PrepareBurning,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
         }
      }

      public void OnWriteStatus(object x, OnWriteStatusEventArgs y)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         switch (y.status.GetWriteStatusCode())
         {
            case IWriteStatus.eWriteStatusCode.kWriteStatusCloseTrack:
               this.progressDlg.EnableBtnClose(false);
               // The last entry is always the status line. If a file or image line sits under it,
               // that line is re-added in the default colour to mark it done.
               this.progressDlg.RemoveLastProcessString();
               if (!string.IsNullOrEmpty(this.currentFileName))
               {
                  this.progressDlg.RemoveLastProcessString();
                  this.progressDlg.AddProcessString(new ProcessingString(this.currentFileName));
               }
               else if (this.burnFromImage)
               {
                  this.progressDlg.RemoveLastProcessString();
                  this.progressDlg.AddProcessString(new ProcessingString(this.imageFilePath));
               }
               this.progressDlg.AddProcessString(new ProcessingString(StringResources.ClosingTrack,
                  this.progressDlg.GetColor(ProgressColorKind.Current), true));
               break;
            case IWriteStatus.eWriteStatusCode.kWriteStatusRunning:
               int imageProgress = y.status.GetImageProgress();
               // After an erase the burn maps onto 10–100%. For example, image progress 50 gives
               // 10 + 0.5 × 90 = 55.
               double num = this.eraseStarted
                  ? 10.0 + (double)imageProgress / 100.0 * 90.0
                  : (double)imageProgress;
               this.progressDlg.SetProgress(num);
               // The first running status of an image burn replaces the "prepare" line with the
               // image path and an image-burning line. The flag makes this happen once.
               if (this.burnFromImage && this.imageBurnPending)
               {
                  this.progressDlg.RemoveLastProcessString();
                  this.progressDlg.AddProcessString(new ProcessingString(this.imageFilePath,
                     this.progressDlg.GetColor(ProgressColorKind.Current)));
                  this.progressDlg.AddProcessString(new ProcessingString(StringResources.ImageBurning,
                     this.progressDlg.GetColor(ProgressColorKind.Current), true));
                  this.imageBurnPending = false;
               }
               break;
            case IWriteStatus.eWriteStatusCode.kWriteStatusEjectDisc:
               // With verification on, the final result comes from OnVerifyComplete instead.
               if (!this.verifyAfterBurn)
               {
                  this.progressDlg.RemoveLastProcessString();
                  this.isBurning = false;
                  this.Finish(true, StringResources.BurningSuccess);
               }
               break;
            case IWriteStatus.eWriteStatusCode.kWriteStatusAborted:
               this.CloseCancelled();
               this.isBurning = false;
               break;
            case IWriteStatus.eWriteStatusCode.kWriteStatusError:
               this.progressDlg.RemoveLastProcessString();
               // The track number is read but not used.
               y.status.GetCurrentTrack();
               this.isBurning = false;
               this.Finish(false, StringResources.BurningError);
               break;
         }
      }

      private void ShowProcessString(ProcessingString x)
      {
         // After Cancel the dialog already shows the cancel notice, so later updates are dropped.
         // A null entry removes the last line.
         if (this.cancelled)
         { return; }
         if (x == null)
         {
            this.progressDlg.RemoveLastProcessString();
         }
         else
         { this.progressDlg.AddProcessString(x); }
      }

      public void OnTrackFileStatus(object x, OnTrackFileStatusEventArgs y)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         // On the first file, the "prepare" line is replaced. On a change of file, the status and
         // current-file lines are replaced: the previous file is re-added in the default colour,
         // then the new file and status are highlighted. Repeated events for the same file change
         // nothing.
         if (this.currentFileName.Equals(string.Empty))
         {
            this.currentFileName = y.status.GetFileName();
            this.ShowProcessString(null);
            this.ShowProcessString(new ProcessingString(this.currentFileName,
               this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.ShowProcessString(new ProcessingString(StringResources.FileBurning,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
         }
         else if (!this.currentFileName.Equals(y.status.GetFileName()))
         {
            this.ShowProcessString(null);
            this.ShowProcessString(null);
            this.ShowProcessString(new ProcessingString(this.currentFileName));
            this.ShowProcessString(new ProcessingString(y.status.GetFileName(),
               this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.ShowProcessString(new ProcessingString(StringResources.FileBurning,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
            this.currentFileName = y.status.GetFileName();
         }
      }

      public void OnVerifyStart(object x, DataImage_OnFileVerifyStartEventArgs y)
      {
         this.progressDlg.SetCaptionBase(StringResources.Verification, true);
         this.progressDlg.SetProgress(0);
         this.ShowProcessString(null);
         this.ShowProcessString(new ProcessingString(string.Empty));
         this.ShowProcessString(new ProcessingString(StringResources.VerificationData,
            this.progressDlg.GetColor(ProgressColorKind.Current), true));
         this.firstVerifyFile = true;
         this.verifyFailed = false;
         this.currentVerifyFile = "";
         this.progressDlg.EnableBtnClose(true);
      }

      public void OnVerifyFile(object x, DataImage_OnFileVerifyEventArgs y)
      {
         IDataItem dataItem = y.dataItem;
         if (this.cancelled)
         {
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            y.cancel = true;
            Application.DoEvents();
         }
         else
         {
            switch (y.fvStatus)
            {
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileNotFound:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileMissmatch:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileCorrupted:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileTooBig:
                  // Any of these ends verification and makes the result a failure. Other statuses
                  // let it continue.
                  this.verifyFailed = true;
                  y.cancel = true;
                  break;
            }

            if (this.firstVerifyFile)
            {
               this.currentVerifyFile = dataItem.GetSourceFilePath();
               this.ShowProcessString(new ProcessingString(dataItem.GetSourceFilePath(),
                  this.progressDlg.GetColor(ProgressColorKind.Current)));
            }
            else if (!this.currentVerifyFile.Equals(dataItem.GetSourceFilePath()))
            {
               this.ShowProcessString(null);
               this.ShowProcessString(new ProcessingString(dataItem.GetSourceFilePath(),
                  this.progressDlg.GetColor(ProgressColorKind.Current)));
               this.currentVerifyFile = dataItem.GetSourceFilePath();
            }

            // fileIndex is one-based; 0 would wrap the unsigned subtraction. For example, file 3
            // of 4 with half its bytes compared gives 2/4 × 100 + 0.5/4 × 100 = 62.5. A file with
            // zero total bytes adds nothing of its own.
            double num1 = (double)(y.fileIndex - 1U) / (double)y.fileCount * 100.0 +
                         (y.fileBytesTotal == 0.0
                            ? 0.0
                            : (double)y.fileBytesCompared / y.fileBytesTotal /
                              (double)y.fileCount * 100.0);
            this.progressDlg.SetProgress(num1);
            this.firstVerifyFile = false;
            Application.DoEvents();
         }
      }

      public void OnVerifyComplete(object x, DataImage_OnFileVerifyCompleteEventArgs y)
      {
         if (this.cancelled)
         {
            this.CloseCancelled();
         }
         else
         {
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            // Success needs every file matched and no failure status along the way.
            if (y.matchedFiles == y.fileCount && !this.verifyFailed)
            {
               this.Finish(true, StringResources.BurningAndVerifySuccess);
            }
            else
            {
               this.Finish(false, StringResources.VerifyFailed);
            }
         }
      }

      private void OnWorkerCompleted(object x, RunWorkerCompletedEventArgs y)
      { }

      /// <summary>
      /// Ends a cancelled job without a result line, sound or eject.
      /// </summary>
      private void CloseCancelled()
      {
         this.progressDlg.HideAndClear();
         this.device.Unlock();
         Application.DoEvents();
         this.doneEvent.Set();
      }

      /// <summary>
      /// Only requests the stop. The engine reports it later as Aborted, or through the verify
      /// callbacks. The two removed lines are the status and the current item, replaced by the
      /// cancel notice.
      /// </summary>
      public void Cancel()
      {
         Application.DoEvents();
         this.cancelled = true;
         this.progressDlg.RemoveLastProcessString();
         this.progressDlg.RemoveLastProcessString();
         this.progressDlg.AddProcessString(new ProcessingString(CommonData.CancelProcess,
            this.progressDlg.GetColor(ProgressColorKind.Error), true));
         this.dataImage.CancelWrite();
      }

      /// <summary>
      /// x is the outcome and y the message shown. The eject happens only after a successful burn.
      /// An erase-only job or a failure refreshes the drive instead.
      /// </summary>
      public void Finish(bool x, string y)
      {
         this.device.Unlock();
         this.progressDlg.DisplayMode = ProgressDisplayMode.Completed;
         if (this.ejectWhenDone && !this.eraseOnly && x)
         { this.device.Eject(true); }
         else
         { this.device.Refresh(true); }
         Functions.PlayFinishSound(x ? Functions.FinishSound.Success : Functions.FinishSound.Error);
         Icon image = !x ? Resources.errorIcon : Resources.successIcon;
         string str = !x ? b.ResourceStrings.vRtjKeH6K(38) : b.ResourceStrings.vRtjKeH6K(60);
         Color prColor = !x
            ? this.progressDlg.GetColor(ProgressColorKind.Error)
            : this.progressDlg.GetColor(ProgressColorKind.Success);
         this.progressDlg.AddProcessString(new ProcessingString(y, image, str, prColor));
         // Releases DoWork, which ends the background work.
         this.doneEvent.Set();
      }

      private void OnProgressChanged(object x, ProgressChangedEventArgs y)
      { }

      public void StopWorker()
      { this.worker.CancelAsync(); }
   }
}
