/*
 * Builds in-memory firmware files for the upgrade tests: an MCU main image carrying its
 * identification text, an Intel HEX encoding of address and data blocks, and an LDR file with a
 * code record and a version block. Every call to RandomBytes draws from one seeded generator, so
 * the bytes a call gets depend on how many were drawn before it in the same run. Date is written
 * into the images, and the tests compare versions derived from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.Firmware
{
    /// <summary>Builds the firmware files the upgrader reads: Intel HEX for the MCU, LDR for the DSP.</summary>
    internal static class FirmwareImages
    {
        internal static readonly DateTime Date = new DateTime(2024, 5, 6, 7, 8, 9);
        static readonly Random random = new Random(1);

        internal static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            random.NextBytes(bytes);
            return bytes;
        }

        internal static KeyValuePair<uint, byte[]> Block(uint address, byte[] data) => new KeyValuePair<uint, byte[]>(address, data);

        /// <summary>A main image with its date at 336, device 2 at 357 and version 07 at 359.</summary>
        internal static byte[] McuMain()
        {
            byte[] image = RandomBytes(400);
            // The timestamp is 19 characters and is padded to 21, so at offset 336 the device
            // digit lands at 357, a space at 358 and "07" at 359–360.
            Encoding.ASCII.GetBytes(Date.ToString("yyyy-MM-dd HH:mm:ss").PadRight(21) + "2 07").CopyTo(image, 336);
            return image;
        }

        /// <summary>Intel HEX with an extended linear address record before each 16-byte data record.</summary>
        internal static Stream Hex(params KeyValuePair<uint, byte[]>[] blocks)
        {
            var text = new StringBuilder();
            foreach (var block in blocks)
                for (int i = 0; i < block.Value.Length; i += 16)
                {
                    // Every chunk of up to 16 bytes gets a type 4 record with the upper 16 bits of
                    // its address, then a data record with the lower 16 bits; address 0x8030_0010
                    // gives 80 30, then offset 0x0010.
                    uint address = block.Key + (uint)i;
                    Record(text, 4, 0, new[] { (byte)(address >> 24), (byte)(address >> 16) });
                    Record(text, 0, (ushort)address, block.Value.Skip(i).Take(16).ToArray());
                }
            // The type 1 record with no data ends the file.
            Record(text, 1, 0, new byte[0]);
            return new MemoryStream(Encoding.ASCII.GetBytes(text.ToString()));
        }

        static void Record(StringBuilder text, byte type, ushort address, byte[] data)
        {
            // Each record holds its length, address high byte, address low byte and type, followed
            // by the data.
            var bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToList();
            // The checksum is the negated byte sum, so all bytes of the record add up to zero
            // modulo 256; a sum of 0x1A3 gives 0x5D, since 0xA3 + 0x5D = 0x100.
            bytes.Add(unchecked((byte)-bytes.Sum(b => b)));
            // Bytes are written as uppercase hex with no separators, and each line ends in CRLF.
            text.Append(':').Append(BitConverter.ToString(bytes.ToArray()).Replace("-", "")).Append("\r\n");
        }

        /// <summary>An LDR file: a code record, then the 48-byte version block at 0xFF80_0000.</summary>
        internal static byte[] Ldr(ushort codeType, ushort mainVersion, DateTime date)
        {
            var block = new byte[48];
            // Block layout: main version at offset 0, the value 2 at 8, the code type at 16 and
            // the timestamp text at 24.
            BitConverter.GetBytes(mainVersion).CopyTo(block, 0);
            BitConverter.GetBytes((ushort)2).CopyTo(block, 8);
            BitConverter.GetBytes(codeType).CopyTo(block, 16);
            Encoding.ASCII.GetBytes(date.ToString("yyyy-MM-dd HH:mm:ss")).CopyTo(block, 24);
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // The file holds two records: 32 random bytes at 0x1000, then the version block.
            foreach (var record in new[] { Block(0x1000, RandomBytes(32)), Block(0xFF80_0000, block) })
            {
                // Each record header is the uint address, the int length and a zero short (10
                // bytes), followed by the data.
                writer.Write(record.Key);
                writer.Write(record.Value.Length);
                writer.Write((short)0);
                writer.Write(record.Value);
            }
            return stream.ToArray();
        }
    }
}
