/*
 * Runs one disc job (an erase, a burn, or an erase followed by a burn) on a BackgroundWorker and
 * reports each step to a progress dialog. Start hands the request to DoWork, which copies its
 * settings into fields, locks the device, starts the first step and then blocks on doneEvent.
 * After that, status handlers drive the job. An erase's busy status schedules a timer tick that
 * either ends an erase-only job or starts the burn. Write and track statuses update the dialog,
 * and the verify handlers take over when verification follows the burn. The job ends in Finish or
 * CloseCancelled, which unlock the device and release DoWork.
 */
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
      /// <summary>
      /// Read by StartErase and by the erase progress scaling. DoWork overwrites the request's
      /// value with true before the erase starts.
      /// </summary>
      private bool quickErase;
      private BackgroundWorker worker;
      private IFileLayout fileLayout;
      private DVDEngine engine;
      private IDataImage dataImage;
      private IProgressDlg progressDlg;
      /// <summary>
      /// Set once an erase has started. It tells StartBurn to drop the erase status line, and it
      /// tells the write progress to start at 10% instead of 0.
      /// </summary>
      private bool eraseStarted;
      private bool eraseOnly;
      /// <summary>
      /// True between starting an image burn and its first running status, which swaps the
      /// preparing line for the image path and an image-burning line.
      /// </summary>
      private bool imageBurnPending;
      private bool burnFromImage;
      private bool isBurning;
      private bool firstVerifyFile;
      /// <summary>
      /// Set by any failed file check during verification. Together with the matched count, it
      /// decides the outcome in OnVerifyComplete.
      /// </summary>
      private bool verifyFailed;
      /// <summary>
      /// Once set by Cancel, ShowProcessString stops changing the dialog, and the verify handlers
      /// switch to their cancel branches.
      /// </summary>
      private bool cancelled;
      private bool verifyAfterBurn;
      private bool ejectWhenDone;
      /// <summary>
      /// Empty until the first track file status arrives. It then holds the file whose line is
      /// shown in the current colour.
      /// </summary>
      private string currentFileName;
      private string currentVerifyFile;
      private string imageFilePath;
      private string cultureName;
      /// <summary>
      /// One-shot timer. Its callback runs on a thread-pool thread, so OnTimerTick sets its own UI
      /// culture.
      /// </summary>
      private Timer timer;
      private TimerCallback timerCallback;
      /// <summary>
      /// Auto-reset event that keeps DoWork, and so the worker, running until Finish or
      /// CloseCancelled sets it.
      /// </summary>
      private EventWaitHandle doneEvent;

      public DiscBurnWorker(Log log)
      {
         this.log = log;
         this.worker = new BackgroundWorker();
         this.worker.DoWork += new DoWorkEventHandler(this.DoWork);
         this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnWorkerCompleted);
         this.worker.ProgressChanged += new ProgressChangedEventHandler(this.OnProgressChanged);
         this.worker.WorkerReportsProgress = true;
         this.worker.WorkerSupportsCancellation = true;
         this.timerCallback = new TimerCallback(this.OnTimerTick);
         // Created without a due time, so it does not fire until OnEraseStatus calls Change.
         this.timer = new Timer(this.timerCallback);
         this.doneEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
      }

      private struct IconNames
      {
         public const string DriveIcon = "driveIcon";

         public const string SuccessIcon = "successIcon";

         public const string ErrorIcon = "errorIcon";
      }

      private static void SetUICulture(string cultureName)
      { Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName); }

      /// <summary>
      /// Stores the dialog and queues the request to DoWork, then returns 0 at once.
      /// BackgroundWorker throws if this is called while a previous job's DoWork is still running.
      /// </summary>
      public int Start(IProgressDlg progressDlg, Z6n2KSKh7h9rN85fdH.BurnRequest request)
      {
         this.progressDlg = progressDlg;
         this.worker.RunWorkerAsync(request);
         return 0;
      }

      private void DoWork(object sender, DoWorkEventArgs e)
      {
         // Polls every 100 ms until the dialog reports it is ready, because every later step
         // writes to it.
         while (!this.progressDlg.Ready)
         { Thread.Sleep(100); }
         this.cultureName = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).CultureName;
         // CurrentUICulture is per thread, so it is set here for the worker thread before any
         // localized string is read.
         DiscBurnWorker.SetUICulture(this.cultureName);
         this.progressDlg.SetCaptionBase(string.Empty, true);
         this.eraseStarted  = false;
         this.cancelled  = false;
         this.device  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).Device;
         this.engine  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).Engine;
         this.dataImage  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).DataImage;
         this.fileLayout          = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).FileLayout;
         this.eraseOnly  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).EraseOnly;
         this.quickErase  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).QuickErase;
         this.verifyAfterBurn  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).VerifyAfterBurn;
         this.ejectWhenDone  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).EjectWhenDone;
         this.burnFromImage  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).BurnFromImage;
         this.imageFilePath  = ((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).ImageFilePath;
         IDiscInfo discInfo = this.device.GetDiscInfo();
         BurnerTypes.DiscInfo discTypeInfo = BurnerTypes.GetDiscTypeInfo(discInfo.GetMediaType());
         Icon driveIcon;
         // Fetches the icon of the first optical drive for the header line. Any failure, including
         // a machine with no drives at all where GetCdRomDriveName throws, leaves the header
         // without an icon.
         try
         {
            SHFILEINFO shinfo = new SHFILEINFO();
            Win32.SHGetFileInfo(this.GetCdRomDriveName(), 0U, ref shinfo, (uint)Marshal.SizeOf(
               shinfo), 257U);
            // The icon is cloned before its handle is destroyed, so the kept copy stays valid.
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
         // Forces a quick erase whatever the request asked for. This also selects the quick-erase
         // branch of the progress scaling in OnEraseStatus.
         this.quickErase = true;
         // The device stays locked until Finish or CloseCancelled unlocks it.
         this.device.Lock();
         if (((Z6n2KSKh7h9rN85fdH.BurnRequest)e.Argument).Erase)
         { this.StartErase(); }
         else
         { this.StartBurn(); }
         // Blocks the worker thread while the status handlers run the rest of the job.
         this.doneEvent.WaitOne();
      }
      
      /// <summary>
      /// Returns the root name of the first CD-ROM drive. If there is none, it falls back to the
      /// first drive of any type.
      /// </summary>
      private string GetCdRomDriveName()
      {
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
         // A false return means the erase never started, so the job ends at once with the
         // not-started message.
         if (!this.device.EraseDisc(this.quickErase, this.device.GetMaxWriteSpeed()))
         {
            this.Finish(false, StringResources.ErasingNotStart);
         }
         else
         {
            // Marks the erase as begun. StartBurn and the write progress read this flag later.
            this.eraseStarted = true;
            this.progressDlg.AddProcessString(new ProcessingString(StringResources.ErasingInProgress,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
         }
      }

      public void OnEraseStatus(object sender, OnEraseStatusEventArgs e)
      {
         // Handlers may run on another thread, so the UI culture is set again for the resource
         // strings used here.
         DiscBurnWorker.SetUICulture(this.cultureName);
         switch (e.status)
         {
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Busy:
               // A busy status fires one tick immediately (due 0, no period). OnTimerTick then
               // decides whether to finish or to burn.
               this.timer.Change(0, Timeout.Infinite);
               break;
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Error:
               this.progressDlg.RemoveLastProcessString();
               this.Finish(false, StringResources.ErasingError);
               break;
            case OnEraseStatusEventArgs.eEraseStatusCode.kErase_Status_Progress:
               int progress = e.progress;
               // A quick erase reports 1–89. When a burn follows, the value is divided by 10 so
               // the erase fills only the first tenth of the bar: 50 gives 5 with integer
               // division. An erase-only job shows it unscaled. A full erase shows 1–99 as is.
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

      public void OnTimerTick(object state)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         // Disarms the timer so the tick runs only once per busy status.
         this.timer.Change(Timeout.Infinite, 0);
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
         // Removes the erase-in-progress line added by StartErase.
         if (this.eraseStarted)
         { this.progressDlg.RemoveLastProcessString(); }
         this.progressDlg.EnableBtnClose(true);
         // Burns either from an image file or from the prepared data image. Both paths show a
         // preparing line, and both end the job at once if the write cannot start.
         if (this.burnFromImage)
         {
            if (!this.dataImage.WriteDiscFromImageFile(this.imageFilePath, this.device))
            {
               this.Finish(false, StringResources.BurningNotStart);
            }
            else
            {
               // An empty name makes OnTrackFileStatus treat the next file status as the first.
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

      public void OnWriteStatus(object sender, OnWriteStatusEventArgs e)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         switch (e.status.GetWriteStatusCode())
         {
            case IWriteStatus.eWriteStatusCode.kWriteStatusCloseTrack:
               this.progressDlg.EnableBtnClose(false);
               this.progressDlg.RemoveLastProcessString();
               // Re-adds the last file, or the image path, without the current colour so it reads
               // as done, then shows the closing-track line.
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
               int imageProgress = e.status.GetImageProgress();
               // After an erase, burning fills 10–100%: image progress 50 becomes 10 + 0.5 × 90 =
               // 55. Without an erase it is shown as is.
               double percent = this.eraseStarted
                  ? 10.0 + imageProgress / 100.0 * 90.0
                  : imageProgress;
               this.progressDlg.SetProgress(percent);
               // On the first running status of an image burn, the preparing line is replaced by
               // the image path and an image-burning line.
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
               // With verification enabled, nothing is done here; OnVerifyComplete finishes the
               // job instead.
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
               e.status.GetCurrentTrack();
               this.isBurning = false;
               this.Finish(false, StringResources.BurningError);
               break;
         }
      }

      /// <summary>
      /// Passing null removes the last dialog line, and any other value appends it. Both are
      /// ignored once the job is cancelled, so the cancel line stays visible.
      /// </summary>
      private void ShowProcessString(ProcessingString line)
      {
         if (this.cancelled)
         { return; }
         if (line == null)
         {
            this.progressDlg.RemoveLastProcessString();
         }
         else
         { this.progressDlg.AddProcessString(line); }
      }

      public void OnTrackFileStatus(object sender, OnTrackFileStatusEventArgs e)
      {
         DiscBurnWorker.SetUICulture(this.cultureName);
         // For the first file, the preparing line is replaced by the file name and a burning
         // status line.
         if (this.currentFileName.Equals(string.Empty))
         {
            this.currentFileName = e.status.GetFileName();
            this.ShowProcessString(null);
            this.ShowProcessString(new ProcessingString(this.currentFileName,
               this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.ShowProcessString(new ProcessingString(StringResources.FileBurning,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
         }
         else if (!this.currentFileName.Equals(e.status.GetFileName()))
         {
            this.ShowProcessString(null);
            this.ShowProcessString(null);
            this.ShowProcessString(new ProcessingString(this.currentFileName));
            this.ShowProcessString(new ProcessingString(e.status.GetFileName(),
               this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.ShowProcessString(new ProcessingString(StringResources.FileBurning,
               this.progressDlg.GetColor(ProgressColorKind.Current), true));
            this.currentFileName = e.status.GetFileName();
         }
      }

      public void OnVerifyStart(object sender, DataImage_OnFileVerifyStartEventArgs e)
      {
         this.progressDlg.SetCaptionBase(StringResources.Verification, true);
         this.progressDlg.SetProgress(0);
         // Replaces the last line with an empty spacer and adds the verification status line.
         // OnVerifyFile then appends the file line, so three lines are removed at the end.
         this.ShowProcessString(null);
         this.ShowProcessString(new ProcessingString(string.Empty));
         this.ShowProcessString(new ProcessingString(StringResources.VerificationData,
            this.progressDlg.GetColor(ProgressColorKind.Current), true));
         // Resets the per-verification state before the first file callback arrives.
         this.firstVerifyFile = true;
         this.verifyFailed = false;
         this.currentVerifyFile = "";
         this.progressDlg.EnableBtnClose(true);
      }

      public void OnVerifyFile(object sender, DataImage_OnFileVerifyEventArgs e)
      {
         IDataItem dataItem = e.dataItem;
         if (this.cancelled)
         {
            // Removes the file, status and spacer lines added for verification, and stops further
            // checks through e.cancel.
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            this.progressDlg.RemoveLastProcessString();
            e.cancel = true;
            Application.DoEvents();
         }
         else
         {
            switch (e.fvStatus)
            {
               // Any of these results marks the verification as failed and asks for it to stop.
               // The file line below is still updated.
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileNotFound:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileMissmatch:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileCorrupted:
               case DataImage_OnFileVerifyEventArgs.eFileVerifyStatusCode.kFileVerify_Status_FileTooBig:
                  this.verifyFailed = true;
                  e.cancel = true;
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

            // Completed files plus the fraction of the current one, each worth 100 / fileCount.
            // For file 3 of 4 with 500 of 1000 bytes compared: 2/4 × 100 + 0.5/4 × 100 = 62.5. A
            // zero byte total counts the current file as 0.
            double percent = (double)(e.fileIndex - 1U) / e.fileCount * 100.0 +
                         (e.fileBytesTotal == 0.0
                            ? 0.0
                            : (double)e.fileBytesCompared / e.fileBytesTotal /
                              e.fileCount * 100.0);
            this.progressDlg.SetProgress(percent);
            this.firstVerifyFile = false;
            // Processes pending window messages so the dialog can redraw during the checks.
            Application.DoEvents();
         }
      }

      public void OnVerifyComplete(object sender, DataImage_OnFileVerifyCompleteEventArgs e)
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
            // Success needs every file matched and no failed check recorded by OnVerifyFile.
            if (e.matchedFiles == e.fileCount && !this.verifyFailed)
            {
               this.Finish(true, StringResources.BurningAndVerifySuccess);
            }
            else
            {
               this.Finish(false, StringResources.VerifyFailed);
            }
         }
      }

      /// <summary>
      /// Left empty; the dialog learns the outcome from Finish or CloseCancelled before DoWork
      /// returns.
      /// </summary>
      private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      { }

      private void CloseCancelled()
      {
         // Cancelled jobs close the dialog instead of showing a result line. Unlocking and setting
         // doneEvent release the device and DoWork.
         this.progressDlg.HideAndClear();
         this.device.Unlock();
         Application.DoEvents();
         this.doneEvent.Set();
      }

      /// <summary>
      /// Marks the job cancelled and replaces the last two lines with the cancel message in the
      /// error colour, then asks the data image to stop writing. The write aborted status or the
      /// verify handlers finish the cleanup.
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
      /// success is the outcome and message the text shown. The eject happens only after a
      /// successful burn. An erase-only job or a failure refreshes the drive instead.
      /// </summary>
      public void Finish(bool success, string message)
      {
         // Unlocks the device locked in DoWork before ejecting or refreshing it.
         this.device.Unlock();
         this.progressDlg.DisplayMode = ProgressDisplayMode.Completed;
         if (this.ejectWhenDone && !this.eraseOnly && success)
         { this.device.Eject(true); }
         else
         { this.device.Refresh(true); }
         Functions.PlayFinishSound(success ? Functions.FinishSound.Success : Functions.FinishSound.Error);
         Icon image = !success ? Resources.errorIcon : Resources.successIcon;
         // Picks the status text shown beside the message for failure or success.
         string str = !success ? b.ResourceStrings.vRtjKeH6K(38) : b.ResourceStrings.vRtjKeH6K(60);
         Color prColor = !success
            ? this.progressDlg.GetColor(ProgressColorKind.Error)
            : this.progressDlg.GetColor(ProgressColorKind.Success);
         this.progressDlg.AddProcessString(new ProcessingString(message, image, str, prColor));
         // Releases DoWork, which lets the worker finish.
         this.doneEvent.Set();
      }

      private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
      { }

      /// <summary>
      /// Only sets the worker's cancellation request. Stopping the write itself goes through
      /// Cancel.
      /// </summary>
      public void StopWorker()
      { this.worker.CancelAsync(); }
   }
}
