namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    /// <summary>The measured microphone gain.</summary>
    public delegate void MichrophoneResultDelegate(double gain);
}
