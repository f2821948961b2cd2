namespace ZALNERO.Common.GeneralHardware.Calibration
{
    /// <summary>Copies the calibration data of the units to and from files.</summary>
    public interface ICalibrationData
    {
        void GetShoulderBoxCalibrationData(string path);
        void GetAllCalibrationData(string path);
        void SetAllCalibrationData(string path);
    }
}
