namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Calibration of the volume measurement.</summary>
    public interface IVolumeCalibration : IMeasurement
    {
    }
}
