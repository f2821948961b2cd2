using System.IO;

namespace ZALNERO.Common.FirmwareUpdate.Common
{
    /// <summary>Stream copies for the firmware files.</summary>
    public static class StreamTools
    {
        /// <summary>Copies the rest of <paramref name="source"/> to <paramref name="destination"/>.</summary>
        public static void Copy(Stream source, Stream destination)
        {
            source.CopyTo(destination);
        }

        /// <summary>Copies up to <paramref name="count"/> bytes of <paramref name="source"/> to <paramref name="destination"/>.</summary>
        public static void Copy(Stream source, Stream destination, int count)
        {
            var buffer = new byte[4096];
            int read;
            while (count > 0 && (read = source.Read(buffer, 0, System.Math.Min(count, buffer.Length))) > 0)
            {
                destination.Write(buffer, 0, read);
                count -= read;
            }
        }
    }
}
