namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>The error code a measurement ends with.</summary>
    public enum ErrorCode
    {
        NoError = 0,
        HardwareError = 1,
    }
}
