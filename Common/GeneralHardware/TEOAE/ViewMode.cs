namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>How the TEOAE data is shown.</summary>
    public enum ViewMode
    {
        Simple,
        HiresData,
    }
}
