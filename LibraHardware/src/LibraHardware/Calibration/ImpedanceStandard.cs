namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    using ZALNERO.Common.GeneralHardware.Impedance;
    using ZALNERO.Common.GeneralHardware.Impedance.Calibration;

    /// <summary>
    /// The default impedance calibration levels of the OWA probe: the probe tone at 85 dB, the
    /// other signals at 70 dB.
    /// </summary>
    internal class ImpedanceStandard : IImpedanceStandard
    {
        public double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer output, SignalType signal, int frequency)
        {
            return signal == SignalType.On || signal == SignalType.Rms ? 85 : 70;
        }
    }
}
