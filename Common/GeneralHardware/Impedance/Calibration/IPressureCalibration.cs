namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Calibration of the pressure sensor.</summary>
    public interface IPressureCalibration : IMeasurement
    {
    }
}
