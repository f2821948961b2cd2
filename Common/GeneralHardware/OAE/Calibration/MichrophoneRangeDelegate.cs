namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>A value is outside its norm.</summary>
    public delegate void MichrophoneRangeDelegate(ErrorRange range, double level);
}
