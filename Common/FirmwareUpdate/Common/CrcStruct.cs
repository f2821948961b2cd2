using System.Runtime.InteropServices;

namespace ZALNERO.Common.FirmwareUpdate.Common
{
    /// <summary>Size and CRC-32 of a firmware region, 8 bytes as the device stores them.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CrcStruct
    {
        public uint Size;
        public uint Crc;

        public CrcStruct(uint size, uint crc)
        {
            Size = size;
            Crc = crc;
        }
    }
}
