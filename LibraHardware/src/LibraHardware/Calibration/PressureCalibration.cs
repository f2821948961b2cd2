namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// Calibration of the pressure sensor: switched on with SetPressureCalibration while running.
    /// </summary>
    internal class PressureCalibration : SwitchedCalibration, IPressureCalibration
    {
        public PressureCalibration(IHardware hardware)
            : base(hardware, 0x40020005, typeof(IPressureCalibration), Command.SetPressureCalibration)
        {
        }
    }
}
