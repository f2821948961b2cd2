namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The kind of instrument.</summary>
    public enum HardwareId
    {
        Libra,
        OtoAccessIII,
        HI_PRO_USB,
        Callisto,
    }
}
