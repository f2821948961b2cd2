using System.IO;

namespace ZALNERO.Common.CommonTools.MathTools
{
    /// <summary>The standard CRC-32 (polynomial 0xEDB88320, reflected, start and final value 0xFFFFFFFF).</summary>
    public class Crc32
    {
        private static readonly uint[] Table = CreateTable();

        /// <summary>The CRC of the bytes from the current position to the end of <paramref name="stream"/>.</summary>
        public int GetCrc32(Stream stream)
        {
            uint crc = 0xFFFFFFFF;
            var buffer = new byte[4096];
            int count;
            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < count; i++)
                    crc = Table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
            return unchecked((int)~crc);
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
