/*
 * Wraps a DSP loader image in an 8-byte header and streams it to the device for one test type.
 * Load reads the type and version stored in the image's 48-byte block at 0xFF80_0000 and rejects
 * images of another type. Send then pushes the header and image in packets between an init and an
 * end command. Send does nothing until a Load with a stream has succeeded.
 */
#region

using System;
using System.IO;
using System.Text;
using ZALNERO.Common.CommonTools.MathTools;
using ZALNERO.Common.CommonTools.StreamTools;
using ZALNERO.Common.FirmwareUpdate.Common;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.StandardCommunication;
using DeviceNotFoundException = ZALNERO.Common.StandardCommunication.DeviceNotFoundException;

#endregion

namespace ZALNERO.Common.FirmwareUpdate.Libra
{

	#region Class: DspCodeUpgrade

	sealed class DspCodeUpgrade : IFirmwareUpgrade
	{
		#region Fields

		Version fileFirmwareVersion;
		/// <summary>
		/// Holds the header (image length, then the image CRC, as two 4-byte ints) followed by the
		/// raw image; null when nothing is loaded.
		/// </summary>
		MemoryStream data;

		readonly IStandardCommunication comm;
		readonly CodeType codeType;
		private const int HeaderLength = 8;

		#endregion

		#region Constructors

		public DspCodeUpgrade(CodeType codeType, IStandardCommunication comm)
		{
			this.codeType = codeType;
			this.comm = comm;
		}

		#endregion

		#region IFirmwareUpgrade Members

		#region FileFirmwareVersion

		public Version FileFirmwareVersion
		{
			get { return fileFirmwareVersion; }
		}

		#endregion

		#region HardwareFirmwareVersion

		public Version HardwareFirmwareVersion { get; set; }

		#endregion

		#region FileExtention

		public string FileExtention
		{
			get { return "ldr"; }
		}

		#endregion

		#region Name

		public string Name
		{
			get
			{
				switch (codeType)
				{
					case CodeType.DspCodeImp:
						return "IMP";
					case CodeType.DspCodeCalibration:
						return "CALIB";
					case CodeType.DspCodeDpoae:
						return "DPOAE";
					case CodeType.DspCodeTeoae:
						return "TEOAE";
					default:
						return "";
				}
			}
		}

		#endregion

		#region VersionFormat

		public string VersionFormat
		{
			get { return "{0}.{1:00}.{2}.{3}"; }
		}

		#endregion

		#region CalculateChangedSize

		/// <summary>
		/// Counts the header too: a 1000-byte image gives 1008, and nothing loaded gives 0.
		/// </summary>
		public long CalculateChangedSize()
		{
			return data == null ? 0 : data.Length;
		}

		#endregion

		#region Load

		/// <summary>
		/// The version argument is used only when rawData is null; otherwise the version is read
		/// from the image itself.
		/// </summary>
		public void Load(Stream rawData, Version version)
		{
			if (rawData == null)
			{
				data = null;
				fileFirmwareVersion = version;
				return;
			}

			int length = (int) rawData.Length;
			int crc = new Crc32().GetCrc32(rawData);
			data = new MemoryStream(length + HeaderLength);
			data.Write(BitConverter.GetBytes(length));
			data.Write(BitConverter.GetBytes(crc));

			// Rewound so the whole image follows the header, whatever position the CRC pass left.
			rawData.Position = 0;
			rawData.Copy(data);
			DspCodeType dspCodeType;
			fileFirmwareVersion = FindDspVersion(rawData, out dspCodeType);
			// The type in the image header must match the test type this upgrader was made for, or
			// loading fails with a FormatException and nothing of the file is kept.
			if (DspCodeType == dspCodeType)
			{
				return;
			}
			data = null;
			fileFirmwareVersion = null;
			throw new FormatException(string.Format("Firmware file is not of type: {0}", DspCodeType));
		}

		#endregion

		#region Send

		public void Send()
		{
			if (data == null)
			{
				return;
			}

			Parameters param = new Parameters();
			param.Write((ushort)codeType);
			param.Write(0);
			// The announced length excludes the header, while the packets below include it: a
			// 1000-byte image is announced as 1000 and sent as 1008 bytes.
			param.Write((int)data.Length - HeaderLength);
			comm.SendCommand((ushort)(LibraHardware.Command.SetWriteMemoryInit), ref param);
			int packetSize = comm.DataOutSize;
			data.Position = 0;
			bool lastPacket = false;
			// The remaining count is recomputed from data.Position on each pass, and the pass
			// whose remainder fits in one packet is the last. For example, 1008 bytes with a
			// packet size of 64 go out as fifteen full packets and a final packet of 48.
			do
			{
				int size = (int)(data.Length - data.Position);
				if (size > packetSize)
				{
					size = packetSize;
				}
				else
				{
					lastPacket = true;
				}
				param.Clear();
				comm.SendCommand((ushort)(LibraHardware.Command.SendWriteMemory), ref param, data, size);
			} while (!lastPacket);

			param.Clear();
			comm.SendCommand((ushort)(LibraHardware.Command.SetWriteMemoryEnd), ref param);
		}
		#endregion

		#endregion

		#region Static Methods

		#region FindDspVersion

		/// <summary>
		/// Takes the main version from byte 0, the hardware version from byte 8, the type from byte
		/// 16 and a 24-character ASCII date from byte 24. A type value outside DspCodeType becomes
		/// Unknown, and NULs in the date become spaces before parsing.
		/// </summary>
		internal static Version FindDspVersion(Stream data, out DspCodeType codeType)
		{
			data.Position = 0;
			byte[] header = ReadPartialMemoryBlock(data, 0xFF80_0000, 48);
			ushort mainVersion = BitConverter.ToUInt16(header, 0);
			ushort hardwareVersion = BitConverter.ToUInt16(header, 8);
			ushort codeTypeValue = BitConverter.ToUInt16(header, 16);
			codeType = (DspCodeType) codeTypeValue;
			if (!Enum.IsDefined(typeof(DspCodeType), codeType))
			{
				codeType = DspCodeType.Unknown;
			}
			string date = Encoding.ASCII.GetString(header, 24, 24).Replace('\0', ' ');
			return LibraHardware.ReadVersionFromString(hardwareVersion, mainVersion, date);
		}

		#endregion

		#region DspCodeType

		/// <summary>
		/// Maps codeType to the type value stored in image headers; Unknown arises only for code
		/// types outside the four listed.
		/// </summary>
		internal DspCodeType DspCodeType
		{
			get
			{
				switch (codeType)
				{
					case CodeType.DspCodeImp:
						return Libra.DspCodeType.Imp;
					case CodeType.DspCodeCalibration:
						return Libra.DspCodeType.Calib;
					case CodeType.DspCodeDpoae:
						return Libra.DspCodeType.Dpoae;
					case CodeType.DspCodeTeoae:
						return Libra.DspCodeType.Teoae;
					default:
						return Libra.DspCodeType.Unknown;
				}
			}
		}

		#endregion

		#region ReadPartialMemoryBlock

		/// <summary>
		/// Each loader record is a 4-byte address, a 4-byte length and 2-byte flags, then the
		/// payload unless flag bit 0 is set, which zero-fills the range. Records that start inside
		/// the block are copied at their offset and clipped to its end. For example, a 40-byte
		/// record at 0xFF80_0010 lands at offset 16 and only 32 bytes are copied. Reading stops
		/// when blockLength bytes have been copied or the stream ends, and the stream is rewound to
		/// 0.
		/// </summary>
		static byte[] ReadPartialMemoryBlock(Stream ldrData, uint startAddress, uint blockLength)
		{
			BinaryReader reader = new BinaryReader(ldrData);
			byte[] block = new byte[blockLength];
			uint dataLengthCountdown = blockLength;
			while (dataLengthCountdown > 0)
			{
				if (ldrData.Position == ldrData.Length)
				{
					break;
				}
				uint dataAddress = reader.ReadUInt32();
				uint dataLength = reader.ReadUInt32();
				short flags = reader.ReadInt16();
				bool noData = (flags & 1) != 0;
				byte[] wordBlock = noData ? null : reader.ReadBytes((int) dataLength);
				if (dataAddress >= startAddress && dataAddress < startAddress + blockLength)
				{
					if (wordBlock == null)
					{
						wordBlock = new byte[dataLength];
					}
					uint dataOffset = dataAddress - startAddress;
					uint lengthToCopy = (dataOffset + dataLength > blockLength) ? blockLength - dataOffset : dataLength;
					Array.Copy(wordBlock, 0, block, (int) dataOffset, (int) lengthToCopy);
					dataLengthCountdown -= lengthToCopy;
				}
			}
			ldrData.Position = 0;
			return block;
		}

		#endregion
		#endregion
	}

	#endregion
}
