namespace ZALNERO.Common.GeneralHardware.TEOAE.Calibration
{
    /// <summary>The norm of the TEOAE probe microphone gain.</summary>
    public interface ICalibrationNorms
    {
        double GetProbeMicrophoneGainNormMin(SignalType signal);
        double GetProbeMicrophoneGainNormMax(SignalType signal);
    }
}
