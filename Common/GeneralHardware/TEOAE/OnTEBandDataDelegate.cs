namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>New band status.</summary>
    public delegate void OnTEBandDataDelegate(BandData data);
}
