namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Test of the volume measurement.</summary>
    public interface IVolumeTest : IMeasurement
    {
    }
}
