/*
 * Identity fields that a hardware unit reports, plus a flags enum whose power-of-two values let
 * SupportedChanges combine any set of fields, such as Serial | PID = 12.
 */
using System;

namespace ZALNERO.Common.FirmwareUpdate.Interfaces
{
	[Flags]
	public enum HardwareInformationTypes
	{
		None = 0,
		Manufacturer = 1,
		Product = 2,
		Serial = 4,
		PID = 8,
		HardwareVersion = 0x10
	}

	public interface IHardwareInformation
	{
		/// <summary>
		/// Values supported
		/// </summary>
		HardwareInformationTypes SupportedChanges { get; }

		string Manufacturer { get; set; }
		string Product { get; set; }
		Int64 Serial { get; set; }
		UInt16 Pid { get; set; }
		Version HardwareVersion { get; set; }
	}
}
