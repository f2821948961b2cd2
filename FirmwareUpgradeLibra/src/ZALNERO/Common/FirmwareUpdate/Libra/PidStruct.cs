/*
 * Byte-packed identification block that McuCodeUpgrade reads from and writes back at offset 256 of
 * the main image: two version bytes, a product id, and fixed arrays of four region and five DSP
 * CRC entries.
 */
using System.Runtime.InteropServices;
using ZALNERO.Common.FirmwareUpdate.Common;

namespace ZALNERO.Common.FirmwareUpdate.Libra
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct PidStruct
	{
		public readonly byte HardwareVersion;
		public readonly byte FirmwareVersion;
		public ushort Pid;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
		public CrcStruct[] CrcStructs;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
		public CrcStruct[] DspCrcStructs;
	}
}
