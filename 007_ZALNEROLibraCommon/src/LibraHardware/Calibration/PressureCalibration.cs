namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// Calibration of the pressure sensor: switched on with SetPressureCalibration while running, off by the measurement stop.
    /// </summary>
    internal class PressureCalibration : MeasurementBase, IPressureCalibration
    {
        public PressureCalibration(IHardware hardware)
            : base(hardware)
        {
        }

        public override int MeasurementId
        {
            get { return 0x40020005; }
        }

        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return typeof(IPressureCalibration); }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            Parameters parameters = new Parameters();
            parameters.Write(Flags.On);
            LibraHardware.SendCommand(comm, Command.SetPressureCalibration, ref parameters);
        }
    }
}
