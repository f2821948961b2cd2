namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using System;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// The impedance view of the calibration setup: the probe output and its transducer.
    /// </summary>
    internal class ImpedanceSetup : IImpedanceSetup
    {
        private readonly CalibrationSetup calibrationSetup;

        public ImpedanceSetup(CalibrationSetup calibrationSetup, IHardware hardware)
        {
            this.calibrationSetup = calibrationSetup;
        }

        /// <summary>
        /// Probe, the only impedance output, is the probe microphone output of the setup.
        /// </summary>
        public TransducerType this[OutputTransducer output]
        {
            get
            {
                return this.calibrationSetup[ZALNERO.Common.GeneralHardware.Common.OutputTransducer.ProbeMic] == ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe
                    ? TransducerType.OwaProbe
                    : TransducerType.Undefined;
            }
        }

        /// <summary>
        /// The transducer setup is sent by CalibrationSetup.Apply; nothing is left to send here.
        /// </summary>
        public void Apply(OutputTransducer output)
        {
        }

        internal static HwTransducerType ConvertTransducerType(ZALNERO.Common.GeneralHardware.Common.TransducerType transducerType)
        {
            return transducerType == ZALNERO.Common.GeneralHardware.Common.TransducerType.OwaProbe ? HwTransducerType.OwaProbe : HwTransducerType.Undefined;
        }

        internal static HwTransducerType ToHardwareType(TransducerType transducerType)
        {
            return transducerType == TransducerType.OwaProbe ? HwTransducerType.OwaProbe : HwTransducerType.Undefined;
        }

        internal static HwOutputTransducer ToHardwareOutput(OutputTransducer output)
        {
            switch (output)
            {
                case OutputTransducer.Probe:
                    return HwOutputTransducer.ProbeIpsi;
                default:
                    throw new NotSupportedException("Transducer not supported by impedance: " + output);
            }
        }
    }
}
