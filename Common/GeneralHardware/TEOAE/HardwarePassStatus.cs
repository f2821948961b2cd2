namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The pass status the device reports.</summary>
    public enum HardwarePassStatus : ushort
    {
        Refer = 0,
        Pass = 1,
    }
}
