namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>New buffers and spectra.</summary>
    public delegate void OnTEOAEBulkDataDelegate(BulkData data);
}
