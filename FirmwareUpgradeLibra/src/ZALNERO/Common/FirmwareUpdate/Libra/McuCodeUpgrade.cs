/*
 * Writes an MCU firmware image and up to four external-memory regions to the device through
 * IStandardCommunication. Load treats input whose first 100 bytes are all below 128 as a hex file:
 * HexFileReader cuts out the main image and each region in addressesSizes, and the region CRCs go
 * into the identification block at offset 256. Any other input is copied whole as the main image.
 * Send writes each region whose device CRC differs, then writes the block back into the main image
 * and sends that, each transfer as init, packet and end commands. Send, Verify and
 * CalculateChangedSize act on whatever the last Load left in dataMain, dataExternal and pidStruct.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.CommonTools.MathTools;
using ZALNERO.Common.FirmwareUpdate.Common;
using ZALNERO.Common.FirmwareUpdate.Interfaces;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.FirmwareUpdate.Libra
{
	public class McuCodeUpgrade : IFirmwareUpgrade
	{
		/// <summary>
		/// Data of the internal firmware
		/// </summary>
		private MemoryStream dataMain;

		/// <summary>
		/// Data of the external firmwares
		/// </summary>
		private MemoryStream[] dataExternal;

		private readonly HexFileReader hexFileReader = new HexFileReader();
		private readonly IStandardCommunication communication;

		/// <summary>
		/// Milliseconds allowed by TimeoutHandler, set to a tenth of the byte count before the init
		/// and end commands: 1,048,576 bytes gives 104,857 ms.
		/// </summary>
		private int extraTime;

		private PidStruct pidStruct;

		/// <summary>
		/// áddress addition to encode it as an external memory
		/// </summary>
		private const uint ExternalAddress = 0x8000_0000;

		/// <summary>
		/// Length of the per-region header that the checksum skips.
		/// </summary>
		private const int HeaderLength = 8;

		/// <summary>
		/// Starts at ExternalAddress with 2 MiB (2 &lt;&lt; 20), then three 1 MiB regions at +2, +3
		/// and +4 MiB; index i pairs with dataExternal[i] and pidStruct.CrcStructs[i].
		/// </summary>
		private readonly uint[][] addressesSizes = new uint[][]
		{
			//                        address                size
			new uint[] { ExternalAddress, (2 << 20)},
			new uint[] { ExternalAddress + (2 << 20), (1 << 20)},
			new uint[] { ExternalAddress + 3 * (1 << 20), (1 << 20)},
			new uint[] { ExternalAddress + 4 * (1 << 20), (1 << 20)},
		};

		public McuCodeUpgrade(IStandardCommunication communication)
		{
			this.communication = communication;

			if (communication != null)
				communication.UnknownEvent += (ushort code, ref Parameters parameters, Stream inputStream, int countData) => false;
		}

		public Version FileFirmwareVersion
		{
			get;
			protected set;
		}
		public Version HardwareFirmwareVersion
		{
			get;
			set;
		}

		public string FileExtention => "hex";
		public string Name => "MCU";
		public string VersionFormat => "{0}.{1:00}.{2}.{3}";

		/// <summary>
		/// Progress total in bytes. The main image always counts; an external region counts only
		/// when it has data and its checksum does not match the one the device reports.
		/// </summary>
		public long CalculateChangedSize()
		{
			if (dataMain == null)
				return 0;

			// Each Verify call sends a CalculateCrc command, so this queries the device; for
			// example, a 200,000-byte main image plus one loaded 262-byte region whose CRC differs
			// gives 200,262.
			return dataMain.Length + addressesSizes
				.Combine(pidStruct.CrcStructs, dataExternal)
				.Where(tuple => tuple.Item3 != null && !Verify(tuple.Item1[0], tuple.Item2))
				.Sum(tuple => tuple.Item3.Length);
		}
		public void Load(Stream rawData, Version version)
		{
			if (rawData == null)
			{
				// Clears only the main image; dataExternal and pidStruct keep what an earlier Load
				// left.
				dataMain = null;
				FileFirmwareVersion = version;
				return;
			}

			var dataLength = (int)rawData.Length;

			if (IsHexfile(rawData))
			{
				dataMain = ReadHexFile(rawData, 0, (1 << 24));

				if (dataMain != null)
				{
					var internalBuffer = dataMain.GetBuffer();
					// The Pid read from the file is replaced by LibraHardware.ProductId; SetPid
					// can change it again before Send.
					pidStruct = MarshalHelper.ReadStructure<PidStruct>(internalBuffer, 256);
					pidStruct.Pid = LibraHardware.ProductId;

					FileFirmwareVersion = GetVersion(internalBuffer) ?? version;
				}

				// Each region reads the whole file again, since ReadHexFile rewinds it; a region
				// with no data stays null.
				dataExternal = addressesSizes
					.Select(addressSize => ReadHexFile(rawData, addressSize[0], addressSize[1])).ToArray();

				// Null regions get entries with zero size and CRC, and the DSP entries read from
				// the file are replaced by five default ones.
				pidStruct.CrcStructs = dataExternal.Select(CalculateCrc).ToArray();
				pidStruct.DspCrcStructs = new CrcStruct[5];
			}
			else
			{
				// binary
				dataMain = new MemoryStream(dataLength);
				dataExternal = new MemoryStream[0];

				StreamTools.Copy(rawData, dataMain);
				// The image's own identification block, which Send writes back at offset 256.
				pidStruct = MarshalHelper.ReadStructure<PidStruct>(dataMain.GetBuffer(), 256);

				FileFirmwareVersion = version;
			}
		}
		public void Send()
		{
			if (dataExternal != null)
			{
				dataExternal
					.ForEach3(pidStruct.CrcStructs, addressesSizes,
						(stream, crcStruct, addressSize) => SendExternal((ushort)CodeType.McuCodeUi, stream, addressSize[0], crcStruct));
			}

			if (dataMain == null)
				return;

			MarshalHelper.WriteStructure(pidStruct, dataMain.GetBuffer(), 256);
			Send((ushort)CodeType.McuCode, dataMain, 0);
		}
		public bool Verify()
		{
			if (dataExternal == null)
				return true;

			var isOk = true;

			dataExternal
				.ForEach3(pidStruct.CrcStructs, addressesSizes,
					(stream, crcStruct, addressSize) => isOk = isOk && Verify(addressSize[0], crcStruct));

			return isOk;
		}

		private static Version GetVersion(byte[] buffer)
		{
			DateTime uploadDate;
			// Needs at least 361 bytes: a 20-character date at 336, a one-digit device number at
			// 357 and two digits at 359; a digit field that fails to parse leaves 0.
			var parseOk = DateTime.TryParse(new string(Encoding.ASCII.GetChars(buffer, 336, 20)),
				NumberFormatInfo.InvariantInfo, DateTimeStyles.AssumeLocal, out uploadDate);

			if (!parseOk)
				return null;

			int.TryParse(new string(Encoding.ASCII.GetChars(buffer, 357, 1)), out var device);
			int.TryParse(new string(Encoding.ASCII.GetChars(buffer, 359, 2)), out var deviceVersion);

			return CommonTools.VersionTools.VersionHelper.GetVersionFromFirmware(device, deviceVersion, uploadDate);
		}
		private MemoryStream ReadHexFile(Stream data, uint offset, uint maxLength)
		{
			data.Position = 0;

			uint min;
			uint max;
			var lines = hexFileReader.ReadHexFile(data, offset, offset + maxLength, out min, out max);

			if (max == 0)
				return null;

			// The buffer runs from offset to max and is padded to even length, and bytes that no
			// line covers stay 0xFF; offset 0x80200000 with max 0x80200105 gives 261, padded to
			// 262.
			var dataRange = (int)(max - offset);

			if ((dataRange & 1) != 0)
				dataRange++; // si no es par, se le añade un byte

			var stream = new MemoryStream(dataRange);
			stream.SetLength(dataRange);

			var internalBuffer = stream.GetBuffer();

			for (var i = 0; i < dataRange; i++)
				internalBuffer[i] = 0xFF;

			foreach (var line in lines)
				Array.Copy(line.Data, 0, internalBuffer, (int)(line.Address - offset), line.Data.Length);

			stream.Flush();

			return stream;
		}
		/// <summary>
		/// The size and CRC leave out the 8-byte header, which is where SendExternal later writes
		/// this struct.
		/// </summary>
		private static CrcStruct CalculateCrc(MemoryStream stream)
		{
			if (stream == null)
				return new CrcStruct(0, 0);

			stream.Position = HeaderLength;

			return new CrcStruct((uint)stream.Length - HeaderLength, (uint)new Crc32().GetCrc32(stream));
		}
		private static bool IsHexfile(Stream data)
		{
			// Copies up to 100 bytes and rewinds; any byte above 127 means binary, and an empty
			// stream counts as hex.
			var max = 100;

			if (max > data.Length)
				max = (int)data.Length;

			var head = new MemoryStream(max);
			StreamTools.Copy(data, head, max);
			data.Position = 0;

			var buffer = head.GetBuffer();
			for (var i = 0; i < max; i++)
			{
				if (buffer[i] > 127)
					return false;
			}
			return true;
		}
		private void SendExternal(ushort codeId, MemoryStream data, uint address, CrcStruct crcStruct)
		{
			if (data == null)
				return;

			if (Verify(address, crcStruct))
				return;

			// The CRC entry goes into the region's header bytes, and the address is sent relative
			// to ExternalAddress, so the region at +3 MiB is written at 0x300000.
			MarshalHelper.WriteStructure(crcStruct, data.GetBuffer());
			Send(codeId, data, address - ExternalAddress);
		}
		private void Send(ushort codeId, Stream data, uint address)
		{
			var dataLength = (int)data.Length;

			var remainingLength = (long)dataLength;
			var doneEvent = new ManualResetEvent(false);
			// Progress is paced by time, not by transfer: 0x8000 per wait of up to 500 ms, then
			// the rest, so 70,000 bytes reports 32,768, 32,768 and 4,464.
			var thread = new Thread(() =>
			{
				while (remainingLength > 0x8000)
				{
					doneEvent.WaitOne(500);
					ProgressChanged(0x8000);
					remainingLength -= 0x8000;
				}

				doneEvent.WaitOne(300);
				ProgressChanged(remainingLength);
			});

			thread.Start();

			var parameters = new Parameters();
			parameters.Write(codeId);
			parameters.Write(address);
			parameters.Write(address + dataLength);

			extraTime = dataLength / 10;
			communication.TimeoutHandler = TimeoutHandler;
			communication.SendCommand((ushort)LibraHardware.Command.SetWriteMemoryInit, ref parameters);
			communication.TimeoutHandler = null;

			var packetSize = communication.DataOutSize;

			data.Position = 0;
			var lastPacket = false;

			while (!lastPacket)
			{
				var sizeData = (int)(data.Length - data.Position);

				// The pass whose remaining length fits in one packet is the last, so 1000 bytes
				// with 256-byte packets go as 256, 256, 256 and 232.
				if (sizeData > packetSize)
				{
					sizeData = packetSize;
				}
				else
				{
					lastPacket = true;
				}

				parameters.Clear();

				communication.SendCommand((ushort)LibraHardware.Command.SendWriteMemory, ref parameters, data, sizeData);
			}

			parameters.Clear();

			extraTime = dataLength / 10;
			communication.TimeoutHandler = TimeoutHandler;
			communication.SendCommand((ushort)LibraHardware.Command.SetWriteMemoryEnd, ref parameters);
			communication.TimeoutHandler = null;

			// Setting the event ends the thread's remaining waits at once, and Join makes every
			// progress report finish before Send returns.
			doneEvent.Set();
			thread.Join();
			doneEvent.Dispose();
		}
		private bool Verify(uint address, CrcStruct crcStruct)
		{
			var parameters = new Parameters();
			var external = address >= ExternalAddress;

			if (external)
				address -= ExternalAddress;

			parameters.Write((short)(external ? 1 : 0));
			parameters.Write(address + HeaderLength);
			parameters.Write((long)crcStruct.Size);
			// The device replies with the memory flag and the CRC of that range.
			communication.SendCommand((ushort)LibraHardware.Command.CalculateCrc, ref parameters);
			parameters.Skip(2);

			return (parameters.ReadUInt32() == crcStruct.Crc);
		}

		public event Action<double> ProgressChanged = b => { };

		/// <summary>
		/// A binary Load sets dataExternal to an empty array, so any non-null load makes this true,
		/// and a later Load(null) does not clear it.
		/// </summary>
		internal bool CodeLoaded => (dataExternal != null || dataMain != null);
		private bool TimeoutHandler(System.Threading.WaitHandle waitResponse) => waitResponse.WaitOne(extraTime, false);

		public void SetPid(UInt16 pid)
        {
			pidStruct.Pid = pid;
		}
	}
}
