namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
    /// <summary>The measured microphone gain.</summary>
    public delegate void ProbeMichrophoneResultDelegate(double gain);
}
