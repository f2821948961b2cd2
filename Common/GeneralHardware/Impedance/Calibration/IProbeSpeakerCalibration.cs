/*
 * Extends IMeasurement with a frequency, a calibration value and a gain calculation. Events report
 * the measured microphone gain and values against their limits, with the limit passed along.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>Calibration of the impedance probe speaker and microphone.</summary>
    public interface IProbeSpeakerCalibration : IMeasurement
    {
        int Frequency { get; set; }
        double CalibrationValue { get; set; }
        event ProbeMichrophoneResultDelegate ProbeMichrophoneResult;
        event ProbeMichrophoneGainOutOfRangeDelegate ProbeMichrophoneGainOutOfRange;
        event CalibrationValueRangeChangedDelegate CalibrationValueRangeChanged;
        void CalculateGain();
    }
}
