using System;
using System.Collections.Generic;

namespace ZALNERO.Common.FirmwareUpdate.Interfaces
{
	/// <summary>
	/// A detected device together with the upgraders for its firmware components. Progress is
	/// reported in bytes so that it can be compared with CalculateChangedSize.
	/// </summary>
	public interface IHardware : IFirmwareUpgrade
	{
		/// <summary>
		/// Get whether hardware is deected or not
		/// </summary>
		bool Detected { get; }

		/// <summary>
		/// Information of hardware provided by firmware
		/// <remarks>Don't upgrade until Send wasn't called</remarks>
		/// </summary>
		IHardwareInformation HardwareInformation { get; }

		/// <summary>
		/// Hardware Information Original
		/// </summary>
		IHardwareInformation OriginalHardwareInformation { get; }

		/// <summary>
		/// MCU firmware upgrader
		/// </summary>
		IFirmwareUpgrade McuUpgrade { get; }

		/// <summary>
		/// DSP codes upgrader
		/// </summary>
		IFirmwareUpgrade[] DspUpgrade { get; }

		/// <summary>
		/// Firmware Upgraders
		/// </summary>
		IEnumerable<IFirmwareUpgrade> FirmwareUpgrade { get; }

		/// <summary>
		/// Tries to detect hardware
		/// </summary>
		void Send();

		/// <summary>
		/// Notify the current progress for hardware upgrade
		/// Values are provided in bytes
		/// </summary>
		event Action<double> ProgressChanged;
	}
}
