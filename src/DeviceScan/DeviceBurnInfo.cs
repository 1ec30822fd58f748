namespace DeviceScan {
	using System;
	using System.Collections.Generic;
	using AlnoZa.DiscBurnerApi;
	using AlnoZa.DiscBurnerApi.Defs;
	using AlnoZa.DiscBurnerApi.DiscProperties;
	using AlnoZa.DiscUtils;

	/// <summary>
	/// The scan result of one drive, as BurnController.ScanDevices fills it.
	/// </summary>
	class DeviceBurnInfo {
		public IDeviceInfo DevInfo;
		public string DeviceLetter;
		public bool DiscInserted;
		public bool IsInsertedDiscBlank;
		public bool IsSupported;
		public bool IsMultisession;
		public bool CanWriteDisc;
		public BurnMediaPhysicalType InsertedDiscRecorderType;
		public BurnMediaState? mediaStatus;
		public IList<DiscWriteSpeedInfo> writeSpeeds;
		public DiscSize DiscSize;
		public BurnerException BurnerException;
		public Exception OtherException;

		/// <summary>
		/// False when reading the drive threw.
		/// </summary>
		public bool IsBurnerValid {
			get { return BurnerException == null && OtherException == null; }
		}

		/// <summary>
		/// False only for an inserted disc that the drive does not support.
		/// </summary>
		public bool IsDiscValid {
			get { return !DiscInserted || IsSupported; }
		}

		public DiscResolution discResolution {
			get {
				if (!DiscInserted) {
					return DiscResolution.NoDisc;
				}
				if (mediaStatus.HasValue && (mediaStatus.Value & BurnMediaState.Busy) != 0) {
					return DiscResolution.BurnerBusy;
				}
				return IsDiscValid ? DiscResolution.Success : DiscResolution.ProbablyBad;
			}
		}
	}
}
