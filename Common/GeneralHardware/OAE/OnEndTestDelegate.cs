namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>A DP test ended with a status.</summary>
    public delegate void OnEndTestDelegate(int status, int probeCorrelation, bool value);
}
