/*
 * Carries one progress report from the burning worker: the erase flag, the file-writing state, any
 * caught burner or other exception, and whether cancellation had been requested.
 */
namespace BurnProgress {
	using System;
	using AlnoZa.DiscBurnerApi;
	using AlnoZa.DiscBurnerApi.BurningState;

	class BurnProgressInfo {
		public Boolean IsErase;
		public BurningFilesState filesState;
		public BurnerException burnerError;
		public Exception OtherException;
		public Boolean cancelled;

		public BurnProgressInfo(bool isBurningData, BurningFilesState burningData, BurnerException BurningException, Exception OtherException, bool Cancel) {
			this.IsErase = isBurningData;
			this.filesState = burningData;
			this.burnerError = BurningException;
			this.OtherException = OtherException;
			this.cancelled = Cancel;
		}

	}
}
