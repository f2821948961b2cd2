namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>The measured microphone gain.</summary>
    public delegate void MichrophoneResultDelegate(double gain);
}
