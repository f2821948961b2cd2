/*
 * Represents one USB device with product id 21 and drives its combined MCU and DSP update. Each
 * instance connects once when constructed to read the current MCU and DSP versions and the product
 * strings, then closes the link. One communication object is shared by the MCU upgrader and three
 * DSP upgraders (calibration, DPOAE, TEOAE). Send reconnects, puts the device under PC control,
 * sends the loaded DSP images, writes a version-and-date record, then sends the MCU code. Progress
 * from all parts is merged into one running fraction.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.VersionTools;
using ZALNERO.Common.FirmwareUpdate.Common;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.StandardCommunication;
using DeviceNotFoundException = ZALNERO.Common.StandardCommunication.DeviceNotFoundException;

#endregion

namespace ZALNERO.Common.FirmwareUpdate.Libra
{

	#region Class: LibraHardware

	public sealed class LibraHardware : IHardware, IFirmwareUpgrade, IHardwareInformation

	{
		#region Fields

		internal const int ProductId = 21;

		readonly IStandardCommunication communication;
		readonly McuCodeUpgrade mcuUpgrade;
		readonly long serial;

		/// <summary>
		/// Set only when Init's whole exchange succeeds; Send compares HardwareVersion against it
		/// to decide whether to flag a hardware version change.
		/// </summary>
		IHardwareInformation originalHardwareInformation;
		Version fileDspVersion;
		/// <summary>
		/// sum is the total size of the current Send, and progress is the fraction reported so far.
		/// </summary>
		double sum;
		double progress;

		#endregion

		#region Constructors

		#region FindDevices

		public static IEnumerable<IHardware> FindDevices(string pidFile = "")
		{
			// Select is lazy, so each enumeration builds new instances, and every constructor
			// connects to its device.
			return CommunicationFactory.CreateUsbCommunication(ProductId, "").FindDevices().Select((serial) => new LibraHardware(serial, pidFile));
		}
		#endregion

		#region Constructor

		public LibraHardware(long serial, string pidFile = "")
		{
			this.serial = serial;
			communication = CommunicationFactory.CreateUsbCommunication(ProductId, pidFile);
			mcuUpgrade = new McuCodeUpgrade(communication);
			// The MCU upgrader's progress feeds the same running total as the DSP sends.
			mcuUpgrade.ProgressChanged += OnProgressChanged;
			// No IMP upgrader is created, so sending and version stamping cover only these three
			// types.
			DspUpgrade = new IFirmwareUpgrade[]
					{
							new DspCodeUpgrade(CodeType.DspCodeCalibration, communication),
							new DspCodeUpgrade(CodeType.DspCodeDpoae, communication),
							new DspCodeUpgrade(CodeType.DspCodeTeoae, communication)
					};
			Pid = ProductId;
			Init();
		}

		#endregion

		void Init()
		{
			try
			{
				Detected = communication.Connect(serial);
				if (!Detected)
				{
					// Returning here also skips the Disconnect at the end of the method.
					return;
				}
				Parameters param = new Parameters();

				param.Write((ushort)PcConnectionType.PcControlled);
				communication.SendCommand((ushort)Command.SetPcConnection, ref param);
				param.Clear();

				// The reply holds bytes mcuMajor, mcuMinor, firmwareMajor and firmwareMinor, then
				// ushorts for MCU date, MCU time, DSP date and DSP time.
				communication.SendCommand((ushort)Command.GetMcuFirmwareVersion, ref param);
				byte mcuMajor = param.Read<byte>();
				byte mcuMinor = param.Read<byte>();
				HardwareVersion = new Version(mcuMajor, mcuMinor);
				byte firmwareMajor = param.Read<byte>();
				byte firmwareMinor = param.Read<byte>();
				ushort mcuDate = param.Read<ushort>();
				ushort mcuTime = param.Read<ushort>();
				ushort dspDate = param.Read<ushort>();
				ushort dspTime = param.Read<ushort>();
				// For example, bytes 3, 1, 4, 9 give HardwareVersion 3.1, HardwareFirmwareVersion
				// 3.4.9, an MCU version of 3.4.date.time and a DSP version of 3.9.date.time.
				HardwareFirmwareVersion = new Version(mcuMajor, firmwareMajor, firmwareMinor);
				mcuUpgrade.HardwareFirmwareVersion = new Version(mcuMajor, firmwareMajor, mcuDate, mcuTime);
				Version dspVersion = new Version(mcuMajor, firmwareMinor, dspDate, dspTime);

				GetDspCodeUpgrades().ForEach(upgrade => upgrade.HardwareFirmwareVersion = dspVersion);


				// The device leaves PC control before the link is closed.
				param.Clear();
				param.Write((ushort)PcConnectionType.None);
				communication.SendCommand((ushort)Command.SetPcConnection, ref param);
				originalHardwareInformation = new HardwareInformation(communication.ProductInformation.Manufacturer, communication.ProductInformation.Product, serial, ProductId, HardwareVersion);
			}
			catch (Exception ex)
			{
				// Any failure during the exchange marks the device as not detected and leaves
				// originalHardwareInformation unset.
				Detected = false;
				Trace.WriteLine("Error: " + ex);
			}
			communication.Disconnect();
		}

		#region ReadVersionFromString

		internal static Version ReadVersionFromString(ushort hardwareVersion, ushort firmwareVersion, string dateString)
		{
			// An unparseable date gives the version hardware.firmware.0.0.
			if (!DateTime.TryParse(dateString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeLocal, out DateTime date))
			{
				return new Version(hardwareVersion, firmwareVersion, 0, 0);
			}
			return VersionHelper.GetVersionFromFirmware(hardwareVersion, firmwareVersion, date);
		}
		#endregion

		#endregion



		internal enum Command
		{
			SendWriteMemory = 32768,
			SetPcConnection = 1027,
			SetWriteMemoryInit = 1029,
			SetWriteMemoryEnd = 1030,
			SetVersionDate = 1032,
			GetMcuFirmwareVersion = 2048,
			CalculateCrc = 2054
		}

		#region IHardware Members

		public bool Detected { get; private set; }

		#region HardwareInformation

		public IHardwareInformation HardwareInformation => this;
		#endregion

		#region Load

		public void Load(Stream rawData, Version version)
		{
			// Always throws; images are loaded on the individual upgraders.
			throw new NotSupportedException();
		}
		#endregion

		#region OriginalHardwareInformation

		public IHardwareInformation OriginalHardwareInformation => originalHardwareInformation;

		#endregion

		#region McuUpgrade

		public IFirmwareUpgrade McuUpgrade => mcuUpgrade;

		#endregion

		#region DspUpgrade

		public IFirmwareUpgrade[] DspUpgrade { get; private set; }

		#endregion

		#region FirmwareUpgrade

		public IEnumerable<IFirmwareUpgrade> FirmwareUpgrade
		{
			get
			{
				// MCU first, then the DSP upgraders in array order.
				yield return mcuUpgrade;
				foreach (IFirmwareUpgrade upgrade in DspUpgrade)
					yield return upgrade;
			}
		}
		#endregion

		#region ProgressChanged

		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event Action<double> ProgressChanged = b => { };
		#endregion

		#region FileExtention

		public string FileExtention => "upg";

		#endregion

		#region Name

		public string Name => "MCU+DSP";

		#endregion

		#region VersionFormat

		public string VersionFormat => "{0}.{1:00}.{2:00}";

		#endregion

		#region CalculateChangedSize

		public long CalculateChangedSize()
		{
			// This total is the denominator of the progress fraction in Send.
			return DspUpgrade.Sum(upgrade => upgrade.CalculateChangedSize()) + mcuUpgrade.CalculateChangedSize();
		}

		#endregion

		#region FileFirmwareVersion

		public Version FileFirmwareVersion { get; private set; }

		#endregion

		#region HardwareFirmwareVersion

		public Version HardwareFirmwareVersion { get; private set; }

		#endregion

		#region Send

		public void Send()
		{
			Detected = communication.Connect(serial);
			if (!Detected)
			{
				return;
			}
			mcuUpgrade.SetPid(Pid);

			// The whole sequence is attempted up to 10 times. A missing device is rethrown at
			// once, other errors are retried, and the last error is rethrown; the link is closed
			// before either is rethrown.
			const int retryCounter = 10;
			for (int i = 0; i < retryCounter; i++)
			{
				Parameters param = new Parameters();
				try
				{
					param.Write((ushort)PcConnectionType.PcControlled);
					communication.SendCommand((ushort)Command.SetPcConnection, ref param);
					// Progress restarts from 0 on each attempt, since a retry resends every DSP
					// image.
					sum = CalculateChangedSize();
					progress = 0;
					ProgressChanged.Invoke(0);
					foreach (DspCodeUpgrade upgrade in GetDspCodeUpgrades())
					{
						upgrade.Send();
						OnProgressChanged(upgrade.CalculateChangedSize());
					}
					ushort versionChangeParameter = 0;
					byte mcuVersion = 0;
					ushort mcuDate = 0;
					ushort mcuTime = 0;
					// Starting from zeros, the MCU bit is set when an MCU file version is present
					// with a build or revision above 0.
					if (GetVersionNumber(mcuUpgrade, ref mcuVersion, ref mcuDate, ref mcuTime))
					{
						versionChangeParameter |= VersionChangeBits.McuVersionDate;
					}
					byte dspVersion = 0;
					ushort dspDate = 0;
					ushort dspTime = 0;
					// Aggregate enumerates every DSP upgrader, so GetVersionNumber runs on each.
					// It leaves dspVersion at the highest minor and dspDate/dspTime at the latest
					// date-time pair, and sets the DSP bit if any call returned true.
					versionChangeParameter = DspUpgrade.Where(upgrade => GetVersionNumber(upgrade, ref dspVersion, ref dspDate, ref dspTime)).Aggregate(versionChangeParameter, (current, upgrade) => (ushort)(current | VersionChangeBits.DspVersionDate));
					if (HardwareVersion != originalHardwareInformation.HardwareVersion)
					{
						versionChangeParameter |= VersionChangeBits.HardwareVersion;
					}
					param.Clear();
					// Payload order: change bits, hardware major, hardware minor, MCU minor, DSP
					// minor, MCU date, MCU time, DSP date, DSP time.
					param.Write(versionChangeParameter);
					param.Write((byte)HardwareVersion.Major);
					param.Write((byte)HardwareVersion.Minor);
					param.Write(mcuVersion);
					param.Write(dspVersion);
					param.Write(mcuDate);
					param.Write(mcuTime);
					param.Write(dspDate);
					param.Write(dspTime);
					communication.SendCommand((ushort)Command.SetVersionDate, ref param);

					mcuUpgrade.Send();
					if (!mcuUpgrade.CodeLoaded)
					{
						param.Clear();
						param.Write((ushort)PcConnectionType.None);
						communication.SendCommand((ushort)Command.SetPcConnection, ref param);
					}
				}
				catch (DeviceNotFoundException)
				{
					communication.Disconnect();
					throw;
				}
				catch (Exception)
				{
					if (i == retryCounter - 1)
					{
						communication.Disconnect();
						throw;
					}
					continue;
				}
				break;
			}
			communication.Disconnect();
		}

		/// <summary>
		/// Raises version to the file's minor when that is higher, and replaces date and time when
		/// the file's (build, revision) pair is later, returning true only then. Example from
		/// zeros: x.3.500.10 gives 3/500/10 and true, x.2.500.20 keeps 3 and moves the time to 20,
		/// and x.5.400.99 raises the version to 5 but returns false.
		/// </summary>
		static bool GetVersionNumber(IFirmwareUpgrade upgrade, ref byte version, ref ushort date, ref ushort time)
		{
			if (upgrade.FileFirmwareVersion == null)
			{
				return false;
			}
			byte minor = unchecked((byte)upgrade.FileFirmwareVersion.Minor);
			// A Version without a build or revision reports -1 there, which the unchecked cast
			// turns into 65535.
			ushort build = unchecked((ushort)upgrade.FileFirmwareVersion.Build);
			ushort revision = unchecked((ushort)upgrade.FileFirmwareVersion.Revision);

			if (minor > version)
			{
				version = minor;
			}
			if (build > date)
			{
				date = build;
				time = revision;
				return true;
			}
			if (build != date || revision <= time)
			{
				return false;
			}
			date = build;
			time = revision;
			return true;
		}
		#endregion

		#endregion
		#region class: VersionChangeBits
		/// <summary>
		/// Bits of the first ushort in the SetVersionDate payload.
		/// </summary>
		static class VersionChangeBits
		{
			internal const ushort HardwareVersion = 0x1;
			internal const ushort McuVersionDate = 0x2;
			internal const ushort DspVersionDate = 0x4;
		}
		#endregion

		#region enum: PcConnectionType
		enum PcConnectionType
		{
			None,
			PcControlled = 0x2
		}
		#endregion
		#region IHardwareInformation Members

		/// <summary>
		/// Matches the only two settable members, Pid and HardwareVersion; the other setters throw.
		/// </summary>
		public HardwareInformationTypes SupportedChanges => HardwareInformationTypes.PID | HardwareInformationTypes.HardwareVersion;

		#region Manufacturer

		public string Manufacturer
		{
			get => originalHardwareInformation.Manufacturer;
			set => throw new NotSupportedException();
		}

		#endregion

		#region Product

		public string Product
		{
			get => originalHardwareInformation.Product;
			set => throw new NotSupportedException();
		}

		#endregion

		#region Serial

		public long Serial
		{
			get => serial;
			set => throw new NotSupportedException();
		}

		#endregion

		#region Pid

		public ushort Pid { get; set; }

		#endregion

		#region HardwareVersion

		public Version HardwareVersion { get; set; }

		#endregion
		#endregion

		#region ToString

		public override string ToString()
		{
			if (originalHardwareInformation != null)
			{
				return $"{originalHardwareInformation.Product} {serial}";
			}
			return $"Libra {serial}";
		}

		#endregion

		#region FileDspVersion

		internal Version FileDspVersion => fileDspVersion;
		#endregion

		#region FileMcuVersion

		internal Version FileMcuVersion => mcuUpgrade.FileFirmwareVersion;
		#endregion

		#region HardwareMcuVersion

		public Version HardwareMcuVersion => mcuUpgrade.HardwareFirmwareVersion;
		#endregion

		#region UpdateFileVersionNumbers

		/// <summary>
		/// Example: a hardware firmware major of 2, an MCU file minor of 7 and DSP minors of 3 and
		/// 5 give FileFirmwareVersion 2.7.5, shown as 2.07.05. Without a hardware version, the
		/// major defaults to 1.
		/// </summary>
		internal void UpdateFileVersionNumbers()
		{
			int major = HardwareFirmwareVersion == null ? 1 : HardwareFirmwareVersion.Major;

			int minor = mcuUpgrade.FileFirmwareVersion == null ? 0 : mcuUpgrade.FileFirmwareVersion.Minor;

			byte dspMinorMax = 0;
			ushort dspDateMax = 0, dspTimeMax = 0;
			foreach (IFirmwareUpgrade upgrade in DspUpgrade)
			{
				GetVersionNumber(upgrade, ref dspMinorMax, ref dspDateMax, ref dspTimeMax);
			}
			fileDspVersion = new Version(major, dspMinorMax, dspDateMax, dspTimeMax);
			FileFirmwareVersion = new Version(major, minor, dspMinorMax);
		}

		void OnProgressChanged(double size)
		{
			// progress grows by each step's share of sum; with nothing to send (sum zero) it
			// stays 0.
			ProgressChanged(sum == 0 ? progress : progress += size / sum);
		}
		#endregion

		/// <summary>
		/// Only DspUpgrade entries that are DspCodeUpgrade instances are returned.
		/// </summary>
		IEnumerable<DspCodeUpgrade> GetDspCodeUpgrades()
		{
			return DspUpgrade.OfType<DspCodeUpgrade>();
		}
	}

	#endregion
}
