/*
 * Gives the calibrations that the device runs while one command is switched on a common base. Each
 * subclass passes its measurement id, the interface it serves and its command, and Start sends
 * that command with the On flag.
 */
namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.StandardCommunication;

    /// <summary>
    /// A calibration that the device runs while its command is switched on; the measurement stop switches it off.
    /// </summary>
    internal abstract class SwitchedCalibration : MeasurementBase
    {
        private readonly int measurementId;
        private readonly Type interfaceType;
        private readonly Command command;

        protected SwitchedCalibration(IHardware hardware, int measurementId, Type interfaceType, Command command)
            : base(hardware)
        {
            this.measurementId = measurementId;
            this.interfaceType = interfaceType;
            this.command = command;
        }

        public override int MeasurementId
        {
            get { return this.measurementId; }
        }

        /// <summary>
        /// Every feature name is reported as unsupported, in every subclass.
        /// </summary>
        public override bool GetFeatureSupported(string name)
        {
            return false;
        }

        public override Type GetInterfaceType
        {
            get { return this.interfaceType; }
        }

        protected override void Start(IStandardCommunication comm, bool commandLogMode)
        {
            // The payload holds only the On flag, and the reply is not read.
            Parameters parameters = new Parameters();
            parameters.Write(Flags.On);
            LibraHardware.SendCommand(comm, this.command, ref parameters);
        }
    }
}
