/*
 * Extends IMeasurement for the TEOAE probe calibration: a Linear or NonLinear signal, a
 * calibration value, a readable gain, and events for the microphone gain and its range.
 */
using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;

namespace ZALNERO.Common.GeneralHardware.TEOAE.Calibration
{
    /// <summary>Calibration of the TEOAE probe click and microphone.</summary>
    public interface ITeoaeCalibration : IMeasurement
    {
        SignalType Signal { get; set; }
        double CalibrationValue { get; set; }
        double Gain { get; }
        event MichrophoneResultDelegate ProbeMichrophoneResult;
        event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange;
        void CalculateGain();
    }
}
