namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The masking signal; the value goes to the device.</summary>
    public enum MaskingSignal
    {
        None,
    }
}
