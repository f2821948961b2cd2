namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    /// <summary>The probe or shoulder box was connected or disconnected.</summary>
    public delegate void ProbeShoulderBoxStatusChangedDelegate(bool probeStatusOn, bool shoulderBoxStatusOn);
}
