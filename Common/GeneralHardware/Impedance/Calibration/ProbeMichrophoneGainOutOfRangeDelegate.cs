namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The microphone gain is outside its limits.</summary>
    public delegate void ProbeMichrophoneGainOutOfRangeDelegate(ErrorRange range, double limit);
}
