namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The level adjustment ended.</summary>
    public delegate void EndLevelAdjustmentDelegate();
}
