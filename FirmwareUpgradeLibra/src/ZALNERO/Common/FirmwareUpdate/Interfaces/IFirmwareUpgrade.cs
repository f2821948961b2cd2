using System;
using System.IO;

namespace ZALNERO.Common.FirmwareUpdate.Interfaces
{
	/// <summary>
	/// One firmware component that can be loaded from a file and upgraded.
	/// </summary>
	public interface IFirmwareUpgrade
	{
		/// <summary>
		/// Firmware version of the file
		/// Figure it out by looking at the file content
		/// </summary>
		Version FileFirmwareVersion { get; }

		/// <summary>
		/// Firmware version on the hardware
		/// to ask <see cref="IHardware.Send" /> before any call to this property
		/// </summary>
		Version HardwareFirmwareVersion { get; }

		/// <summary>
		/// Extension for the suggested files
		/// </summary>
		string FileExtention { get; }

		/// <summary>
		/// Name of this firmware
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Version Format to be displayed on the screen
		/// </summary>
		string VersionFormat { get; }

		/// <summary>
		/// Calculates the size of all firmwares to be upgraded
		/// </summary>
		/// <returns>amount of data to be completed</returns>
		long CalculateChangedSize();

		/// <summary>
		/// Load the file content
		/// </summary>
		/// <param name="rawData">File Content</param>
		/// <param name="version">Versión to stored on the file</param>
		void Load(Stream rawData, Version version);
	}
}
