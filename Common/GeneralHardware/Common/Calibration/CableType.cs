namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    /// <summary>The cable connected to the hardware; the values go to the device.</summary>
    public enum CableType
    {
        OwaCable = 1,
    }
}
