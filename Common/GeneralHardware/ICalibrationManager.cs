/*
 * Declares calibration control: a mode switch, save and reload, and XML import or export of the
 * sets chosen by ImportExportOption flags.
 */
using System.Xml;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Calibration mode, saving and reloading of the calibration.</summary>
    public interface ICalibrationManager
    {
        /// <summary>
        /// A flags value, so several failed EEPROMs can show at once.
        /// </summary>
        ErrorCodeSave ErrorCodeSave { get; }
        void SetCalibrationMode(bool calibrationModeOn);
        void Reload();
        void Save();
        void Import(XmlElement root, ImportExportOption options);
        XmlDocument Export(ImportExportOption options);
        void Export(XmlElement target, ImportExportOption options);
    }
}
