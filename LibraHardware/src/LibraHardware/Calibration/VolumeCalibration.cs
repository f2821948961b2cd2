namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// Calibration of the volume measurement: switched on with SetVolumeCalibration while running.
    /// </summary>
    internal class VolumeCalibration : SwitchedCalibration, IVolumeCalibration
    {
        public VolumeCalibration(IHardware hardware)
            : base(hardware, 0x40020006, typeof(IVolumeCalibration), Command.SetVolumeCalibration)
        {
        }
    }
}
