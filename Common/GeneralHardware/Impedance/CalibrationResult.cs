namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>How a calibration ended.</summary>
    public enum CalibrationResult
    {
        Completed,
    }
}
