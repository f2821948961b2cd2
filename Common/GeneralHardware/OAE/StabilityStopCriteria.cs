namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The stability criterion of a DP test.</summary>
    public enum StabilityStopCriteria
    {
        None,
    }
}
