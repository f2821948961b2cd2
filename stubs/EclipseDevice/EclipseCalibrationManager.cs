// Stand-in for the Eclipse instrument's calibration manager: saves the edited calibration into the device's
// calibration memory, reloads it, and imports/exports it as calibration XML.
namespace EclipseHardware
{
    using System;
    using System.IO;
    using System.Xml;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// The calibration manager of the Eclipse device.
    /// </summary>
    internal class EclipseCalibrationManager : ICalibrationManager
    {
        private readonly EclipseDevice device;

        private readonly EclipseCalibration stored = new EclipseCalibration();

        internal EclipseCalibrationManager(EclipseDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// Gets the calibration being edited; the calibration measurements write into it.
        /// </summary>
        internal EclipseCalibration Working { get; } = new EclipseCalibration();

        /// <inheritdoc />
        public ErrorCodeSave ErrorCodeSave { get; private set; }

        /// <inheritdoc />
        public void SetCalibrationMode(bool calibrationModeOn)
        {
            this.device.Log("Calibration mode " + (calibrationModeOn ? "on" : "off"));
        }

        /// <inheritdoc />
        /// <exception cref="IOException">The device is not connected.</exception>
        public void Save()
        {
            if (!this.device.Connected)
            {
                throw new IOException("The device is not connected.");
            }

            this.stored.CopyFrom(this.Working, ImportExportOption.All);
            this.device.LastCalibrationDate = DateTime.Today;
            this.ErrorCodeSave = ErrorCodeSave.None;
            this.device.Log("Calibration saved");
        }

        /// <inheritdoc />
        public void Reload()
        {
            this.Working.CopyFrom(this.stored, ImportExportOption.All);
            this.device.Log("Calibration reloaded");
        }

        /// <inheritdoc />
        public void Import(XmlElement root, ImportExportOption options)
        {
            this.Working.Import(root, options);
            this.device.Log("Calibration imported: " + options);
        }

        /// <inheritdoc />
        public XmlDocument Export(ImportExportOption options)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateElement(EclipseCalibration.RootName));
            this.Export(document.DocumentElement, options);
            return document;
        }

        /// <inheritdoc />
        public void Export(XmlElement target, ImportExportOption options)
        {
            this.Working.Export(target, options);
            this.device.Log("Calibration exported: " + options);
        }
    }
}
