namespace ZALNERO.Common.GeneralHardware.OAE.Calibration
{
    /// <summary>On which side of the absolute norm a value is.</summary>
    public enum ErrorRange
    {
        BelowAbsolutNormMinimum,
        AboveAbsolutNormMaximum,
    }
}
