using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ZALNERO.Common.FirmwareUpdate.Common
{
    /// <summary>Reads the data records of an Intel HEX file, with extended segment and linear address records.</summary>
    public class HexFileReader
    {
        /// <summary>The data of one record at its full address.</summary>
        public class Line
        {
            public uint Address { get; set; }
            public byte[] Data { get; set; }
        }

        /// <summary>
        /// The data records whose address lies in [<paramref name="from"/>, <paramref name="to"/>). <paramref name="min"/>
        /// is the lowest address found and <paramref name="max"/> the end of the highest record; both are 0 when none is.
        /// The stream is left open.
        /// </summary>
        public IEnumerable<Line> ReadHexFile(Stream data, uint from, uint to, out uint min, out uint max)
        {
            var lines = new List<Line>();
            min = 0;
            max = 0;
            uint baseAddress = 0;
            using (var reader = new StreamReader(data, Encoding.ASCII, false, 4096, true))
            {
                string text;
                while ((text = reader.ReadLine()) != null)
                {
                    text = text.Trim();
                    if (!text.StartsWith(":"))
                        continue;
                    byte[] record = new byte[(text.Length - 1) / 2];
                    for (int i = 0; i < record.Length; i++)
                        record[i] = byte.Parse(text.Substring(1 + 2 * i, 2), NumberStyles.HexNumber);
                    int length = record[0];
                    uint address = baseAddress + (uint)((record[1] << 8) | record[2]);
                    switch (record[3])
                    {
                        case 0:
                            if (address < from || address >= to)
                                break;
                            var bytes = new byte[length];
                            Array.Copy(record, 4, bytes, 0, length);
                            lines.Add(new Line { Address = address, Data = bytes });
                            min = lines.Count == 1 ? address : Math.Min(min, address);
                            max = Math.Max(max, address + (uint)length);
                            break;
                        case 1:
                            return lines;
                        case 2:
                            baseAddress = (uint)((record[4] << 8) | record[5]) << 4;
                            break;
                        case 4:
                            baseAddress = (uint)((record[4] << 8) | record[5]) << 16;
                            break;
                    }
                }
            }
            return lines;
        }
    }
}
