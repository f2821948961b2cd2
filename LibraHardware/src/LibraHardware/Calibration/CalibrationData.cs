/*
 * Copies mainboard and probe calibration memory between the device and an XML file. Reading asks
 * the device for a block's length, pulls that many bytes from the DSP and stores them as hex text
 * in a Data element tagged with unit type and length. Writing finds that element again, announces
 * its length, streams the bytes back in chunks and then writes the unit's previous serial number
 * back. Every Set method reloads the calibration setup afterwards; shoulderbox and
 * preamp-transducer data throw NotSupportedException.
 */
using System;
using System.IO;
using System.Xml;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Calibration;
using ZALNERO.Common.GeneralHardware.Common.Calibration;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    internal class CalibrationData : ICalibrationData
    {
        private const string CalibrationDataRootName = "LibraCalibrationData";
        private readonly LibraHardware hardware;
        private readonly ISerialNumber serialNumber;

        public CalibrationData(LibraHardware hardware)
        {
            this.hardware = hardware;
            // Fetched once at construction; Write uses it to save and restore the serial number
            // around every bulk write.
            serialNumber = hardware.GetInterface<ISerialNumber>();
        }

        public void GetMainboardCalibrationData(string path)
        {
            XmlDocument xmlDocument = XmlHelper.CreateDocument(CalibrationDataRootName);
            Read(xmlDocument, UnitType.Mainboard, Command.GetMainboardCalibrationBulkData);
            xmlDocument.Save(path);
        }

        public void GetShoulderBoxCalibrationData(string path)
        {
            throw new NotSupportedException();
        }

        public void GetProbeCalibrationData(string path)
        {
            XmlDocument xmlDocument = XmlHelper.CreateDocument(CalibrationDataRootName);
            Read(xmlDocument, UnitType.ProbeSet, Command.GetProbeCalibrationBulkData);
            xmlDocument.Save(path);
        }

        public void GetPreAmpTransducerCalibrationData(string path)
        {
            throw new NotSupportedException();
        }

        public void SetMainboardCalibrationData(string path)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops XmlDocument from fetching external DTDs or entities while the
            // file loads.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);
            Write(xmlDocument, UnitType.Mainboard, Command.SetMainboardCalibrationBulkData, Command.Ping);

            hardware.GetInterface<ICalibrationSetup>().Reload();
        }

        public void SetShoulderBoxCalibrationData(string path)
        {
            throw new NotSupportedException();
        }

        public void SetProbeCalibrationData(string path)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);
            Write(xmlDocument, UnitType.ProbeSet, Command.SetProbeCalibrationBulkData, Command.Ping);

            hardware.GetInterface<ICalibrationSetup>().Reload();
        }

        public void SetPreAmpTransducerCalibrationData(string path)
        {
            throw new NotSupportedException();
        }

        public void GetAllCalibrationData(string path)
        {
            XmlDocument xmlDocument = XmlHelper.CreateDocument(CalibrationDataRootName);
            Read(xmlDocument, UnitType.Mainboard, Command.GetMainboardCalibrationBulkData);
            // Both blocks go under one root, each in its own Data element, so
            // SetAllCalibrationData can find each one by DataType.
            Read(xmlDocument, UnitType.ProbeSet, Command.GetProbeCalibrationBulkData);
            xmlDocument.Save(path);
        }

        public void SetAllCalibrationData(string path)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);
            Write(xmlDocument, UnitType.Mainboard, Command.SetMainboardCalibrationBulkData, Command.Ping);
            // Mainboard data is written before probe data, and the setup is reloaded once after
            // both.
            Write(xmlDocument, UnitType.ProbeSet, Command.SetProbeCalibrationBulkData, Command.Ping);

            hardware.GetInterface<ICalibrationSetup>().Reload();
        }

        private void SaveMemoryBlock(int length, XmlElement xmlData, string dataType)
        {
            XmlHelper.AddAttribute(xmlData, "DataType", dataType);

            MemoryStream memoryStream = new MemoryStream();
            Parameters parameters = new Parameters();
            parameters.Write(length);
            hardware.Communication.SendCommand((ushort) Command.ReadBulkDataFromDsp, ref parameters, memoryStream);

            // GetBuffer exposes the whole internal array, so only the first length bytes are
            // hex-encoded; the Length attribute records how many bytes the stream actually
            // received.
            xmlData.InnerText = XmlHelper.ToStringFromHexBinary(memoryStream.GetBuffer(), length);
            XmlHelper.AddAttribute(xmlData, "Length", memoryStream.Length.ToString());
            memoryStream.Close();
        }

        private void LoadMemoryBlock(XmlElement xmlData)
        {
            // The element text is decoded from hex, and its byte count, not the Length attribute,
            // bounds the transfer.
            MemoryStream memoryStream = new MemoryStream(XmlHelper.ToHexBinary(xmlData));
            int length = (int) memoryStream.Length;
            Parameters parameters = new Parameters();
            do
            {
                // Chunks are at most 4096 bytes, so 10000 bytes go as 4096, 4096 and 1808. The
                // loop runs at least once, so an empty block still sends one zero-length write.
                int bytes = length > 4096 ? 4096 : length;
                parameters.Clear();
                parameters.Write((short) bytes);
                hardware.Communication.SendCommand((ushort) Command.WriteBulkToDSP, ref parameters, memoryStream,
                    bytes);
                length -= bytes;
            } while (length > 0);
            memoryStream.Close();
        }

        private void Write(XmlDocument xmlDocument, UnitType unitType, Command command, Command endCommand)
        {
            // The serial number is read before the bulk transfer and written back at the end, so
            // the unit keeps the serial number it reported beforehand.
            string unitSerialNumber = serialNumber.GetSerialNumber(unitType);
            XmlElement xmlData =
                XmlHelper.SelectSingleNode(xmlDocument.DocumentElement, string.Format("Data[@DataType='{0}']",
                    unitType));
            // A file without this unit's block is skipped silently, and nothing is sent.
            if (xmlData == null)
                return;
            int length = Convert.ToInt32(xmlData.GetAttribute("Length"));
            Parameters parameters = new Parameters();
            // The Length attribute is sent as an unsigned 16-bit value ahead of the data.
            parameters.Write((ushort) length);
            hardware.Communication.SendCommand((ushort) command, ref parameters);
            LoadMemoryBlock(xmlData);
            
            // Ping stands for "no end command"; every caller in this class passes Ping, so no
            // extra command is sent.
            if (endCommand != Command.Ping) {
                parameters.Clear();
                hardware.Communication.SendCommand((ushort) endCommand, ref parameters);
            }
            serialNumber.SetSerialNumber(unitType, unitSerialNumber);
        }

        private void Read(XmlDocument xmlDocument, UnitType unitType, Command command)
        {
            Parameters parameters = new Parameters();
            hardware.Communication.SendCommand((ushort) command, ref parameters);
            XmlElement xmlData = XmlHelper.AddElement(xmlDocument.DocumentElement, "Data");
            // The reply's first short is the block length that drives the DSP read. The unit type
            // name becomes the DataType attribute that Write later matches.
            SaveMemoryBlock(parameters.Read<short>(), xmlData, unitType.ToString());
        }
    }
}
