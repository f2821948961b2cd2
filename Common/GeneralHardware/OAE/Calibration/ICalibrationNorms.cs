namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>The norm of the DPOAE probe microphone gain.</summary>
    public interface ICalibrationNorms
    {
        double GetProbeMicrophoneGainNormMin(int frequency);
        double GetProbeMicrophoneGainNormMax(int frequency);
    }
}
