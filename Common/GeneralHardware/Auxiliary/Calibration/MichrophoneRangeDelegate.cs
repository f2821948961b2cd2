namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>The microphone gain is outside the norm.</summary>
    public delegate void MichrophoneRangeDelegate(ErrorRange range, double limit);
}
