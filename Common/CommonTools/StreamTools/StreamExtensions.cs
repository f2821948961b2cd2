using System.IO;

namespace ZALNERO.Common.CommonTools.StreamTools
{
    /// <summary>Stream extensions.</summary>
    public static class StreamExtensions
    {
        /// <summary>Copies the rest of <paramref name="source"/> to <paramref name="destination"/>.</summary>
        public static void Copy(this Stream source, Stream destination)
        {
            source.CopyTo(destination);
        }

        /// <summary>Writes all of <paramref name="data"/>.</summary>
        public static void Write(this Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }
    }
}
