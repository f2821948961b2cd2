namespace ZALNERO.Common.GeneralHardware.Calibration
{
    /// <summary>Copies the calibration data of the units to and from files.</summary>
    public interface ICalibrationData
    {
        void GetMainboardCalibrationData(string path);
        void GetShoulderBoxCalibrationData(string path);
        void GetProbeCalibrationData(string path);
        void GetPreAmpTransducerCalibrationData(string path);
        void GetAllCalibrationData(string path);
        void SetMainboardCalibrationData(string path);
        void SetShoulderBoxCalibrationData(string path);
        void SetProbeCalibrationData(string path);
        void SetPreAmpTransducerCalibrationData(string path);
        void SetAllCalibrationData(string path);
    }
}
