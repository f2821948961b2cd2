namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Calibration of the impedance probe-tone output.</summary>
    public interface IOutputCalibration : IMeasurement
    {
    }
}
