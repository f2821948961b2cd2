namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// Calibration of the impedance probe-tone output: switched on with SetAttenuatorCalibration while running, off by the measurement stop.
    /// </summary>
    internal class OutputCalibration : MeasurementBase, IOutputCalibration
    {
        public OutputCalibration(IHardware hardware)
            : base(hardware)
        {
        }

        public override int MeasurementId
        {
            get { return 0x40020003; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(IOutputCalibration); }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            Parameters parameters = new Parameters();
            parameters.Write(Flags.On);
            LibraHardware.SendCommand(comm, Command.SetAttenuatorCalibration, ref parameters);
        }
    }
}
