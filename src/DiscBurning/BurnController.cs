/*
 * Runs disc jobs (erase, file or image burning, and drive scanning) on one BackgroundWorker and
 * turns library callbacks into public events. The burner list starts empty and is filled only by a
 * scan, so a request's BurnerIndex and EjectDisc's index refer to the last scan's order. Callbacks
 * become ReportProgress calls: TaskCompleteEventArgs states go to TaskComplete, and everything
 * else goes to Progress. On completion WorkCompleted fires with the cancel flag, and
 * DeviceListScanned follows when the job was a scan. The current burner and the cancel flag are
 * shared between the worker thread and CancelBurn.
 */
namespace DiscBurning {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using AlnoZa.SimpleLogger;
	using AlnoZa.DiscBurnerApi;
	using AlnoZa.DiscBurnerApi.BurningState;
	using AlnoZa.DiscBurnerApi.InputParams;
	using AlnoZa.DiscBurnerApi.Defs;
	using DeviceScan;
	using BurnProgress;
	using FreeDiscBurner;

	class BurnController {
		Log log__;
		BackgroundWorker bw;

		EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted_;
		EventHandler<TaskCompleteEventArgs> TaskComplete_;
		EventHandler<ProgressChangedEventArgs> ProgressChanged_;
		EventHandler<DeviceListEventArgs> BurnerListCreated_;

		/// <summary>
		/// Source of the device count, device info and burner objects; it is queried only during a
		/// scan.
		/// </summary>
		IBurnerManager Manager_;

		/// <summary>
		/// Burners from the last scan, kept index for index with the DeviceBurnInfo list sent with
		/// DeviceListScanned.
		/// </summary>
		List<IBurner> BurnerList_;
		/// <summary>
		/// Burner of the running job, which CancelBurn stops; it is null before any job and is set
		/// to null for a scan.
		/// </summary>
		IBurner CurrBurner_;
		/// <summary>
		/// Set on the worker thread by ScanDevices, then read and reset in the completion handler,
		/// so DeviceListScanned fires only after a scan job.
		/// </summary>
		volatile bool is_list_request_;
		bool write_is_canceled_;//запрос на отмену записи
		

		/// <summary>
		/// All four events are raised with a null sender.
		/// </summary>
		public event EventHandler<RunWorkerCompletedEventArgs> WorkCompleted {
			add { RunWorkerCompleted_ += value; }
			remove { RunWorkerCompleted_ -= value; }
		}

		public event EventHandler<TaskCompleteEventArgs> TaskComplete {
			add { TaskComplete_ += value; }
			remove { TaskComplete_ -= value; }
		}

		public event EventHandler<ProgressChangedEventArgs> Progress {
			add { ProgressChanged_ += value; }
			remove { ProgressChanged_ -= value; }
		}

		public event EventHandler<DeviceListEventArgs> DeviceListScanned {
			add { BurnerListCreated_ += value; }
			remove { BurnerListCreated_ -= value; }
		}

		public BurnController(Log log_, IBurnerManager manager_) {
			log__ = log_;

			bw = new BackgroundWorker();
			bw.DoWork += bw_DoWork;
			bw.RunWorkerCompleted += bw_RunWorkerCompleted;
			bw.ProgressChanged += bw_ProgressChanged;

			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;

			is_list_request_ = false;

			Manager_ = manager_;
			BurnerList_ = new List<IBurner>();

			CurrBurner_ = null;
		}

		/// <summary>
		/// The index refers to the last scan's list; an index outside it throws from the List
		/// indexer.
		/// </summary>
		public void EjectDisc(int listIndex_) {
			BurnerList_[listIndex_].EjectMedia();
		}

		/// <summary>
		/// RunWorkerAsync throws InvalidOperationException while a job is still running.
		/// </summary>
		public int StartBurn(BurnRequest ManagerOperationInformation_) {
			//запускаем
			bw.RunWorkerAsync(ManagerOperationInformation_);
			return 0;
		}

		/// <summary>
		/// The flag is set before stopping, so callbacks and the completion event report the job as
		/// cancelled; CurrBurner_ must already have been set by a burn or erase.
		/// </summary>
		public void CancelBurn() {
			write_is_canceled_ = true;
			CurrBurner_.StopOperation();
		}

		public bool IsWorking() {
			return bw.IsBusy;
		}

		/// <summary>
		/// An erase runs first; then the first flag set of files, image and device list is acted
		/// on, unless the erase was cancelled.
		/// </summary>
		void bw_DoWork(object sender_, DoWorkEventArgs e_) {
			// Reset for each job so that a cancel from an earlier job does not carry over.
			write_is_canceled_ = false;
			if (((BurnRequest)e_.Argument).EraseMedia) {
				CurrBurner_ = BurnerList_[((BurnRequest)e_.Argument).BurnerIndex];
				DoErase(((BurnRequest)e_.Argument).EraseParams);
			}
			if (((BurnRequest)e_.Argument).BurnFiles && !write_is_canceled_) {
				CurrBurner_ = BurnerList_[((BurnRequest)e_.Argument).BurnerIndex];
				DoBurnFiles(((BurnRequest)e_.Argument).FilesParams);
			}
			else if (((BurnRequest)e_.Argument).BurnIso && !write_is_canceled_) {
				CurrBurner_ = BurnerList_[((BurnRequest)e_.Argument).BurnerIndex];
				DoBurnIso(((BurnRequest)e_.Argument).IsoParams);
			}
			else if (((BurnRequest)e_.Argument).ListDevices) {
				//получаем список приводов
				CurrBurner_ = null;
				e_.Result = ScanDevices();
			}
		}

		/// <summary>
		/// Runs on the thread that started the worker; the type of UserState decides which event
		/// fires.
		/// </summary>
		void bw_ProgressChanged(object sender_, ProgressChangedEventArgs e_) {
			if (e_.UserState is TaskCompleteEventArgs) {
				if (TaskComplete_ != null) {
					TaskComplete_(null, e_.UserState as TaskCompleteEventArgs);
				}
			}
			else {
				if (ProgressChanged_ != null) {
					ProgressChanged_(null, e_);
				}
			}
		}

		void bw_RunWorkerCompleted(object sender_, RunWorkerCompletedEventArgs e_) {
			if (RunWorkerCompleted_ != null) {
				// The worker's own result is dropped here; an error that the job did not catch is
				// passed on.
				RunWorkerCompleted_(null, new RunWorkerCompletedEventArgs(null, e_.Error, write_is_canceled_));
			}

			// This is checked after WorkCompleted has fired, so listeners get the general
			// completion first and then the device list.
			if (is_list_request_) {
				is_list_request_ = false;
				//событие DeviceListScanned
				if (BurnerListCreated_ != null) {
					// A scan that failed as a whole lists no drives.
					BurnerListCreated_(null, e_.Error == null ? e_.Result as DeviceListEventArgs : new DeviceListEventArgs(new List<DeviceBurnInfo>()));
				}
			}
		}

		/// <summary>
		/// Library errors are reported as progress with value 0 instead of being rethrown, so the
		/// worker still completes normally with e_.Error null.
		/// </summary>
		void DoErase(InputParamsToErase ManagerOperationInformation_) {
			try {
				CurrBurner_.EraseDisc(ManagerOperationInformation_, OnDoingErase, OnCompleteErase);
			}
			catch (BurnerException e1) {
				bw.ReportProgress(0, new BurnProgressInfo(true, null, e1, null, write_is_canceled_));
			}
			catch (Exception e2) {
				bw.ReportProgress(0, new BurnProgressInfo(true, null, null, e2, write_is_canceled_));
			}
		}

		/// <summary>
		/// For example, currentSector_ 250 of totalSector_ 1000 reports 25 percent.
		/// </summary>
		void OnDoingErase(object sender_, string message_, int currentSector_, int totalSector_) {
			bw.ReportProgress(currentSector_ * 100 / totalSector_, new BurnProgressInfo(true, null, null, null, write_is_canceled_));
		}

		void OnCompleteErase(object sender_, string message_) {
			// Sent at 100 with its action type, so bw_ProgressChanged routes it to TaskComplete
			// rather than Progress.
			bw.ReportProgress(100, new TaskCompleteEventArgs(BurnWriteActionType.FormattingMedia, write_is_canceled_));
		}

		/// <summary>
		/// Uses the same write callbacks as DoBurnIso, so progress and completion look alike for
		/// both kinds of burn.
		/// </summary>
		void DoBurnFiles(InputParamsToBurnFiles ManagerOperationInformation_) {
			try {
				CurrBurner_.BurnFilesToDisc(ManagerOperationInformation_, OnWriteFilesToDisc, OnCompleteFilesWriting);
			}
			catch (BurnerException e1) {
				bw.ReportProgress(0, new BurnProgressInfo(true, null, e1, null, write_is_canceled_));
			}
			catch (Exception e2) {
				bw.ReportProgress(0, new BurnProgressInfo(true, null, null, e2, write_is_canceled_));
			}
		}

		void DoBurnIso(InputParamsToBurnIso ManagerOperationInformation_) {
			try {
				CurrBurner_.BurnIsoToDisc(ManagerOperationInformation_, OnWriteFilesToDisc, OnCompleteFilesWriting);
			}
			catch (BurnerException e1) {
				bw.ReportProgress(0, new BurnProgressInfo(false, null, e1, null, write_is_canceled_));
			}
			catch (Exception e2) {
				bw.ReportProgress(0, new BurnProgressInfo(false, null, null, e2, write_is_canceled_));
			}
		}


		void OnWriteFilesToDisc(object sender_, string message_, BurningFilesState currentTaskStateArgs_) {
			// 100L widens the product to 64 bits before the division; for example, StartLba 0,
			// LastWrittenLba 4500 and SectorCount 9000 give 450000 / 9000 = 50.
			bw.ReportProgress((int)((100L * (currentTaskStateArgs_.LastWrittenLba - currentTaskStateArgs_.StartLba)) / (currentTaskStateArgs_.SectorCount)), new BurnProgressInfo(false, currentTaskStateArgs_, null, null, write_is_canceled_));
		}

		void OnCompleteFilesWriting(object sender_, string message_) {
			bw.ReportProgress(100, new TaskCompleteEventArgs(BurnWriteActionType.WritingData, write_is_canceled_));
		}


		DeviceListEventArgs ScanDevices() {
			// Set first, so the completion handler still raises DeviceListScanned, with an empty
			// list, if the scan throws.
			is_list_request_ = true;

			// Cleared so that burners from an earlier scan cannot be reached by index after a
			// rescan.
			BurnerList_.Clear();
			List<DeviceBurnInfo> devList = new List<DeviceBurnInfo>();
			// GetDevicesCount is queried again on each pass of the loop.
			for (int i = 0; i < Manager_.GetDevicesCount(); ++i) {
				// Created outside the try so the catch blocks can record an exception on it; the
				// entry reaches devList only after its drive is added below.
				var d = new DeviceBurnInfo();
				try {
					IDeviceInfo di = Manager_.GetDeviceByIndex(i);
					IBurner b = Manager_.GetBurner(di);
					// Busy drives are left out of both lists, so list positions stay matched for
					// EjectDisc and BurnerIndex; a drive whose queries throw keeps its entry, with the
					// error.
					if (!(b.Busy)) {
						d.DevInfo = di;

						BurnerList_.Add(b);
						devList.Add(d);

						// Keeps the first three characters of FriendlyName; a shorter name throws,
						// and the catch below records the error on the entry.
						d.DeviceLetter = d.DevInfo.FriendlyName.Substring(0, 3);

						// The assignment inside the condition stores the inserted flag and
						// branches on it, so media queries run only when a disc is present.
						if (d.DiscInserted = BurnerList_[BurnerList_.Count - 1].IsDiscInserted()) {
							d.IsInsertedDiscBlank = BurnerList_[BurnerList_.Count - 1].IsInsertedDiscBlank();
							d.IsSupported = BurnerList_[BurnerList_.Count - 1].IsInsertedDiscSupported();
							d.IsMultisession = BurnerList_[BurnerList_.Count - 1].IsInsertedMediaSupportMultisession();
							d.CanWriteDisc = BurnerList_[BurnerList_.Count - 1].CanWriteDisc();
							d.InsertedDiscRecorderType = BurnerList_[BurnerList_.Count - 1].GetInsertedDiscRecorderType();
							d.mediaStatus = BurnerList_[BurnerList_.Count - 1].GetCurrentMediaState();
							d.writeSpeeds = BurnerList_[BurnerList_.Count - 1].GetMediaWriteSpeeds();
							d.DiscSize = BurnerList_[BurnerList_.Count - 1].GetDiscSize();
							d.BurnerException = null;
							d.OtherException = null;
						}
						else {
							// Without a disc, every media field is reset so the entry carries no
							// leftover values.
							d.IsInsertedDiscBlank = false;
							d.IsSupported = false;
							d.IsMultisession = false;
							d.CanWriteDisc = false;
							d.InsertedDiscRecorderType = BurnMediaPhysicalType.Unknown;
							d.mediaStatus = null;
							d.writeSpeeds = null;
							d.DiscSize = null;
							d.BurnerException = null;
							d.OtherException = null;
						}
					}
				}
				catch (BurnerException e1) {
					d.BurnerException = e1;
					d.OtherException = null;
				}
				catch (Exception e2) {
					d.BurnerException = null;
					d.OtherException = e2;
				}

			}
			return new DeviceListEventArgs(devList);
		}
	}
}
