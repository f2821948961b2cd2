namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// Test of the volume measurement: switched on with TestVolume while running, off by the measurement stop.
    /// </summary>
    internal class VolumeTest : MeasurementBase, IVolumeTest
    {
        public VolumeTest(IHardware hardware)
            : base(hardware)
        {
        }

        public override int MeasurementId
        {
            get { return 0x40020009; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(IVolumeTest); }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            Parameters parameters = new Parameters();
            parameters.Write(Flags.On);
            LibraHardware.SendCommand(comm, Command.TestVolume, ref parameters);
        }
    }
}
