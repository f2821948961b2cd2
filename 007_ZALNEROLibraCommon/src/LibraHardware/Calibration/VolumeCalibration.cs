namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// Calibration of the volume measurement: switched on with SetVolumeCalibration while running, off by the measurement stop.
    /// </summary>
    internal class VolumeCalibration : MeasurementBase, IVolumeCalibration
    {
        public VolumeCalibration(IHardware hardware)
            : base(hardware)
        {
        }

        public override int MeasurementId
        {
            get { return 0x40020006; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(IVolumeCalibration); }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            Parameters parameters = new Parameters();
            parameters.Write(Flags.On);
            LibraHardware.SendCommand(comm, Command.SetVolumeCalibration, ref parameters);
        }
    }
}
