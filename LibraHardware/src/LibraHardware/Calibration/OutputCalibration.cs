namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// Calibration of the impedance probe-tone output: switched on with SetAttenuatorCalibration while running.
    /// </summary>
    internal class OutputCalibration : SwitchedCalibration, IOutputCalibration
    {
        public OutputCalibration(IHardware hardware)
            : base(hardware, 0x40020003, typeof(IOutputCalibration), Command.SetAttenuatorCalibration)
        {
        }
    }
}
