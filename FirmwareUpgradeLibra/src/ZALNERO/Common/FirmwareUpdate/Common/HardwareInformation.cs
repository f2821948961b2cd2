/*
 * Holds the identity a device reports. SupportedChanges is None, so none of these values is
 * offered as changeable.
 */
using System;
using ZALNERO.Common.FirmwareUpdate.Interfaces;

namespace ZALNERO.Common.FirmwareUpdate.Common
{
	/// <summary>
	/// The identity that a device reports.
	/// </summary>
	public class HardwareInformation : IHardwareInformation
	{
		public HardwareInformation(string manufacturer, string product, long serial, int pid, Version hardwareVersion)
		{
			Manufacturer = manufacturer;
			Product = product;
			Serial = serial;
			// In an unchecked context, a pid above 65535 wraps; for example, 70000 becomes 4464.
			Pid = (ushort)pid;
			HardwareVersion = hardwareVersion;
		}

		public HardwareInformationTypes SupportedChanges => HardwareInformationTypes.None;
		public string Manufacturer { get; set; }
		public string Product { get; set; }
		public long Serial { get; set; }
		public ushort Pid { get; set; }
		public Version HardwareVersion { get; set; }
	}
}
