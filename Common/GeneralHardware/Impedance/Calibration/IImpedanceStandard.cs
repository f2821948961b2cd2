/*
 * Gives the default impedance calibration level for a transducer type, output, signal and
 * frequency, using the Impedance.Calibration enums and Impedance.SignalType.
 */
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The default impedance calibration levels.</summary>
    public interface IImpedanceStandard
    {
        double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer output, SignalType signal, int frequency);
    }
}
