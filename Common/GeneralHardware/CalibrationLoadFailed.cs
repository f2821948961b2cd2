namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Loading the calibration failed.</summary>
    public delegate void CalibrationLoadFailed();
}
