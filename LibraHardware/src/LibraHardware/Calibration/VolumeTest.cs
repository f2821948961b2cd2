namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// Test of the volume measurement: switched on with TestVolume while running.
    /// </summary>
    internal class VolumeTest : SwitchedCalibration, IVolumeTest
    {
        public VolumeTest(IHardware hardware)
            : base(hardware, 0x40020009, typeof(IVolumeTest), Command.TestVolume)
        {
        }
    }
}
