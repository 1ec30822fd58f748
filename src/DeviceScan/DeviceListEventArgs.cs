/*
 * Event payload that carries the drive entries built by a device scan, in the same order as the
 * controller's burner list.
 */
namespace DeviceScan {
	using System;
	using System.Collections.Generic;

	class DeviceListEventArgs : EventArgs {

		public List<DeviceBurnInfo> Devices;

		public DeviceListEventArgs(List<DeviceBurnInfo> listBurnerInformation) {
			this.Devices = listBurnerInformation;
		}
	}
}
