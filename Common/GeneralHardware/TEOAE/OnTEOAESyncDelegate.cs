namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The TEOAE test synchronised.</summary>
    public delegate void OnTEOAESyncDelegate();
}
