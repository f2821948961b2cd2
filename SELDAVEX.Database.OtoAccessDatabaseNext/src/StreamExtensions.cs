/*
 * Writes a stream's bytes from its current position to a newly created or overwritten file. A
 * stream from ProtocolWrapper.ToStream, reset to position 0, is therefore saved whole.
 */
using System.IO;

namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    public static class StreamExtensions
    {
        public static void Save(this Stream stream, string fileNameAndPath)
        {
            using (FileStream fileStream = File.Create(fileNameAndPath))
            {
                stream.CopyTo(fileStream);
                fileStream.Flush();
                fileStream.Close();
            }

        }
    }
}
