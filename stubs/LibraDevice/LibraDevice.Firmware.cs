// Stand-in for the Libra instrument: its firmware memory, written by erase (0x0405), write (0x8000) and program
// (0x0406), and the CRC of a stored region (0x0806).

using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.CommonTools.MathTools;
using ZALNERO.Common.FirmwareUpdate.Common;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    public sealed partial class LibraDevice
    {
        /// <summary>Code types of the MCU's internal and external memory.</summary>
        private const ushort McuCode = 2, McuCodeUi = 12;

        /// <summary>What is programmed: per code type, the bytes of each region by its start address.</summary>
        private readonly Dictionary<ushort, Dictionary<uint, byte[]>> firmware = new Dictionary<ushort, Dictionary<uint, byte[]>>();

        private ushort writeCode;
        private uint writeAddress;
        private MemoryStream written;

        /// <summary>
        /// <paramref name="length"/> bytes of the memory of <paramref name="codeType"/> from <paramref name="address"/>;
        /// bytes never programmed read as erased flash (0xFF).
        /// </summary>
        public byte[] ReadFirmware(ushort codeType, uint address, int length)
        {
            var result = new byte[length];
            for (int i = 0; i < length; i++)
                result[i] = 0xFF;
            lock (handlers)
            {
                if (!firmware.TryGetValue(codeType, out Dictionary<uint, byte[]> regions))
                    return result;
                foreach (KeyValuePair<uint, byte[]> region in regions)
                {
                    long from = Math.Max(address, region.Key);
                    long to = Math.Min(address + (long)length, region.Key + (long)region.Value.Length);
                    if (from < to)
                        Array.Copy(region.Value, from - region.Key, result, from - address, to - from);
                }
            }
            return result;
        }

        private void AddFirmwareCommands()
        {
            // Erase: code type and start address (an i32 0 for the DSP codes), then the end or the length.
            handlers[0x0405] = (request, data, dataLength) =>
            {
                writeCode = request.ReadUInt16();
                writeAddress = request.ReadUInt32();
                written = new MemoryStream();
                return new Parameters();
            };
            handlers[0x8000] = (request, data, dataLength) =>
            {
                StreamTools.Copy(data, written, dataLength);
                return new Parameters();
            };
            handlers[0x0406] = (request, data, dataLength) =>
            {
                if (!firmware.ContainsKey(writeCode))
                    firmware[writeCode] = new Dictionary<uint, byte[]>();
                firmware[writeCode][writeAddress] = written.ToArray();
                return new Parameters();
            };
            // CRC: i16 external memory (1) or internal (0), u32 address, i64 size; the reply echoes the first.
            handlers[0x0806] = (request, data, dataLength) =>
            {
                short external = request.ReadInt16();
                uint address = request.ReadUInt32();
                long size = request.Read<long>();
                byte[] bytes = ReadFirmware(external != 0 ? McuCodeUi : McuCode, address, (int)size);
                var reply = new Parameters();
                reply.Write(external);
                reply.Write((uint)new Crc32().GetCrc32(new MemoryStream(bytes)));
                return reply;
            };
        }
    }
}
