/*
 * Copies an IProtocol's settings bytes, identifiers and name into an XML-serializable object, and
 * converts it to and from XML as a byte array, a stream or a file. Every path uses XmlSerializer
 * with UTF-8 output, and both readers turn off namespace handling and external resolution.
 * FromByteArray turns any failure into null, while FromFile lets exceptions propagate.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SELDAVEX.Common.DatabaseInterface;

namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    [Serializable]
    [XmlRoot("Settings")]
    public class ProtocolWrapper : IProtocol
    {
        #region Properties
        //
        // Summary:
        //     Protocol settings, as XML.
        //
        // Returns:
        //     Protocol settings, as XML.
        public byte[] InnerSettings { get; set; }

        /// <summary>
        /// Explicit implementation: callers holding an IProtocol see Settings, while XML
        /// serialization writes the public InnerSettings element, which XmlSerializer renders as
        /// base64.
        /// </summary>
        byte[] IProtocol.Settings => InnerSettings;

        //
        // Summary:
        //     The unique Id.
        //
        // Returns:
        //     The unique Id.
        public Guid UniqueId { get; set; }

        //
        // Summary:
        //     The id of the module in which the protocol is run.
        //
        // Returns:
        //     The id of the module in which the protocol is run.
        public Guid ModuleId { get; set; }

        //
        // Summary:
        //     The Id of the application in which the protocol is run.
        //
        // Returns:
        //     The Id of the application in which the protocol is run.
        public Guid ApplicationId { get; set; }

        //
        // Summary:
        //     Name of the Protocol.
        //
        // Returns:
        //     Name property of the Protocol.
        public string Name { get; set; }

        #endregion
        #region Init
        public ProtocolWrapper() { }

        /// <summary>
        /// Copies each member as is: the settings array is shared, not cloned, so later edits to it
        /// show in both objects. A null protocol throws NullReferenceException.
        /// </summary>
        public ProtocolWrapper(IProtocol protocol)
        {
            InnerSettings = protocol.Settings;
            UniqueId = protocol.UniqueId;
            ModuleId = protocol.ModuleId;
            ApplicationId = protocol.ApplicationId;
            Name = protocol.Name;
        }
        #endregion

        #region byte[]
        public byte[] ToByteArray()
        {
            byte[] ret;
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProtocolWrapper));

                XmlWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                serializer.Serialize(writer, this);
                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so only stream.Length bytes are copied out.
                ret = new byte[stream.Length];
                Array.Copy(stream.GetBuffer(), 0, ret, 0, stream.Length);

                stream.Close();
            }
            return ret;
        }

        public static ProtocolWrapper FromByteArray(byte[] byteData)
        {
            ProtocolWrapper protocol = null;
            try
            {
                using (MemoryStream stream = new MemoryStream(byteData))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProtocolWrapper));
                    XmlReader reader = new XmlTextReader(stream);
                    (reader as XmlTextReader).Namespaces = false;
                    (reader as XmlTextReader).XmlResolver = null;
                    // With Namespaces off, prefixed names are read literally. A null XmlResolver
                    // keeps the reader from fetching external DTDs or entities.
                    protocol = (ProtocolWrapper)serializer.Deserialize(reader);

                    stream.Close();
                }
            }
            catch (Exception)
            {
            }

            // Null means the bytes could not be read as a ProtocolWrapper. The empty catch
            // swallows every exception, including the one a null byteData raises.
            return protocol;
        }
        #endregion

        #region Stream
        /// <summary>
        /// The caller owns the returned stream and must dispose it. Position is reset to 0 so that
        /// reading, for example through StreamExtensions.Save, starts at the first byte.
        /// </summary>
        public Stream ToStream()
        {
            var stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(ProtocolWrapper));
            XmlWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            serializer.Serialize(writer, this);
            stream.Position = 0;

            return stream;
        }
        #endregion

        #region File

        /// <summary>
        /// FileMode.Create truncates any existing file of the same name before writing.
        /// </summary>
        public void Tofile(string name)
        {
            using (FileStream fileStream = new FileStream(name, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProtocolWrapper));
                XmlWriter writer = new XmlTextWriter(fileStream, Encoding.UTF8);
                serializer.Serialize(writer, this);
                fileStream.Flush();
                fileStream.Close();

            }
        }

        /// <summary>
        /// Opens the file read-only with default read sharing; a missing file throws
        /// FileNotFoundException.
        /// </summary>
        public static ProtocolWrapper FromFile(string name)
        {
            ProtocolWrapper protocol;
            using (FileStream stream = new FileStream(name, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProtocolWrapper));
                XmlReader reader = new XmlTextReader(stream);
                (reader as XmlTextReader).Namespaces = false;
                (reader as XmlTextReader).XmlResolver = null;
                protocol = (ProtocolWrapper)serializer.Deserialize(reader);

                stream.Close();
            }

            return protocol;
        }
        #endregion
    }
}
