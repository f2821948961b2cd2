/*
 * Per-frequency lower and upper norms for the impedance probe's microphone gain and speaker
 * calibration, with each bound fetched by its own Min or Max call.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The norms of the impedance probe calibration.</summary>
    public interface ICalibrationNorms
    {
        double GetProbeMicrophoneGainNormMin(int frequency);
        double GetProbeMicrophoneGainNormMax(int frequency);
        double GetProbeSpeakerCalibrationNormMin(int frequency);
        double GetProbeSpeakerCalibrationNormMax(int frequency);
    }
}
