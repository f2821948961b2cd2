namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>A TEOAE test ended.</summary>
    public delegate void OnEndTestDelegate(EndTestData data);
}
