namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>The norm of the probe microphone gain.</summary>
    public interface ICalibrationNorms
    {
        double GetProbeMicrophoneGainNormMin();
        double GetProbeMicrophoneGainNormMax();
    }
}
