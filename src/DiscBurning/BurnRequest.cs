namespace DiscBurning {
	using AlnoZa.DiscBurnerApi.InputParams;

	/// <summary>
	/// One job for BurnController: the flags say what to do, on the drive at BurnerIndex of the
	/// latest scan, with the matching input.
	/// </summary>
	class BurnRequest {
		public int BurnerIndex;
		public bool ListDevices;
		public bool EraseMedia;
		public InputParamsToErase EraseParams;
		public bool BurnFiles;
		public InputParamsToBurnFiles FilesParams;
		public bool BurnIso;
		public InputParamsToBurnIso IsoParams;
	}
}
