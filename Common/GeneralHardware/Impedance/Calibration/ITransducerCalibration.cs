/*
 * Extends IMeasurement with the output, signal, target level and calibration value of one
 * impedance transducer calibration.
 */
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Calibration of an impedance transducer output.</summary>
    public interface ITransducerCalibration : IMeasurement
    {
        /// <summary>
        /// Impedance.Calibration.OutputTransducer, whose only member is Probe.
        /// </summary>
        OutputTransducer Output { get; set; }
        SignalType Signal { get; set; }
        double CalibrationLevel { get; set; }
        double CalibrationValue { get; set; }
    }
}
