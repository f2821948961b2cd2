/*
 * Exposes calibration of the click-monitor probe microphone. CalculateGain returns nothing, so its
 * outcome is read from Gain or received through the two events.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>Calibration of the click-monitor probe microphone.</summary>
    public interface IClickMonitorCalibration : IMeasurement
    {
        SignalType Signal { get; set; }
        double CalibrationValue { get; set; }
        double CalibrationLevel { get; }
        double Gain { get; }
        event MichrophoneResultDelegate ProbeMichrophoneResult;
        event MichrophoneRangeDelegate ProbeMichrophoneGainOutOfRange;
        void CalculateGain();
    }
}
